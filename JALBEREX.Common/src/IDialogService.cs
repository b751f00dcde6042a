/*
 * Asynchronous user-dialog contract whose calls all return Tasks; the two-button DisplayAlert
 * yields the chosen bool, and both input boxes yield the entered string.
 */
using System.Threading.Tasks;

namespace JALBEREX.Common
{
    public interface IDialogService
    {
        Task DisplayAlert(string title, string message, string cancel);

        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);

        Task DisplayMessage(string message);

        Task DisplayMessage(string message, DialogOptions options);

        Task<string> DisplayInputBox(string message, string initialMessage = "");

        Task<string> DisplayNumericInputBox(string message);
    }
}
