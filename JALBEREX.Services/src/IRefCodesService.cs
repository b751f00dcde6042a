using System.Collections.Generic;
using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de domínios (RefCodes).
    /// </summary>
    public interface IRefCodesService
    {
        Task<IEnumerable<RefCodes>> Listar(string rvDomain);
    }
}
