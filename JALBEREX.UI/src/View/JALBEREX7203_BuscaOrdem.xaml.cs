/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms.Xaml;
using JALBEREX.Controls;

namespace JALBEREX.UI.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JALBEREX7203_BuscaOrdem : BaseContentPage
	{
		public JALBEREX7203_BuscaOrdem()
		{
			// Builds the controls declared in the XAML; they are unset until this runs.
			InitializeComponent();
		}
	}
}
