using JALBEREX.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7112 : BaseContentPage
    {
        public JALBEREX7112()
        {
            // Loads the XAML, which also creates the JALBEREX7112ViewModel binding context.
            InitializeComponent();
        }
    }
}
