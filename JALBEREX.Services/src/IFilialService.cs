using System.Threading.Tasks;
using JALBEREX.Common;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de filial.
    /// </summary>
    public interface IFilialService
    {
        Task<IFilial> Obter(int cdEmpresa, int cdFilial);
    }
}
