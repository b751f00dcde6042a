/*
 * Declares the asynchronous contract for pallets. It covers insert and change of a Palete,
 * clearing production-order palletizing, physical position and observation updates, grouping on a
 * position, transfers between pallets with their logs, barcode reprint logs, and reads of
 * incomplete, grouping and listed pallets. Pallets are addressed by company, branch and barcode
 * string throughout.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IPaleteRepository
    {
        Task Inserir(Palete palete);
        Task Alterar(Palete palete);
        /// <summary>
        /// Two overloads: one with only the pallet barcode, and one that also takes a volume count.
        /// </summary>
        Task ExcluirPaletizacaoOrdemProducao(int cdEmpresa, int cdFilial, string cdBarraPalete);
        Task ExcluirPaletizacaoOrdemProducao(int cdEmpresa, int cdFilial, string cdBarraPalete, int qtVolumes);
        /// <summary>
        /// Local, position and reason are int? while the transfer flag is a required int.
        /// </summary>
        Task AtualizarPosicaoFisica(int cdEmpresa, int cdFilial, string cdBarraPalete, int? cdLocalEstocagem, int? cdPosicao, int? cdMotivo, int idTransferencia, string cdUsuario);
        Task AtualizaObservacao(int cdEmpresa, int cdFilial, string cdBarraPalete, string dsObservacao, string cdUsuario);
        Task AgruparPaletePosicao(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdPosicao, string cdUsuario);
        /// <summary>
        /// Records a single volume's move from an origin pallet barcode to a destination one, with
        /// its piece count.
        /// </summary>
        Task InserirLogTransferenciaPalete(int cdEmpresa, int cdFilial, System.DateTime dtProducao, int cdItem, string cdBarraVolume, string cdUsuario, string cdBarraPaleteOrigem, string cdBarraPaleteDestino, int qtPecasVolume);
        Task TransferirPaleteSubitemRecebimento(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdItemOrdemCgt, string cdBarraPaleteOrigem, string cdBarraPaleteDestino, string cdUsuario);
        Task PaletizarCaixa(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdBarraVolume, int idStatusVolume);
        Task GravarLogReimpressaoCB(ControleEstoque CB, string usuario, int? motivoReimpressao, string programa);
        Task<List<PaleteIncompleto>> ObterPaleteIncompleto(int cdEmpresa, int cdFilial, int? item, int? localestoque, string cdPalete);
        /// <summary>
        /// The bool controls whether the pallet's volumes are loaded with it.
        /// </summary>
        Task<Palete> ObterPalete(int cdEmpresa, int cdFilial, string cdPalete, bool idCarregarVolumes);
        /// <summary>
        /// The platform filter defaults to null, so callers may omit it.
        /// </summary>
        Task<List<Palete>> Listar(int cdEmpresa, int cdFilial, int idStatusPalete, int? cdPlataforma = null);
        Task<PaleteAgrupador> ObterPaleteAgrupador(int cdEmpresa, int cdFilial, string cdBarra);
        Task<string> EncontraLocalEstoque(int intLocal, string strDomain);
    }
}
