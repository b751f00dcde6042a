/*
 * Fetches a date asynchronously, returned as a Task of DateTime.
 */
using System.Threading.Tasks;

namespace JALBEREX.Common
{
    public interface IServerDateRepository
    {
        Task<System.DateTime> GetDate();
    }
}
