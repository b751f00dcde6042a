/*
 * Contract for hiding the on-screen keyboard; HideKeyboard takes and returns nothing.
 */
namespace JALBEREX.Common
{
    public interface IKeyboardInteractionsService
    {
        void HideKeyboard();
    }
}
