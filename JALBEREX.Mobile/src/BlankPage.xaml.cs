/*
 * Xamarin.Forms page with no logic beyond loading its XAML-defined content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlankPage : ContentPage
    {
        public BlankPage()
        {
            // Builds the elements declared in the XAML.
            InitializeComponent();
        }
    }
}
