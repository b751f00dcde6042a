/*
 * Supplies a date asynchronously through GetDate, the same shape as IServerDateRepository.
 */
using System.Threading.Tasks;

namespace JALBEREX.Common
{
    public interface ISystemService
    {
        Task<System.DateTime> GetDate();
    }


}
