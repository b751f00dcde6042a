/*
 * Declares one asynchronous lookup that returns the IFilial interface from JALBEREX.Common for a
 * cdEmpresa and cdFilial pair.
 */
using JALBEREX.Common;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IFilialRepository
    {
        Task<IFilial> Obter(int cdEmpresa, int cdFilial);
    }
}
