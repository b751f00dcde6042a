/*
 * Client for the "reserva" resource that lists reservations by order, order item or pallet
 * barcode, lists reserved stock and checks monthly reservation control. The three Listar overloads
 * send different subsets of the same keys with no action name, while the last two methods name an
 * action first.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class ReservaProxy : ClientBase, IReservaService
    {
        public ReservaProxy()
            : base(ClientConfig.BASEURL + "reserva")
        {

        }

        /// <summary>
        /// Both nullable keys are passed as given, null included, together with the barcode.
        /// </summary>
        public async Task<List<Reserva>> Listar(int? cdOrdemCgt, int? cdItemOrdemCgt, string cdBarraPalete)
        {
            return await GetAsync<List<Reserva>>("cdOrdemCgt", cdOrdemCgt, "cdItemOrdemCgt", cdItemOrdemCgt, "cdBarraPalete", cdBarraPalete);
        }

        public async Task<List<Reserva>> Listar(string cdBarraPalete)
        {
            return await GetAsync<List<Reserva>>("cdBarraPalete", cdBarraPalete);
        }

        /// <summary>
        /// In this overload the order is a required int and the order item key is not sent.
        /// </summary>
        public async Task<List<Reserva>> Listar(int cdOrdemCgt, string cdBarraPalete)
        {
            return await GetAsync<List<Reserva>>("cdOrdemCgt", cdOrdemCgt, "cdBarraPalete", cdBarraPalete);
        }

        public async Task<List<EstoqueReserva>> ListarEstoque(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await GetAsync<List<EstoqueReserva>>("estoque", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdBarraPalete", cdBarraPalete);                    
        }

        /// <summary>
        /// The reply is read as a bool.
        /// </summary>
        public async Task<bool> VerificarControleMensalReserva(int cdOrdemCgt, int cdItem, string cdPrograma)
        {
            return await GetAsync<bool>("controle_mensal", "cdOrdemCgt", cdOrdemCgt, "cdItem", cdItem, "cdPrograma", cdPrograma);                   
        }
    }
}
