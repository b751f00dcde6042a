/*
 * Code-behind for a XAML view whose markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7248_AlterarColetivo
    {
        public JALBEREX7248_AlterarColetivo()
        {
            // Builds the controls declared in the XAML markup.
            InitializeComponent();
        }
    }
}
