/*
 * Hides the soft keyboard by asking the InputMethodManager of BaseActivity.Instance to close input
 * for the focused view's window.
 */
using JALBEREX.Common;
using JALBEREX.Mobile.Droid.Library;

namespace JALBEREX.Mobile.Droid
{
    public class KeyboardInteractionsService : IKeyboardInteractionsService
    {
        public void HideKeyboard()
        {
            var context = BaseActivity.Instance;

            var inputMethodManager = context.GetSystemService(Android.Content.Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager;
            if (inputMethodManager != null)
            {
                var activity = BaseActivity.Instance;
                // When no view has focus the token is null.
                var token = activity.CurrentFocus?.WindowToken;
                inputMethodManager.HideSoftInputFromWindow(token, Android.Views.InputMethods.HideSoftInputFlags.None);
            }
        }
    }
}
