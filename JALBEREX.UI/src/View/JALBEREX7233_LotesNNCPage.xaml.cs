/*
 * Code-behind for a XAML page derived from BaseContentPage; its constructor only loads the
 * compiled markup.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7233_LotesNNCPage : BaseContentPage
    {
        public JALBEREX7233_LotesNNCPage()
        {
            // Named elements from the XAML stay null until this call builds them.
            InitializeComponent();
        }
    }
}
