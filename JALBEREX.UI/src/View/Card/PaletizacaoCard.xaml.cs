/*
 * Xamarin.Forms card view whose layout comes from its paired XAML, compiled at build time.
 */
using JALBEREX.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View.Card
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaletizacaoCard : ContentView
    {
        public PaletizacaoCard()
        {
            // Builds the XAML-declared children; named elements stay null until this runs.
            this.InitializeComponent();
        }
    }
}
