/*
 * Declares the asynchronous contract for a local store of receiving inspections. It covers
 * reading, listing and updating inspections, the lookup lists an inspection draws on (business,
 * process, production place, silo, criteria results and samples), a stored date per program code,
 * and loading or replacing the whole local base. Most calls are scoped by company and branch
 * codes.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using JALBEREX.Core.Domain.Entity;
using System;

namespace JALBEREX.Data
{
    public interface IInspecaoRecebimentoLocalRepository
    {
        Task AtualizarInspecaoRecebimento(InspecaoRecebimento inspecaoRecebimento);
        Task<List<InspecaoNegocio>> ListarNegocio(int cdEmpresa, int cdFilial);
        Task<List<InspecaoProcesso>> ListarProcesso(int cdItem);
        Task<List<InspecaoLocalProducao>> ListarLocalProducao(int cdEmpresa, int cdFilial);
        /// <summary>
        /// The production place is optional here, while ValidaSilo requires it and makes the silo
        /// code optional instead.
        /// </summary>
        Task<List<InspecaoSilo>> ListarSilo(int cdEmpresa, int cdFilial, int? cdLocalProducao, int cdItem);
        Task<List<InspecaoCriterioResultado>> ListarResultadoCriterio(int cdItemCriterio, int idRptInspecao, int cdItem, int cdEmpresa, int cdFilial);
        Task<List<InspecaoItemAmostragem>> ListarCriterioAmostras(int nrSeqInspecao, int cdItemCriterio, int cdItem);
        /// <summary>
        /// The sequence number is nullable, so callers may ask without one.
        /// </summary>
        Task<InspecaoRecebimento> Obter(int cdEmpresa, int cdFilial, int? nrSeqInspecao);
        Task<List<InspecaoRecebimento>> ListarInspecoesLocal(int cdEmpresa, int cdFilial, int? nrInspecao);
        Task<DateTime> BuscaDtSincronizacao(int cdEmpresa, int cdFilial, string cdPrograma);
        /// <summary>
        /// Returns the same aggregate type that AtualizaDadosBaseLocal accepts, so a loaded base
        /// can be passed back to be written.
        /// </summary>
        Task<InspecaoListasEntidades> ListarBaseLocal(int cdEmpresa, int cdFilial);
        Task<bool> AtualizaDadosBaseLocal(InspecaoListasEntidades listaDados, int cdEmpresa, int CdFilial, bool primeiroAceso);
        Task<bool> ValidaSilo(int cdEmpresa, int cdFilial, int cdLocalProducao, int cdItem, int? cdSilo);

        /// <summary>
        /// Overload of ListarLocalProducao chosen by a string domain instead of company and branch;
        /// it returns RefCodes, not InspecaoLocalProducao.
        /// </summary>
        Task<List<RefCodes>> ListarLocalProducao(string rvDomain);       
    }
}
