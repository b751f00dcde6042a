using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JALBEREX.Common;
using JALBEREX.UI.ViewModel;
using System.Resources;
using JALBEREX.UI.View;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7248
    {
        public JALBEREX7248()
        {
            // Loads the XAML, which also creates a new JALBEREX7248ViewModel as BindingContext.
            InitializeComponent();
        }
    }
}
