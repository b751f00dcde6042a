using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7401 : BaseContentPage
    {
        public JALBEREX7401 ()
        {
            // Also creates the JALBEREX7401ViewModel that the XAML sets as BindingContext.
            InitializeComponent ();
        }
    }
}
