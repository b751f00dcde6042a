/*
 * Code-behind for a page whose controls are declared in compiled XAML; it only builds them.
 */
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DadosPaleteEmbarquePage : Controls.BaseContentPage
	{
		public DadosPaleteEmbarquePage ()
		{
			// Named XAML elements stay null until this call creates them.
			InitializeComponent ();
		}
	}
}
