/*
 * Declares the inventory contract. It lists inventories and camaras, reads and counts palete,
 * caixa and volume details, and moves paletes by position and local de estoque. It also inserts
 * gains checked by a per-user permission query. Most members are keyed by cdEmpresa, cdFilial and
 * cdInventario.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IInventarioBusiness
    {
        Task<List<Inventario>> Listar(int cdEmpresa, int cdFilial);
        Task<List<EstocagemFisica>> ListarCamaras(int cdEmpresa, int cdFilial, int cdInventario);
        /// <summary>
        /// Wraps the detail in Result, while ConsultarDetalhePalete takes the same argument and
        /// returns a bare InventarioDetalhe.
        /// </summary>
        Task<Result<InventarioDetalhe>> ObterDetalhePalete(InventarioDetalhe invDet);
        Task<InventarioDetalhe> ConsultarDetalhePalete(InventarioDetalhe invDet);
        Task<InventarioDetalhe> ObterDetalheCaixa(InventarioDetalhe invDet);
        Task<List<InventarioDetalheVolume>> ObterDatasPaleteVolume(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete);
        /// <summary>
        /// cdLocalEstoque and cdSublocalEstoque are nullable here, but required in
        /// AtualizarLocalEstoquePalete.
        /// </summary>
        Task InserirPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, string cdUsuario, int? cdLocalEstoque, int? cdSublocalEstoque);
        Task ExcluirPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete);
        /// <summary>
        /// Returns a string built from a cdBarraVolume.
        /// </summary>
        Task<string> GerarPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraVolume, string cdUsuario);
        /// <summary>
        /// Validation returns a string rather than a bool, so the caller must interpret the text.
        /// </summary>
        Task<string> ValidarQuantidadePaletePosicao(int cdEmpresa, int cdFilial, int cdInventario, int cdPosicao, string cdBarraPalete);
        Task AtualizarEstocagemPosicao(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, int cdEstocagemPosicao, string cdUsuario);
        /// <summary>
        /// isFisicoCorreto is a required flag. AtualizarContagemZero is a separate member taking
        /// only the detail.
        /// </summary>
        Task AtualizarContagem(InventarioDetalhe invDet, bool isFisicoCorreto);
        Task AtualizarContagemZero(InventarioDetalhe invDet);
        Task InserirVolume(InventarioDetalhe invDet);
        Task<List<LocalEstoque>> ListarLocalEstoqueDestino(int cdEmpresa, int cdFilial);
        Task AtualizarLocalEstoquePalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, string cdUsuario, int cdLocalEstoque, int cdSublocalEstoque);
        Task<bool> ValidarPermissaoGanhoPorUsuario(int cdEmpresa, int cdFilial, int cdInventario, string cdUsuario);
        /// <summary>
        /// Takes a list of volumes in one call and returns Result of string.
        /// </summary>
        Task<Result<string>> InserirGanho(List<InventarioDetalhe> volumes, string cdUsuario, int cdPlataforma);
        Task AtualizarEnderecoPaleteInventarioAtivo(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdPosicao, string cdUsuario);
    }
}
