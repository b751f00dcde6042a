/*
 * Declares the asynchronous contract for storage addressing. It covers the hierarchy of storage
 * location, street (Rua), box and position, lookups by sigla, barcode or code, and position
 * suggestion and validation. It also covers pallet addressing and user storage restrictions.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de endereçamento.
    /// </summary>
    public interface IEnderecoService
    {
        Task<List<EstocagemFisica>> ListarLocalEstocagem(int cdEmpresa, int cdFilial);

        Task<List<EstocagemFisica>> ListarLocalEstocagemPlataforma(int cdEmpresa, int cdFilial, int cdPlataforma);

        Task<List<Rua>> ListarRua(int cdEmpresa, int cdFilial, int cdLocalEstocagem);

        Task<List<Box>> ListarBox(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int cdRua);

        /// <summary>
        /// Only the storage location is required. Rua, box and level default to null, tipoPosicao
        /// to TipoPosicaoEnum.Misto, and idSomenteDisponivel to false.
        /// </summary>
        Task<List<Posicao>> ListarPosicao(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int? cdRua = null, int? cdBox = null, int? nrNivel = null, TipoPosicaoEnum tipoPosicao = TipoPosicaoEnum.Misto, bool idSomenteDisponivel = false);

        Task<List<Posicao>> ListarPosicaoPorItem(int cdEmpresa, int cdFilial, int cdItem);

        Task<Rua> ConsultarRuaSigla(int cdEmpresa, int cdFilial, int cdLocalEstocagem, string dsSigla);

        Task<Box> ConsultarBoxSigla(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int cdRua, string dsSigla);

        /// <summary>
        /// cdBox is nullable here, although ConsultarBoxSigla requires a cdRua and a box is located
        /// through a street.
        /// </summary>
        Task<Posicao> ConsultarPosicaoSigla(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int cdRua, int? cdBox, string dsSigla);

        Task<Posicao> ConsultarDoca(int cdEmpresa, int cdFilial, string dsDoca);

        Task<Posicao> ObterPosicao(int cdEmpresa, int cdFilial, int cdPosicao);

        Task<Posicao> ObterPosicaoCB(int cdEmpresa, int cdFilial, string cdBarraPosicao);

        Task<Box> ObterBoxPorPosicao(int cdEmpresa, int cdFilial, int cdPosicao, bool idSomenteAtivos = false);

        /// <summary>
        /// Returns a position code as int. Most criteria are nullable, cdEstocagemPosicaoAtual is a
        /// string while cdEstocagemPosicao is an int?, and cdTipoPosicao defaults to null.
        /// </summary>
        Task<int> SugerirPosicao(int cdEmpresa, int cdFilial, int cdItem, string cdMercado, int? cdLocalEstocagem, int? cdEstocagemPosicao, int? cdTipoMovimentacao, decimal? qtPesoBruto, string cdEstocagemPosicaoAtual, int? nrSIF, int? cdTipoPosicao = null);

        /// <summary>
        /// Returns the restriction check as a bool, while ValidarRestricaoUsuarioArmazenagem takes
        /// the same argument and returns only a Task.
        /// </summary>
        Task<bool> RetornaRestricaoUsuarioArmazenagem(UsuarioRestricaoArmazenagem usuario);

        Task<Posicao> RetornaPosicaoPicking(int cdEmpresa, int cdFilial, int? cdLocalEstocagem = null);

        Task<Posicao> RetornarPosicaoPorTipo(int cdEmpresa, int cdFilial, int idTipo);

        /// <summary>
        /// This overload names the destination by barcode, and the next one names it by position
        /// code; both return the validated Posicao.
        /// </summary>
        Task<Posicao> ValidarEnderecamento(int cdEmpresa, int cdFilial, int cdItem, int cdLocalEstocagem, int cdPosicaoSugerida, string cdBarraPosicaoDestino, int? cdPosicaoOrigem);

        Task<Posicao> ValidarEnderecamento(int cdEmpresa, int cdFilial, int cdItem, int cdLocalEstocagem, int cdPosicaoSugerida, int cdPosicaoDestino, int? cdPosicaoOrigem);

        /// <summary>
        /// This overload takes loose values, and the next one takes a single Enderecamento object.
        /// </summary>
        Task EnderecarPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdItem, int cdPosicao, string cdPrograma, string cdUsuario);

        Task EnderecarPalete(Enderecamento enderecamento);

        Task ValidarRestricaoUsuarioArmazenagem(UsuarioRestricaoArmazenagem usuario);
    }
}
