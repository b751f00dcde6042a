/*
 * Page code-behind whose constructor only loads its compiled XAML markup.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FecharPaletePage : BaseContentPage
    {
        public FecharPaletePage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
