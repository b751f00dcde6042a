/*
 * Declares the Local counterpart of the inspection contract: reading, listing and updating
 * InspecaoRecebimento and its lookup lists. It also reads a synchronization date per program,
 * loads the whole base as one InspecaoListasEntidades, and writes such a bundle back with
 * AtualizaDadosBaseLocal.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IInspecaoRecebimentoLocalBusiness
    {
        Task AtualizarInspecaoRecebimento(InspecaoRecebimento inspecaoRecebimento);
        Task<List<InspecaoNegocio>> ListarNegocio(int cdEmpresa, int cdFilial);
        /// <summary>
        /// Takes only cdItem, unlike ListarProcessoMatriz, which also needs empresa, filial and
        /// usuario.
        /// </summary>
        Task<List<InspecaoProcesso>> ListarProcesso(int cdItem);
        Task<List<InspecaoLocalProducao>> ListarLocalProducao(int cdEmpresa, int cdFilial);
        Task<List<InspecaoSilo>> ListarSilo(int cdEmpresa, int cdFilial, int? cdLocalProducao, int cdItem);
        Task<List<InspecaoCriterioResultado>> ListarResultadoCriterio(int cdItemCriterio, int idRptInspecao, int cdItem, int cdEmpresa, int cdFilial);
        Task<List<InspecaoItemAmostragem>> ListarCriterioAmostras(int nrSeqInspecao, int cdItemCriterio, int cdItem);
        Task<InspecaoRecebimento> Obter(int cdEmpresa, int cdFilial, int? nrSeqInspecao);
        /// <summary>
        /// filtro is a nullable int, so omitting it is a valid call.
        /// </summary>
        Task<List<InspecaoRecebimento>> ListarInspecoesLocal(int cdEmpresa, int cdFilial, int? filtro);
        Task<DateTime> BuscaDtSincronizacao(Int32 cdEmpresa, Int32 cdFilial, String cdPrograma);
        Task<InspecaoListasEntidades> ListarBaseLocal(Int32 cdEmpresa, Int32 cdFilial);
        /// <summary>
        /// Returns a bool outcome. The primeiroAceso flag lets the caller mark the first load, and
        /// the implementation decides what that changes.
        /// </summary>
        Task<bool> AtualizaDadosBaseLocal(InspecaoListasEntidades listaDados, Int32 cdEmpresa, Int32 CdFilial, bool primeiroAceso);
        /// <summary>
        /// cdSilo is nullable while the other keys are required.
        /// </summary>
        Task<bool> ValidaSilo(int cdEmpresa, int cdFilial, int cdLocalProducao, int cdItem, int? cdSilo);
        /// <summary>
        /// Overloads ListarLocalProducao by a single rvDomain string and returns RefCodes instead
        /// of InspecaoLocalProducao. Passing two ints or one string selects a different result
        /// type.
        /// </summary>
        Task<List<RefCodes>> ListarLocalProducao(String rvDomain);
    }
}
