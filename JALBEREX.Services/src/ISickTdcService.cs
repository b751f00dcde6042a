using System.Threading;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service da integração SICK TDC.
    /// </summary>
    public interface ISickTdcService
    {
        Task<bool> IntegrarApontamentos(CancellationToken stoppingToken, int cdEmpresa, int cdFilial, bool sucesso);
    }
}
