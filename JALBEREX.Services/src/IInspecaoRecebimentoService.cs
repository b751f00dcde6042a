/*
 * Declares the asynchronous contract for receiving inspections: searching inspections, loading an
 * inspection matrix with its lookup data, specifications, criterion results, silos and image
 * attachments, saving the matrix and its attachments, and reading, saving or sending its
 * non-conformance record with its dispositions, problems, deviations, managers and contacts. Every
 * member returns a Task for callers to await.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public interface IInspecaoRecebimentoService
    {
        /// <summary>
        /// Company and branch are required; the inspection number and item are nullable and the
        /// note and CNPJ parts are strings, so callers can leave those filters unset.
        /// </summary>
        Task<List<InspecaoRecebimento>> ListarInspecoes(int cdEmpresa, int cdFilial, int? nrInspecao, int? cdItem, string nota, string cnpjBase, string cnpjEstab);

        Task<InspecaoRecebimento> ObterMatriz(int cdEmpresa, int cdFilial, int? nrSeqInspecao);

        Task<List<InspecaoNegocio>> ListarNegocio();

        /// <summary>
        /// cdItem defaults to null, so callers may omit it.
        /// </summary>
        Task<List<InspecaoProcesso>> ListarProcesso(int cdEmpresa, int cdFilial, string cdUsuario, int? cdItem = null);

        Task<List<InspecaoLocalProducao>> ListarLocalProducao(int cdEmpresa, int cdFilial);

        Task<List<InspecaoCriterioResultado>> ListarResultadoCriterio(int cdItemCriterio, int idRptInspecao, int cdItem, int cdEmpresa, int cdFilial);

        Task<InspecaoRecebimento> ConsultaInspecaoVinculada(int? nrSeqInspecao);

        Task<List<InspecaoSilo>> ListarSilo(int cdEmpresa, int cdFilial, int? cdLocalProducao, int cdItem);

        Task<InspecaoNNC> ObterNNC(int cdEmpresa, int cdFilial, int? nrSeqInspecao, int? nrSeqNNC);

        Task<List<DisposicaoNNC>> ListarDisposicoes(int cdProcesso);

        Task<List<ProblemaNNC>> ListarProblemas(int cdProcesso);

        /// <summary>
        /// Both codes are nullable, unlike the single required process code taken by the two
        /// lookups above.
        /// </summary>
        Task<List<DesvioNNC>> ListarDesvios(int? cdProcesso, int? cdProblema);

        Task<List<GestorNNC>> ListarGestores(int cdEmpresa, int cdFilial, int cdProcesso);

        Task<List<ContatoNNC>> ListarContatos(int? cdBaseFornecedor, int? cdEstabFornecedor);

        Task AtualizarInspecaoNNC(InspecaoNNC inspecaoNNC);

        Task EnviarInvestigacaoNNC(InspecaoNNC inspecaoNNC);

        Task<string> ValidaFornecFabric(int cdBaseFornec, int cdEstabFornec);

        Task<string> BuscaUsuarioInspecao(int cdEmpresa, int cdFilial, string cdUsuario);

        Task<InspecaoListasEntidades> RetornaDadosMatriz(int cdEmpresa, int cdFilial, string cdUsuario);

        Task<InspecaoRecebimentoAnexos> ConsultaImagemMatriz(int? nrSeqInspecao, int seqAnexo);

        Task<List<InspecaoEspecificacao>> ListarEspecificacoes(int cdEmpresa, int cdFilial, int? nrSeqInspecao, int cdItem);

        Task AtualizarInspecaoMatriz(InspecaoRecebimento inspecaoRecebimento);

        Task AtualizarInspecaoRecebimentoAnexos(InspecaoRecebimentoAnexos inspecaoRecebimentoAnexos);
    }
}
