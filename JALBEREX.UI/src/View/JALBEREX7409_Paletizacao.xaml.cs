/*
 * Code-behind for a compiled XAML page built on BaseContentPage, with no added logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JALBEREX7409_Paletizacao : JALBEREX.Controls.BaseContentPage
	{
        public JALBEREX7409_Paletizacao()
		{
			// Builds the XAML-declared controls, which are unset until this runs.
			InitializeComponent ();
		}
	}
}
