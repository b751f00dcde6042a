using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View 
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JALBEREX7160 : BaseContentPage 
	{
		public JALBEREX7160()
        {
            // Also creates the JALBEREX7160ViewModel declared as this page's BindingContext.
            InitializeComponent();
        }
	}
}
