/*
 * Declares one asynchronous lookup that returns the IFilial for a cdEmpresa and cdFilial pair.
 */
using JALBEREX.Common;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IFilialBusiness
    {
        Task<IFilial> Obter(int cdEmpresa, int cdFilial);
    }
}
