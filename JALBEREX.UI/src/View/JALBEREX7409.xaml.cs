using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7409 : BaseContentPage
    {
        public JALBEREX7409()
        {
            // Builds the XAML, including its own JALBEREX7409ViewModel binding context.
            InitializeComponent();
        }
    }
}
