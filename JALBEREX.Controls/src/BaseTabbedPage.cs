using Xamarin.Forms;
using JALBEREX.Common;

namespace JALBEREX.Controls
{
    /// <summary>
    ///  TabPage atipico que implementa IMvvmView
    /// </summary>
    public class BaseTabbedPage : TabbedPage, IMvvmView
    {
        /// <summary>
        /// Set on the child pages: the look of each page's tab, for the platform's tab renderer.
        /// </summary>
        public static readonly BindableProperty TabBackgroundColorProperty =
            BindableProperty.CreateAttached("TabBackgroundColor", typeof(Color), typeof(BaseTabbedPage), Color.Default);

        public static readonly BindableProperty TabBorderColorProperty =
            BindableProperty.CreateAttached("TabBorderColor", typeof(Color), typeof(BaseTabbedPage), Color.Default);

        public static readonly BindableProperty TabBorderWidthProperty =
            BindableProperty.CreateAttached("TabBorderWidth", typeof(int), typeof(BaseTabbedPage), 0);

        /// <summary>
        /// Obtiene o declara el objeto modelo correspondiente del View
        /// </summary>
        public IViewModel ViewModel
        {
            set { this.BindingContext = value; }
            // Returns null when BindingContext is null or any object not implementing IViewModel,
            // without throwing.
            get { return this.BindingContext as IViewModel; }
        }

    }
}
