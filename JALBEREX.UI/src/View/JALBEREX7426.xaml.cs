/*
 * Code-behind for a compiled XAML page based on BaseContentPage; its constructor only builds the
 * page.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7426 : BaseContentPage
    {
        public JALBEREX7426()
        {
            // Creates the controls declared in the page's XAML, so run it before touching them.
            InitializeComponent();
        }
    }
}
