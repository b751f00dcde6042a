/*
 * Implements IDialogService on Xamarin.Forms. The two DisplayAlert overloads go straight to
 * App.Current.MainPage, while the message and input dialogs first find a hosting BaseContentPage
 * through GetBaseContentPage and delegate to it. When no such page is found, messages are skipped
 * without error and input boxes return null. Every member is virtual, so a platform subclass can
 * replace single dialogs.
 */
using JALBEREX.Common;
using JALBEREX.Controls;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JALBEREX.Mobile
{
    public class DialogService : IDialogService
    {
        public virtual async Task DisplayAlert(string title, string message, string cancel)
        {
            await App.Current.MainPage.DisplayAlert(title, message, cancel);
        }

        public virtual async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            // Yields true when the accept button is pressed and false for cancel, as
            // Page.DisplayAlert does.
            return await App.Current.MainPage.DisplayAlert(title, message, accept, cancel);
        }

        public virtual async Task DisplayMessage(string message)
        {
            var page = GetBaseContentPage();
            if (page != null)
                await page.DisplayMessage(message);
        }

        public virtual async Task DisplayMessage(string message, DialogOptions options)
        {
            var page = GetBaseContentPage();
            if (page != null)
                await page.DisplayMessage(message, options);
        }

        /// <summary>
        /// A null result can come either from the page itself or from there being no
        /// BaseContentPage to ask, and callers cannot tell these apart.
        /// </summary>
        public virtual async Task<string> DisplayInputBox(string message, string initialMessage = "")
        {
            var page = GetBaseContentPage();
            if (page != null)
                return await page.DisplayInputBox(message, initialMessage);

            return null;
        }

        public virtual async Task<string> DisplayNumericInputBox(string message)
        {
            var page = GetBaseContentPage();
            if (page != null)
                return await page.DisplayNumericInputBox(message);

            return null;
        }

        /// <summary>
        /// Finds the page that hosts the dialog. Inside AppShell a TabbedPage resolves to its
        /// current tab; otherwise Shell's current page, or a NavigationPage's top page, is used. Any page that is not a
        /// BaseContentPage gives null.
        /// </summary>
        protected static BaseContentPage GetBaseContentPage()
        {
            BaseContentPage page = null;

            if (App.Current.MainPage is AppShell shell)
            {
                if (shell.CurrentPage is NavigationPage navigationPage)
                {
                    // Only one level is unwrapped here: a tab that is itself a NavigationPage is
                    // not a BaseContentPage, so the result is null.
                    if (navigationPage.CurrentPage is TabbedPage tabbedPage)
                        page = tabbedPage.CurrentPage as BaseContentPage;

                    else
                        page = navigationPage.CurrentPage as BaseContentPage;
                }
                else if (shell.CurrentPage is TabbedPage shellTabbedPage)
                {
                    page = shellTabbedPage.CurrentPage as BaseContentPage;
                }
                else
                {
                    page = shell.CurrentPage as BaseContentPage;
                }

                return page;
            }

            // Outside AppShell nothing is unwrapped: a NavigationPage or TabbedPage set as
            // MainPage gives null, even though the same page inside the shell would resolve.
            page = App.Current.MainPage as BaseContentPage;

            return page;
        }
    }
}
