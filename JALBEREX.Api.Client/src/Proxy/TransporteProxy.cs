/*
 * Client for the "transporte" resource that sends a plate, company and branch to the
 * validar_bloqueio_veiculo action and returns the Veiculo from the server's reply.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class TransporteProxy : ClientBase, ITransporteService
    {
        public TransporteProxy()
            : base(ClientConfig.BASEURL + "transporte")
        {
              
        }

        public async Task<Veiculo> ValidarBloqueioVeiculo(int cdEmpresa, int cdFilial, string cdPlaca)
        {
            return await GetAsync<Veiculo>("validar_bloqueio_veiculo", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdPlaca", cdPlaca); 
        }
    }
}
