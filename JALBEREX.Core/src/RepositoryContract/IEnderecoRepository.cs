/*
 * Declares asynchronous lookups over EstocagemFisica, Rua, Box and Posicao entities.
 * SugerirPosicao and most members after it return int, while RetornaRestricaoUsuarioArmazenagem
 * returns bool. ListarPosicao takes a TipoPosicaoEnum from the Domain.Enum namespace.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IEnderecoRepository
    {
        Task<List<EstocagemFisica>> ListarLocalEstocagem(int cdEmpresa, int cdFilial);

        Task<List<EstocagemFisica>> ListarLocalEstocagemPlataforma(int cdEmpresa, int cdFilial, int cdPlataforma);

        Task<List<Rua>> ListarRua(int cdEmpresa, int cdFilial, int cdLocalEstocagem);

        Task<List<Box>> ListarBox(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int cdRua);

        /// <summary>
        /// cdRua, cdBox and nrNivel are nullable, while idTipo and idSomenteDisponivel must always
        /// be given.
        /// </summary>
        Task<List<Posicao>> ListarPosicao(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int? cdRua, int? cdBox, int? nrNivel, TipoPosicaoEnum idTipo, bool idSomenteDisponivel);

        Task<List<Posicao>> ListarPosicaoPorItem(int cdEmpresa, int cdFilial, int cdItem);

        Task<List<Posicao>> ListarDocas(int cdEmpresa, int cdFilial);

        Task<Posicao> ObterPosicao(int cdEmpresa, int cdFilial, int cdPosicao);

        Task<Posicao> ObterPosicaoCB(int cdEmpresa, int cdFilial, string cdBarraPosicao);

        /// <summary>
        /// idSomenteAtivos defaults to false, so callers that omit it pass false to the
        /// implementation.
        /// </summary>
        Task<Box> ObterBoxPorPosicao(int cdEmpresa, int cdFilial, int cdPosicao, bool idSomenteAtivos = false);

        /// <summary>
        /// Six of its eleven arguments are nullable value types, including qtPesoBruto as decimal?.
        /// cdEstocagemPosicaoAtual is a string, while cdEstocagemPosicao is int?.
        /// </summary>
        Task<int> SugerirPosicao(int cdEmpresa, int cdFilial, int cdItem, string cdMercado, int? cdLocalEstocagem, int? cdEstocagemPosicao,
                                                      int? cdTipoMovimentacao, decimal? qtPesoBruto, string cdEstocagemPosicaoAtual, int? nrSIF, int? cdTipoPosicao);

        Task<bool> RetornaRestricaoUsuarioArmazenagem(UsuarioRestricaoArmazenagem usuario);
        Task<int> RetornaPosicaoPicking(int cdEmpresa, int cdFilial, int? cdLocalEstocagem);
        Task<int> RetornarPosicaoPorTipo(int cdEmpresa, int cdFilial, int idTipo);
        /// <summary>
        /// idPosFinal is a required bool with no default, unlike idSomenteAtivos in
        /// ObterBoxPorPosicao.
        /// </summary>
        Task<int> ObterPosicaoArmazItemTranselevador(int cdEmpresa, int cdFilial, int cdItem, bool idPosFinal);
        Task<int> ObterPosicaoDestinoTranselevador(int cdEmpresa, int cdFilial, int cdPosicaoOrigem);
    }
}
