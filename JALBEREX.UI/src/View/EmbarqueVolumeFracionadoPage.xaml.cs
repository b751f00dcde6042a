/*
 * Code-behind for a Xamarin.Forms page compiled from XAML at build time; its constructor only
 * loads that markup.
 */
namespace JALBEREX.UI.View
{
using Xamarin.Forms.Xaml;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmbarqueVolumeFracionadoPage : JALBEREX.Controls.BaseContentPage
    {
        
        public EmbarqueVolumeFracionadoPage()
        {
            // Builds the controls declared in the XAML; without this call the page would be empty.
            this.InitializeComponent();
        }
    }
}
