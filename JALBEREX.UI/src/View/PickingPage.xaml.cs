/*
 * Defines a page, derived from BaseContentPage, whose XAML layout is compiled at build time.
 */
using JALBEREX.Controls;
using JALBEREX.Services;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PickingPage : BaseContentPage {
        public PickingPage() {
            // Builds the controls declared in the page's XAML; without this call the page shows
            // nothing.
            InitializeComponent();
        }
    }
}
