/*
 * Page code-behind whose constructor only loads its XAML, which is compiled at build time.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModuloPage : BaseContentPage {
		public ModuloPage () {
			// Creates the controls declared in XAML; they are unavailable before this call.
			InitializeComponent ();
        }
	}
}
