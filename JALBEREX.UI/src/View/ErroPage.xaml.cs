/*
 * Code-behind for a page whose only work is loading its compiled XAML layout.
 */
using Xamarin.Forms.Xaml;

using JALBEREX.Controls;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErroPage : BaseContentPage
    {
        public ErroPage()
        {
            // Builds the controls declared in the page's XAML markup.
            InitializeComponent();
        }
    }
}
