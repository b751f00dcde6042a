using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de transporte.
    /// </summary>
    public interface ITransporteService
    {
        Task<Veiculo> ValidarBloqueioVeiculo(int cdEmpresa, int cdFilial, string cdPlaca);
    }
}
