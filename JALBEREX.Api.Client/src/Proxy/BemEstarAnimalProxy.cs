/*
 * Exposes the animal-welfare service over HTTP: reads go as GET with their filters in the query
 * string, and BeaDescarga data goes as a JSON body in POST, all through ClientBase with a bearer
 * token.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    /// <summary>
    /// Animal-welfare calls under the "bemestaranimal" route.
    /// </summary>
    public class BemEstarAnimalProxy : ClientBase, IBemEstarAnimalService
    {
        public BemEstarAnimalProxy() : base(ClientConfig.BASEURL + "bemestaranimal")
        {
        }

        public async Task<List<RecebimentoViagemAves>> ListarViagemAves(int cdEmpresa, int cdFilial, int? CdViagem, DateTime? DtHoraEntradaInicio, DateTime? DtHoraEntradaFim)
        {
            // Eleven parameters give one path segment and five query pairs; a null CdViagem or
            // date bound is left out of the query.
            return await this.GetAsync<List<RecebimentoViagemAves>>("listar_viagem_aves", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "CdViagem", CdViagem, "DtHoraEntradaInicio", DtHoraEntradaInicio, "DtHoraEntradaFim", DtHoraEntradaFim);
        }

        public async Task<BeaDescarga> ObterDescargaBea(RecebimentoViagemAves viagem)
        {
            // The whole viagem object is the JSON body; the single parameter becomes the path,
            // giving bemestaranimal/obter_descarga_bea.
            return await this.PostAsync<BeaDescarga>(viagem, "obter_descarga_bea");
        }

        public async Task<bool> ValidaRFID(int cdEmpresa, int cdFilial, string cdRfid)
        {
            // The boolean is read from the JSON body; an empty body gives false.
            return await this.GetAsync<bool>("valida_rfid", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdRfid", cdRfid);
        }

        public async Task SalvarBeaDescarga(BeaDescarga infoDescargaViagem)
        {
            await this.PostAsync<object>(infoDescargaViagem, "salvar_bea_descarga");
        }
    }
}
