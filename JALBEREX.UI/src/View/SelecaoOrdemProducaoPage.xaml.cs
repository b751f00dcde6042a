/*
 * Xamarin.Forms page code-behind deriving from BaseContentPage; its constructor only loads the
 * compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JALBEREX.Common;
using JALBEREX.Controls;
using JALBEREX.Controls.Behaviors;
using JALBEREX.UI.ViewModel;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelecaoOrdemProducaoPage : BaseContentPage
	{
		public SelecaoOrdemProducaoPage()
		{
			// Builds the XAML-declared controls; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
