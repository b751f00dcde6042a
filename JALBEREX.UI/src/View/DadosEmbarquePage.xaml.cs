/*
 * Code-behind for a XAML page, compiled at build time, that derives from Controls.BaseContentPage.
 */
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DadosEmbarquePage : Controls.BaseContentPage
    {
        public DadosEmbarquePage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
