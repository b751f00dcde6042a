/*
 * Code-behind for a XAML page, compiled at build time, that adds no logic to BaseContentPage.
 */
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JALBEREX.Controls;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7426_ConferirPaleteRcb : BaseContentPage
    {
        public JALBEREX7426_ConferirPaleteRcb()
        {
            // Builds the controls declared in the XAML, so they exist only after this call.
            InitializeComponent();
        }
    }
}
