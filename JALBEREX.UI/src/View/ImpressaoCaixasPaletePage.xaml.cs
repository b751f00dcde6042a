/*
 * Code-behind for a XAML page derived from BaseContentPage, whose constructor only loads the
 * compiled markup.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImpressaoCaixasPaletePage : BaseContentPage
    {
        public ImpressaoCaixasPaletePage()
        {
            // Builds the controls declared in XAML, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
