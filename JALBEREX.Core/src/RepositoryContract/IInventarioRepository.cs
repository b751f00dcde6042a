/*
 * Declares the asynchronous data-access contract for inventory counting. It lists inventories and
 * their storage chambers, reads pallet and box details within one inventory, and inserts, removes,
 * relocates and recounts pallets and volumes. Most members are keyed by company, branch and
 * inventory code, with the pallet or volume barcode as a string. The count and insert members take
 * a whole InventarioDetalhe instead of separate keys. Each member returns a Task and must be
 * awaited.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IInventarioRepository
    {
        Task<List<Inventario>> Listar(int cdEmpresa, int cdFilial);
        Task<List<EstocagemFisica>> ListarCamaras(int cdEmpresa, int cdFilial, int cdInventario);
        Task<InventarioDetalhe> ObterDetalhePalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete);
        Task<InventarioDetalhe> ObterDetalheCaixa(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraVolume);
        /// <summary>
        /// Unlike the other pallet lookups, this one takes no company or branch, only the inventory
        /// and pallet barcode.
        /// </summary>
        Task<List<InventarioDetalhe>> ListarCaixasPalete(int cdInventario, string cdBarraPalete);
        Task<List<InventarioDetalheVolume>> ObterDatasPaleteVolume(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete);
        Task<Palete> ObterPalete(int cdEmpresa, int cdFilial, string cdBarraPalete);
        /// <summary>
        /// Local and sublocal stock codes are int?, so a pallet can be inserted without a stock
        /// location.
        /// </summary>
        Task InserirPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, string cdUsuario, int? cdLocalEstoque, int? cdSublocalEstoque);
        Task ExcluirPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete);
        /// <summary>
        /// Starts from a volume barcode rather than a pallet barcode and hands back a string.
        /// </summary>
        Task<string> GerarPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraVolume, string cdUsuario);
        /// <summary>
        /// Reports its outcome as a string rather than a bool or exception.
        /// </summary>
        Task<string> ValidarQuantidadePaletePosicao(int cdEmpresa, int cdFilial, int cdInventario, int cdPosicao, string cdBarraPalete);
        Task AtualizarEstocagemPosicao(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, int cdEstocagemPosicao, string cdUsuario);
        /// <summary>
        /// The bool flag is passed through with the detail, so callers choose between two count
        /// cases in one call. AtualizarContagemZero is a separate member for the zero case.
        /// </summary>
        Task AtualizarContagem(InventarioDetalhe invDet, bool isFisicoCorreto);
        Task AtualizarContagemZero(InventarioDetalhe invDet);
        Task InserirVolume(InventarioDetalhe invDet);
        Task InserirCaixa(InventarioDetalhe invDet);
        Task<List<LocalEstoque>> ListarLocalEstoqueDestino(int cdEmpresa, int cdFilial);
        Task AtualizarLocalEstoquePalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, string cdUsuario, int cdLocalEstoque, int cdSublocalEstoque);
        /// <summary>
        /// Returns a bool per user and inventory, which a caller can check before calling
        /// InserirGanho.
        /// </summary>
        Task<bool> ValidarPermissaoGanhoPorUsuario(int cdEmpresa, int cdFilial, int cdInventario, string cdUsuario);
        Task InserirGanho(InventarioDetalhe dados);
        Task AtualizarEnderecoPaleteInventarioAtivo(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdPosicao, string cdUsuario);
    }
}
