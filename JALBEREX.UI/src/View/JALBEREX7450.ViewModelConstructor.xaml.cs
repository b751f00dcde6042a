/*
 * Loads the JALBEREX7450 tabbed page's XAML, then binds a new JALBEREX7450ViewModel as the page's
 * binding context.
 */
using JALBEREX.Controls.Extensions;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlFilePath("View\\Consulta\\JALBEREX7450.xaml")]
	public partial class JALBEREX7450 : Controls.BaseTabbedPage
	{
        public JALBEREX7450 ()
		{
			InitializeComponent ();

            BindingContext = new JALBEREX7450ViewModel();
        }

    }
}
