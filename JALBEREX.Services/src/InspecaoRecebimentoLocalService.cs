/*
 * Provides the local receiving-inspection data for the app: inspection headers and lists, the
 * local base snapshot and its refresh, the sync date, and lookups for business, silo, process and
 * production site. Each method awaits the matching call on the stored business object and returns
 * its result unchanged. No transaction is opened here, including for the update and refresh
 * methods.
 */
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public class InspecaoRecebimentoLocalService : BaseService, IInspecaoRecebimentoLocalService
    {
        /// <summary>
        /// Single business dependency behind every method; it is assigned only in the constructor.
        /// </summary>
        private readonly IInspecaoRecebimentoLocalBusiness InspRecebLocalBusiness;
        public InspecaoRecebimentoLocalService(IUnitOfWork unit, IInspecaoRecebimentoLocalBusiness business) : base(unit)
        {
            this.InspRecebLocalBusiness = business;
        }
        //Obtém cabeçalho
        public async Task<InspecaoRecebimento> Obter(int cdEmpresa, int cdFilial, int? nrSeqInspecao)
        {
            // nrSeqInspecao is nullable and is forwarded unchanged; how a null sequence is
            // resolved is up to the business layer.
            return await this.InspRecebLocalBusiness.Obter(cdEmpresa, cdFilial, nrSeqInspecao);
        } 
        
        //Lista inspeções do local para carregar na tela inicial do app
        public async Task<List<InspecaoRecebimento>> ListarInspecoesLocal(int cdEmpresa, int cdFilial, int? filtro)
        {
            // filtro is an optional integer passed straight through; this method applies no
            // filtering itself.
            return await this.InspRecebLocalBusiness.ListarInspecoesLocal(cdEmpresa, cdFilial, filtro);
        }

        public async Task<InspecaoListasEntidades> ListarBaseLocal(int cdEmpresa, int cdFilial)
        {
            // Returns all lookup lists for the company and branch bundled into one
            // InspecaoListasEntidades object.
            return await this.InspRecebLocalBusiness.ListarBaseLocal(cdEmpresa, cdFilial);
        }

        /// <summary>
        /// Takes the same bundle type that ListarBaseLocal returns. The primeiroAceso flag tells
        /// the business layer whether this is the first load.
        /// </summary>
        public async Task<bool> AtualizaDadosBaseLocal(InspecaoListasEntidades listaDados, int cdEmpresa, int cdFilial, bool primeiroAceso)
        {
            return await this.InspRecebLocalBusiness.AtualizaDadosBaseLocal(listaDados, cdEmpresa, cdFilial, primeiroAceso);
        }

        public async Task<DateTime> BuscaDtSincronizacao(int cdEmpresa, int cdFilial, string cdPrograma)
        {
            return await this.InspRecebLocalBusiness.BuscaDtSincronizacao(cdEmpresa, cdFilial, cdPrograma);
        }

        public async Task<List<InspecaoNegocio>> ListarNegocio(int cdEmpresa, int cdFilial)
        {
            return await this.InspRecebLocalBusiness.ListarNegocio(cdEmpresa, cdFilial);
        }

        /// <summary>
        /// The production site may be null while the item is required; both are forwarded as given.
        /// </summary>
        public async Task<List<InspecaoSilo>> ListarSilo(int cdEmpresa, int cdFilial, int? cdLocalProducao, int cdItem)
        {
            return await this.InspRecebLocalBusiness.ListarSilo(cdEmpresa, cdFilial, cdLocalProducao, cdItem);
        }

        /// <summary>
        /// Processes are keyed only by item, with no company or branch.
        /// </summary>
        public async Task<List<InspecaoProcesso>> ListarProcesso(int cdItem)
        {
            return await this.InspRecebLocalBusiness.ListarProcesso( cdItem);
        }
        
        public async Task<List<InspecaoLocalProducao>> ListarLocalProducao(int cdEmpresa, int cdFilial)
        {
            return await this.InspRecebLocalBusiness.ListarLocalProducao(cdEmpresa, cdFilial);
        }

        /// <summary>
        /// cdSilo is nullable; whether a null silo counts as valid is decided by the business
        /// layer.
        /// </summary>
        public async Task<bool> ValidaSilo(int cdEmpresa, int cdFilial, int cdLocalProducao, int cdItem, int? cdSilo)
        {
            return await this.InspRecebLocalBusiness.ValidaSilo(cdEmpresa, cdFilial, cdLocalProducao, cdItem, cdSilo);
        }

        /// <summary>
        /// Awaits the update with no try/catch, so any exception reaches the caller directly.
        /// </summary>
        public async Task AtualizarInspecaoRecebimento(InspecaoRecebimento inspecaoRecebimento)
        {
             await this.InspRecebLocalBusiness.AtualizarInspecaoRecebimento(inspecaoRecebimento);
        }

        /// <summary>
        /// This overload of ListarLocalProducao is chosen when a string domain is passed. It
        /// returns reference codes, not production sites as the (int, int) overload does.
        /// </summary>
        public async Task<List<RefCodes>> ListarLocalProducao(string rvDomain)
        {
            return await this.InspRecebLocalBusiness.ListarLocalProducao(rvDomain);
        }
    }
}
