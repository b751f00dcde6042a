/*
 * Code-behind for a Xamarin.Forms view compiled from XAML at build time; its constructor only
 * loads the markup.
 */
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7233_InspecaoAntiga
    {
        /*---------------------------------------------------------------------------------------------------------*/
        public JALBEREX7233_InspecaoAntiga()
        {
            // Builds the controls declared in the XAML; without this call the view would show none
            // of them.
            InitializeComponent();
        }
    }
}
