/*
 * Code-behind for a XAML-compiled page deriving from BaseContentPage; its constructor only loads
 * the markup.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7259 : BaseContentPage
    {
		public JALBEREX7259 ()
		{
			// Builds the controls declared in the XAML.
			InitializeComponent ();
		}
	}
}
