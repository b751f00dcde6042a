using JALBEREX.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7203 : BaseContentPage
    {
        public JALBEREX7203()
        {
            // Builds the XAML, which also creates the JALBEREX7203ViewModel binding context.
            InitializeComponent();
        }
    }
}
