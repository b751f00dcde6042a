/*
 * Declares the asynchronous data-access contract for receiving inspections. It loads an inspection
 * and its matrix data (criteria results, samples, specifications, silos, production sites,
 * processes, attachments), reads the lookup lists used by a nonconformity notice, and writes back
 * inspection, attachment and notice changes. Every member returns a Task, so callers must await
 * each call. The notice members that write (record, update lists, send) all take the same
 * InspecaoNNC object. The interface itself holds no state.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IInspecaoRecebimentoRepository
    {
        /// <summary>
        /// Company and branch are required ints. The inspection number and item are int?, and the
        /// invoice and the two CNPJ parts are strings, so callers may pass null for any of these
        /// filters.
        /// </summary>
        Task<List<InspecaoRecebimento>> ListarInspecoes(int cdEmpresa, int cdFilial, int? nrInspecao, int? cdItem, string nota, string cnpjBase, string cnpjEstab);
        Task<InspecaoRecebimento> ObterMatriz(int cdEmpresa, int cdFilial, int? nrSeqInspecao);
        Task<List<InspecaoCriterioResultado>> ListarResultadoCriterioMatriz(int cdItemCriterio, int idRptInspecao, int cdItem, int cdEmpresa, int cdFilial);
        Task<List<InspecaoItemAmostragem>> ListarCriterioAmostrasMatriz(int cdEmpresa, int cdFilial, int nrSeqInspecao, int cdItemCriterio, int cdItem);
        Task<List<InspecaoNegocio>> ListarNegocioMatriz();
        Task<List<InspecaoProcesso>> ListarProcessoMatriz(int cdEmpresa, int cdFilial, string cdUsuario, int? cdItem = null);
        Task<List<InspecaoLocalProducao>> ListarLocalProducaoMatriz(int cdEmpresa, int cdFilial);
        /// <summary>
        /// Takes only a nullable sequence number, with no company or branch, unlike ObterMatriz.
        /// </summary>
        Task<InspecaoRecebimento> ConsultaInspecaoVinculada(int? nrSeqInspecao);
        Task<List<InspecaoSilo>> ListarSiloMatriz(int cdEmpresa, int cdFilial, int? cdLocalProducao, int cdItem);
        Task<string> ValidaFornecFabric(int cdBaseFornec, int cdEstabFornec);
        Task<string> BuscaUsuarioInspecao(int cdEmpresa, int cdFilial, string cdUsuario);
        /// <summary>
        /// Yields an int computed from the whole inspection object rather than a bool. The meaning
        /// of each value is left to the implementation.
        /// </summary>
        Task<int> ValidarStatusInspecao(InspecaoRecebimento inspecao);
        Task<InspecaoListasEntidades> RetornaDadosMatriz(int cdEmpresa, int cdFilial, string cdUsuario);
        /// <summary>
        /// Addresses one attachment by the inspection sequence plus the attachment's own sequence
        /// number.
        /// </summary>
        Task<InspecaoRecebimentoAnexos> ConsultaImagemMatriz(int? nrSeqInspecao, int seqAnexo);
        Task<List<InspecaoEspecificacao>> ListarEspecificacoes(int cdEmpresa, int cdFilial, int? nrSeqInspecao, int cdItem);
        Task<InspecaoNNC> ObterNNC(int cdEmpresa, int cdFilial, int? nrSeqInspecao, int? nrSeqNNC);
        Task<List<DisposicaoNNC>> ListarDisposicoes(int cdProcesso);
        Task<List<ProblemaNNC>> ListarProblemas(int cdProcesso);
        Task<List<DesvioNNC>> ListarDesvios(int? cdProcesso, int? cdProblema);
        Task<List<GestorNNC>> ListarGestores(int cdEmpresa, int cdFilial, int cdProcesso);
        Task<List<ContatoNNC>> ListarContatos(int? cdBaseFornecedor, int? cdEstabFornecedor);
        Task GravarInspecaoNNC(InspecaoNNC inspecaoNNC);
        Task AtualizarListasNNC(InspecaoNNC inspecaoNNC);
        Task EnviarNNC(InspecaoNNC inspecaoNNC);
        Task AtualizarInspecaoRecebimentoMatriz(InspecaoRecebimento inspecaoRecebimento);
        Task AtualizarInspecaoRecebimentoAnexos(InspecaoRecebimentoAnexos inspecaoRecebimentoAnexos);
        /// <summary>
        /// Supplies the data source's current date and time, as a value separate from the clock of
        /// the calling machine.
        /// </summary>
        Task<DateTime> ServerDate();
    }
}
