using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Serviço da composição de regra e painel de operação.
    /// </summary>
    public interface IPainelOperacaoService
    {
        /// <summary>
        /// Valida as caixas do palete com as do pedido de venda.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdBarraPalete">Código de barra do palete.</param>
        /// <param name="cdOrdemCgt"> Código da ordem de carregamento.</param>
        Task ValidarPosicaoEmbarque(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdOrdemCgt);
    }
}
