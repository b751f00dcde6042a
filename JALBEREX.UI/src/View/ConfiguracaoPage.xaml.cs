/*
 * Code-behind for a XAML page compiled at build time, built on a shared base page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfiguracaoPage : JALBEREX.Controls.BaseContentPage
    {
        public ConfiguracaoPage()
        {
            // Creates the XAML-declared controls, which stay null until this call runs.
            InitializeComponent();
        }
    }
}
