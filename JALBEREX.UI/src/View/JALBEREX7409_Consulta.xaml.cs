/*
 * Code-behind for a compiled XAML page that only loads its markup.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JALBEREX7409_Consulta : BaseContentPage
	{
		public JALBEREX7409_Consulta()
		{
			// Creates the elements declared in the page's XAML.
			this.InitializeComponent();
		}
	}
}
