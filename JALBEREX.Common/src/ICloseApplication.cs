/*
 * Contract for a platform hook that closes the running application, with no arguments or result.
 */
namespace JALBEREX.Common
{
    public interface ICloseApplication
    {
        void CloseApplication();
    }
}
