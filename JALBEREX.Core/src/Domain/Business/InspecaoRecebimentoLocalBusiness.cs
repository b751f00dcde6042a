/*
 * Serves received-goods inspection data from the device's local store by passing every call
 * unchanged to the one repository given to the constructor. The lookups cover business types,
 * processes, production locations, silos and reason codes. The synchronization members read the
 * last sync date, list the whole local base and write a downloaded set back into it. Obter is the
 * only member with logic of its own: it loads the inspection header and then, criterion by
 * criterion, calls ListarResultadoCriterio and ListarCriterioAmostras, so the returned object
 * comes with its results and samples attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;
using JALBEREX.Data;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Received-goods inspection kept in the device's local store; every member hands over to the repository,
    /// Obter also filling each criterion's results and samples.
    /// </summary>
    public class InspecaoRecebimentoLocalBusiness : BaseBusiness, IInspecaoRecebimentoLocalBusiness
    {
        /// <summary>
        /// Set once by the constructor and never replaced; every member reads through it, and the
        /// class keeps no other state.
        /// </summary>
        private readonly IInspecaoRecebimentoLocalRepository InspecaoRecebimentoLocalRepository;

        public InspecaoRecebimentoLocalBusiness(IInspecaoRecebimentoLocalRepository inspecaoRecebimentoLocalRepository)
        {
            this.InspecaoRecebimentoLocalRepository = inspecaoRecebimentoLocalRepository;
        }

        public async Task AtualizarInspecaoRecebimento(InspecaoRecebimento inspecaoRecebimento)
        {
            await InspecaoRecebimentoLocalRepository.AtualizarInspecaoRecebimento(inspecaoRecebimento);
        }

        public async Task<List<InspecaoNegocio>> ListarNegocio(int cdEmpresa, int cdFilial)
        {
            return await InspecaoRecebimentoLocalRepository.ListarNegocio(cdEmpresa, cdFilial);
        }

        public async Task<List<InspecaoProcesso>> ListarProcesso(int cdItem)
        {
            return await InspecaoRecebimentoLocalRepository.ListarProcesso(cdItem);
        }

        public async Task<List<InspecaoLocalProducao>> ListarLocalProducao(int cdEmpresa, int cdFilial)
        {
            return await InspecaoRecebimentoLocalRepository.ListarLocalProducao(cdEmpresa, cdFilial);
        }

        public async Task<List<InspecaoSilo>> ListarSilo(int cdEmpresa, int cdFilial, int? cdLocalProducao, int cdItem)
        {
            return await InspecaoRecebimentoLocalRepository.ListarSilo(cdEmpresa, cdFilial, cdLocalProducao, cdItem);
        }

        public async Task<List<InspecaoCriterioResultado>> ListarResultadoCriterio(int cdItemCriterio, int idRptInspecao, int cdItem, int cdEmpresa, int cdFilial)
        {
            return await InspecaoRecebimentoLocalRepository.ListarResultadoCriterio(cdItemCriterio, idRptInspecao, cdItem, cdEmpresa, cdFilial);
        }

        public async Task<List<InspecaoItemAmostragem>> ListarCriterioAmostras(int nrSeqInspecao, int cdItemCriterio, int cdItem)
        {
            return await InspecaoRecebimentoLocalRepository.ListarCriterioAmostras(nrSeqInspecao, cdItemCriterio, cdItem);
        }

        public async Task<InspecaoRecebimento> Obter(int cdEmpresa, int cdFilial, int? nrSeqInspecao)
        {
            InspecaoRecebimento inspecao = await InspecaoRecebimentoLocalRepository.Obter(cdEmpresa, cdFilial, nrSeqInspecao);
            // A missing inspection ends here with null, so callers must check for it before
            // reading Criterios.
            if (inspecao == null)
                return null;
            // Each criterion costs two awaited repository calls, run one after the other: an
            // inspection with 4 criteria makes 8 calls after the header read.
            foreach (var criterio in inspecao.Criterios)
            {
                // Results take company and branch from the caller's arguments but take the report
                // id and item from the criterion itself. The samples on the next line use the
                // criterion's own inspection sequence, not the nullable nrSeqInspecao argument.
                criterio.Resultados = await ListarResultadoCriterio(criterio.CdItemCriterio, criterio.IdRptInspecao, criterio.CdItem, cdEmpresa, cdFilial);
                criterio.Amostras = await ListarCriterioAmostras(criterio.NrSeqInspecao, criterio.CdItemCriterio, criterio.CdItem);
            }
            return inspecao;
        }

        public async Task<List<InspecaoRecebimento>> ListarInspecoesLocal(int cdEmpresa, int cdFilial, int? filtro)
        {
            return await InspecaoRecebimentoLocalRepository.ListarInspecoesLocal(cdEmpresa, cdFilial, filtro);
        }

        public async Task<DateTime> BuscaDtSincronizacao(Int32 cdEmpresa, Int32 cdFilial, String cdPrograma)
        {
            return await InspecaoRecebimentoLocalRepository.BuscaDtSincronizacao(cdEmpresa, cdFilial, cdPrograma);
        }

        public async Task<InspecaoListasEntidades> ListarBaseLocal(Int32 cdEmpresa, Int32 cdFilial)
        {
            return await InspecaoRecebimentoLocalRepository.ListarBaseLocal(cdEmpresa, cdFilial);
        }

        /// <summary>
        /// primeiroAceso is only forwarded; what it changes in the write is decided by the
        /// repository.
        /// </summary>
        public async Task<bool> AtualizaDadosBaseLocal(InspecaoListasEntidades listaDados, Int32 cdEmpresa, Int32 CdFilial, bool primeiroAceso)
        {
            return await InspecaoRecebimentoLocalRepository.AtualizaDadosBaseLocal(listaDados, cdEmpresa, CdFilial, primeiroAceso);
        }

        public async Task<bool> ValidaSilo(int cdEmpresa, int cdFilial, int cdLocalProducao, int cdItem, int? cdSilo)
        {
            return await InspecaoRecebimentoLocalRepository.ValidaSilo(cdEmpresa, cdFilial, cdLocalProducao, cdItem, cdSilo);
        }

        /// <summary>
        /// This overload shares its name with the company/branch lookup above but is a different
        /// call: it takes a domain name and returns reference codes.
        /// </summary>
        public async Task<List<RefCodes>> ListarLocalProducao(String rvDomain)
        {
            return await InspecaoRecebimentoLocalRepository.ListarLocalProducao(rvDomain);
        }
    }
}
