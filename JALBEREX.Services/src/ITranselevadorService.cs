using System.Threading;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service da integração com o transelevador.
    /// </summary>
    public interface ITranselevadorService
    {
        Task EnviarProdutos(CancellationToken stoppingToken, int cdEmpresa, int cdFilial);

        Task EnviarMovimentacoes(CancellationToken stoppingToken, int cdEmpresa, int cdFilial);

        Task ProcessarRetorno(int cdEmpresa, int cdFilial, string json);
    }
}
