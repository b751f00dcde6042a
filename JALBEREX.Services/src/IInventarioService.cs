using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Interface para a service de inventário.
    /// </summary>
    public interface IInventarioService
    {
        #region Seleções, gravações e remoções

        /// <summary>
        /// Lista os inventários.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <returns>Os inventários.</returns>
        Task<List<Inventario>> Listar(int cdEmpresa, int cdFilial);

        /// <summary>
        /// Lista as câmaras.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdInventario">Inventário pai.</param>
        /// <returns>Os inventários.</returns>
        Task<List<EstocagemFisica>> ListarCamaras(int cdEmpresa, int cdFilial, int cdInventario);

        /// <summary>
        /// Obtém o palete do detalhe do inventário (física contada).
        /// </summary>
        /// <param name="invDet">O detalhe do inventário.</param>
        /// <returns>O palete dos volumes do detalhe.</returns>
        Task<Result<InventarioDetalhe>> ObterDetalhePalete(InventarioDetalhe invDet);

        /// <summary>
        /// Obtém o sistema do detalhe do inventário (física contada).
        /// </summary>
        /// <param name="invDet">O detalhe do inventário.</param>
        /// <returns>O sistema dos volumes do detalhe.</returns>
        Task<InventarioDetalhe> ConsultarDetalhePalete(InventarioDetalhe invDet);

        /// <summary>
        /// Obtém os volumes do detalhe do inventário.
        /// </summary>
        /// <param name="invDet">O detalhe do inventário.</param>
        /// <returns>Os volumes do detalhe.</returns>
        Task<InventarioDetalhe> ObterDetalheCaixa(InventarioDetalhe invDet);

        /// <summary>
        /// Returns the dates of the volumes on one pallet of the inventory. The pallet is
        /// identified by its bar code within company, branch and inventory.
        /// </summary>
        Task<List<InventarioDetalheVolume>> ObterDatasPaleteVolume(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete);

        /// <summary>
        /// Insere um palete ao detalhe do inventário.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdInventario">Inventário pai.</param>
        /// <param name="cdBarraPalete">Código de barra do palete.</param>
        /// <param name="cdUsuario">O código do usuário.</param>
        /// <param name="cdLocalEstoque">Código do local do palete.</param>
        /// <param name="cdSublocalEstoque">Código do sublocal do palete.</param>
        Task InserirPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, string cdUsuario, int? cdLocalEstoque, int? cdSublocalEstoque);

        /// <summary>
        /// Exclui o palete e seus volumes do detalhe do inventário.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdInventario">Inventário pai.</param>
        /// <param name="cdBarraPalete">Código de barra do palete.</param>
        Task ExcluirPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete);

        /// <summary>
        /// Gera o palete do volume de acordo com o inventário.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdInventario">Inventário pai.</param>
        /// <param name="cdBarraVolume">Código de barra do volume.</param>
        /// <param name="cdUsuario">Usuário da ação.</param>
        /// <returns>O código de barra do/criado palete/.</returns>
        Task<string> GerarPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraVolume, string cdUsuario);

        /// <summary>
        /// Returns a string rather than throwing, so callers must check the text to learn whether
        /// the position accepts the pallet.
        /// </summary>
        Task<string> ValidarQuantidadePaletePosicao(int cdEmpresa, int cdFilial, int cdInventario, int cdPosicao, string cdBarraPalete);

        /// <summary>
        /// Records the storage position of a counted pallet and the user who set it.
        /// </summary>
        Task AtualizarEstocagemPosicao(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, int cdEstocagemPosicao, string cdUsuario);

        /// <summary>
        /// Atualiza as quantidades dos volumes do detalhe.
        /// </summary>
        /// <param name="invDet">Detalhe para atualizar.</param>
        /// <param name="isFisicoCorreto">Usuário marcou físico como correto?</param>
        Task AtualizarContagem(InventarioDetalhe invDet, bool isFisicoCorreto);

        /// <summary>
        /// Atualiza as quantidades dos volumes do detalhe.
        /// </summary>
        /// <param name="invDet">Detalhe para atualizar.</param>
        Task AtualizarContagemZero(InventarioDetalhe invDet);

        /// <summary>
        /// Inserir volume no inventário.
        /// </summary>
        Task InserirVolume(InventarioDetalhe invDet);

        /// <summary>
        /// Lista os locais e sublocais de origem e destino ativos da filial.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        Task<List<LocalEstoque>> ListarLocalEstoqueDestino(int cdEmpresa, int cdFilial);

        /// <summary>
        /// Atualiza o local e sublocal do palete do detalhe do inventário.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdInventario">Código do inventário.</param>
        /// <param name="cdBarraPalete">Código da barra do palete.</param>
        /// <param name="cdUsuario">Código do usuário que realizou a alteração</param>
        /// <param name="cdLocalEstoque">Código do local de estoque do palete destino.</param>
        /// <param name="cdSublocalEstoque">Código do sublocal de estoque do palete destino.</param>
        Task AtualizarLocalEstoquePalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, string cdUsuario, int cdLocalEstoque, int cdSublocalEstoque);

        /// <summary>
        /// Valida se o usuário especificado tem a mesma permissão de todos os usuários com detalhe no inventário
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdInventario">Código do inventário.</param>
        /// <param name="cdUsuario">Código do usuário que realizou a alteração</param>
        Task<bool> ValidarPermissaoGanhoPorUsuario(int cdEmpresa, int cdFilial, int cdInventario, string cdUsuario);

        /// <summary>
        /// Solicita a insrção de ganho no estoque.
        /// </summary>
        /// <param name="volumes">Os volumes para processar.</param>
        /// <param name="cdUsuario">Usuário da ação.</param>
        /// <param name="cdPlataforma">Código da plataforma.</param>
        Task<Result<string>> InserirGanho(List<InventarioDetalhe> volumes, string cdUsuario, int cdPlataforma);

        #endregion Seleções, gravações e remoções
    }
}
