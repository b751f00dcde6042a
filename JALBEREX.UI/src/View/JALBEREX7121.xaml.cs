/*
 * Code-behind for a compiled XAML page built on the shared base page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JALBEREX.UI.ViewModel;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7121 : Controls.BaseContentPage
	{
		public JALBEREX7121 ()
		{
			// Builds the controls declared in the paired XAML markup.
			InitializeComponent ();
		}
	}
}
