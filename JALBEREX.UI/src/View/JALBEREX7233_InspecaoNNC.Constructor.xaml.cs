/*
 * Creates the page from its XAML markup, compiled at build time.
 */
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JALBEREX7233_InspecaoNNC
	{
        public JALBEREX7233_InspecaoNNC ()
		{
			// Named XAML elements exist only after this call.
			InitializeComponent ();
		}
	}
}
