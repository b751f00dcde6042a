/*
 * Code-behind for a XAML page derived from BaseContentPage; its only logic loads the compiled
 * layout.
 */
using JALBEREX.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidacaoItemEtiquetaPage : BaseContentPage
    {
        public ValidacaoItemEtiquetaPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
