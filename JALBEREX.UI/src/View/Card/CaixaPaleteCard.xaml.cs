/*
 * Xamarin.Forms view whose content is declared in its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View.Card
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CaixaPaleteCard : ContentView
    {
        public CaixaPaleteCard()
        {
            // Loads the XAML-defined children; skipping it leaves the view empty.
            InitializeComponent();
        }
    }
}
