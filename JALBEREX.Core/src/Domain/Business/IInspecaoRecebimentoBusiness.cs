/*
 * Declares the inspection contract: queries, lookups and updates for InspecaoRecebimento, its
 * attachments and its InspecaoNNC records. Many members carry a Matriz suffix and parallel
 * IInspecaoRecebimentoLocalBusiness. ListarNegocioMatriz takes no keys, ListarProcessoMatriz takes
 * empresa, filial and usuario plus an optional item, and ListarCriterioAmostrasMatriz adds
 * cdEmpresa and cdFilial. Int32 and String in some signatures are the same types as int and
 * string.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IInspecaoRecebimentoBusiness
    {
        /// <summary>
        /// Every filter except cdEmpresa and cdFilial is nullable or a reference type, so callers
        /// can leave any of them unset.
        /// </summary>
        Task<List<InspecaoRecebimento>> ListarInspecoes(int cdEmpresa, int cdFilial, int? nrInspecao, int? cdItem, string nota, string cnpjBase, string cnpjEstab);
        Task<InspecaoRecebimento> ObterMatriz(int cdEmpresa, int cdFilial, int? nrSeqInspecao);
        Task<List<InspecaoNegocio>> ListarNegocioMatriz();
        /// <summary>
        /// cdItem defaults to null, so the item filter is optional.
        /// </summary>
        Task<List<InspecaoProcesso>> ListarProcessoMatriz(int cdEmpresa, int cdFilial, string cdUsuario, int? cdItem = null);
        Task<List<InspecaoLocalProducao>> ListarLocalProducaoMatriz(int cdEmpresa, int cdFilial);
        Task<List<InspecaoItemAmostragem>> ListarCriterioAmostrasMatriz(int cdEmpresa, int cdFilial, int nrSeqInspecao, int cdItemCriterio, int cdItem);
        Task<List<InspecaoCriterioResultado>> ListarResultadoCriterioMatriz(int cdItemCriterio, int idRptInspecao, int cdItem, int cdEmpresa, int cdFilial);
        /// <summary>
        /// Returns a bool verdict for the whole InspecaoRecebimento passed in.
        /// </summary>
        Task<bool> ValidarStatusInspecao(InspecaoRecebimento inspecao);
        Task<InspecaoRecebimento> ConsultaInspecaoVinculada(int? nrSeqInspecao);
        Task<List<InspecaoSilo>> ListarSiloMatriz(int cdEmpresa, int cdFilial, int? cdLocalProducao, int cdItem);
        /// <summary>
        /// Returns a string, not a bool, so the result is text whose format this interface does not
        /// fix.
        /// </summary>
        Task<string> ValidaFornecFabric(Int32 cdBaseFornec, Int32 cdEstabFornec);
        Task<string> BuscaUsuarioInspecao(Int32 cdEmpresa, Int32 cdFilial, String cdUsuario);
        /// <summary>
        /// Returns a DateTime from the implementation instead of letting the caller read its own
        /// clock.
        /// </summary>
        Task<DateTime> GetServerDate();
        Task<InspecaoListasEntidades> RetornaDadosMatriz(Int32 cdEmpresa, Int32 cdFilial, String cdUsuario);
        Task<InspecaoRecebimentoAnexos> ConsultaImagemMatriz(int? nrSeqInspecao, int seqAnexo);
        Task<List<InspecaoEspecificacao>> ListarEspecificacoes(int cdEmpresa, int cdFilial, int? nrSeqInspecao, int cdItem);
        /// <summary>
        /// Both sequence numbers are nullable, so an NNC can be requested without either key.
        /// </summary>
        Task<InspecaoNNC> ObterNNC(int cdEmpresa, int cdFilial, int? nrSeqInspecao, int? nrSeqNNC);
        Task<List<DisposicaoNNC>> ListarDisposicoes(int cdProcesso);
        Task<List<ProblemaNNC>> ListarProblemas(int cdProcesso);
        /// <summary>
        /// Both filters are nullable.
        /// </summary>
        Task<List<DesvioNNC>> ListarDesvios(int? cdProcesso, int? cdProblema);
        Task<List<GestorNNC>> ListarGestores(int cdEmpresa, int cdFilial, int cdProcesso);
        Task<List<ContatoNNC>> ListarContatos(int? cdBaseFornecedor, int? cdEstabFornecedor);
        Task AtualizarInspecaoNNC(InspecaoNNC inspecaoNNC);
        Task EnviarInvestigacaoNNC(InspecaoNNC inspecaoNNC);
        Task AtualizarInspecaoRecebimentoMatriz(InspecaoRecebimento item);
        Task AtualizarInspecaoRecebimentoAnexos(InspecaoRecebimentoAnexos inspecaoRecebimentoAnexos);
    }
}
