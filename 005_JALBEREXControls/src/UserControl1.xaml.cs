using Xamarin.Forms;
using JALBEREX.Common;

namespace JALBEREX.Controls
{
    /// <summary>
    ///  TabPage atipico que implementa IMvvmView
    /// </summary>
    public class MvvMTabPage : TabbedPage, IMvvmView
    {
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
