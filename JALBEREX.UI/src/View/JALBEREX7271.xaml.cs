using JALBEREX.Controls;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7271 : BaseContentPage
    {
        public JALBEREX7271()
        {
            // Also creates the JALBEREX7271ViewModel that the XAML sets as BindingContext.
            InitializeComponent();
        }
    }
}
