/*
 * Asynchronous Register contract, with an overload that takes a useWebService flag.
 */
using System.Threading.Tasks;

namespace JALBEREX.Common
{
    public interface ISwitchService
    {
        Task Register();
        Task Register(bool useWebService);
    }
}
