/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time; the constructor only
 * loads that markup.
 */
using JALBEREX.UI.View.Card;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaletizarCancelEmbarquePage
    {
        public PaletizarCancelEmbarquePage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
