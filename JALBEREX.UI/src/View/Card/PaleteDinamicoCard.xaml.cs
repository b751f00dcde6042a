/*
 * Code-behind for a reusable view whose whole layout is defined in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View.Card
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaleteDinamicoCard : ContentView
    {
        public PaleteDinamicoCard()
        {
            // Builds the XAML-defined children; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
