/*
 * Code-behind for a compiled XAML page built on the shared base page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7443 : JALBEREX.Controls.BaseContentPage
    {
        public JALBEREX7443()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
