/*
 * Declares an asynchronous contract for storage places arranged as EstocagemFisica, Rua, Box and
 * Posicao, with each level listed by the codes of the levels above it. Positions can also be found
 * by sigla, id, barcode, item or type, and the contract includes docks. Other members suggest a
 * position for an item, validate addressing, address a pallet, and check user storage
 * restrictions.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Core.Domain.Business
{
    public interface IEnderecoBusiness
    {
        Task<List<EstocagemFisica>> ListarLocalEstocagem(int cdEmpresa, int cdFilial);
        Task<List<EstocagemFisica>> ListarLocalEstocagemPlataforma(int cdEmpresa, int cdFilial, int cdPlataforma);
        Task<List<Rua>> ListarRua(int cdEmpresa, int cdFilial, int cdLocalEstocagem);
        Task<List<Box>> ListarBox(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int cdRua);
        /// <summary>
        /// Rua, box and level are nullable, while the TipoPosicaoEnum and idSomenteDisponivel are
        /// required.
        /// </summary>
        Task<List<Posicao>> ListarPosicao(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int? cdRua, int? cdBox, int? nrNivel, TipoPosicaoEnum idTipo, bool idSomenteDisponivel);
        Task<List<Posicao>> ListarPosicaoPorItem(int cdEmpresa, int cdFilial, int cdItem);
        Task<List<Posicao>> ListarDocas(int cdEmpresa, int cdFilial);
        
        Task<Rua> ConsultarRuaSigla(int cdEmpresa, int cdFilial, int cdLocalEstocagem, string dsSigla);
        Task<Box> ConsultarBoxSigla(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int cdRua, string dsSigla);
        /// <summary>
        /// cdBox is nullable here, though ConsultarBoxSigla requires cdRua, so a position lookup by
        /// sigla can be made without a box.
        /// </summary>
        Task<Posicao> ConsultarPosicaoSigla(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int cdRua, int? cdBox, string dsSigla);
        Task<Posicao> ConsultarDoca(int cdEmpresa, int cdFilial, string dsDoca);
        Task<Posicao> ObterPosicao(int cdEmpresa, int cdFilial, int cdPosicao);
        Task<Posicao> ObterPosicaoCB(int cdEmpresa, int cdFilial, string cdBarraPosicao);
        /// <summary>
        /// idSomenteAtivos defaults to false, so omitting it passes false.
        /// </summary>
        Task<Box> ObterBoxPorPosicao(int cdEmpresa, int cdFilial, int cdPosicao, bool idSomenteAtivos = false);
        /// <summary>
        /// Returns an int. Every argument after cdMercado is nullable; cdEstocagemPosicaoAtual is a
        /// string while cdEstocagemPosicao is an int.
        /// </summary>
        Task<int> SugerirPosicao(int cdEmpresa, int cdFilial, int cdItem, string cdMercado, int? cdLocalEstocagem, int? cdEstocagemPosicao, int? cdTipoMovimentacao, decimal? qtPesoBruto, string cdEstocagemPosicaoAtual, int? nrSIF, int? cdTipoPosicao);
        Task<bool> RetornaRestricaoUsuarioArmazenagem(UsuarioRestricaoArmazenagem usuario);
        Task<Posicao> RetornaPosicaoPicking(int cdEmpresa, int cdFilial, int? cdLocalEstocagem);

        Task<Posicao> RetornarPosicaoPorTipo(int cdEmpresa, int cdFilial, int idTipo);
        Task<int> ObterPosicaoArmazItemTranselevador(int cdEmpresa, int cdFilial, int cdItem, bool idPosFinal);
        Task<int> ObterPosicaoDestinoTranselevador(int cdEmpresa, int cdFilial, int cdPosicaoOrigem);
        /// <summary>
        /// The two ValidarEnderecamento overloads differ only in the destination, given as a
        /// barcode string or an int position code. Both return a Posicao and take a nullable
        /// origin.
        /// </summary>
        Task<Posicao> ValidarEnderecamento(int cdEmpresa, int cdFilial, int cdItem, int cdLocalEstocagem, int cdPosicaoSugerida, string cdBarraPosicaoDestino, int? cdPosicaoOrigem);
        Task<Posicao> ValidarEnderecamento(int cdEmpresa, int cdFilial, int cdItem, int cdLocalEstocagem, int cdPosicaoSugerida, int cdPosicaoDestino, int? cdPosicaoOrigem);
        Task EnderecarPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdItem, int cdPosicao, string cdPrograma, string cdUsuario);
        /// <summary>
        /// This overload takes a single Enderecamento entity instead of the separate values of the
        /// one above.
        /// </summary>
        Task EnderecarPalete(Enderecamento enderecamento);
        /// <summary>
        /// Takes the same UsuarioRestricaoArmazenagem as RetornaRestricaoUsuarioArmazenagem, but
        /// returns a bare Task instead of a bool.
        /// </summary>
        Task ValidarRestricaoUsuarioArmazenagem(UsuarioRestricaoArmazenagem usuario);
    }
}
