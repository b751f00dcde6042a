/*
 * Code-behind for a compiled XAML page based on BaseContentPage; it only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JALBEREX.Controls;


namespace JALBEREX.UI.View {
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7151 : BaseContentPage {

		public JALBEREX7151() {
			// Builds the page's XAML-declared elements, which must exist before any code uses
			// them.
			InitializeComponent();
		}
	}
}
