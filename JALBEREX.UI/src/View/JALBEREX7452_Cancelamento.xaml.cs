/*
 * Code-behind for a XAML page derived from BaseContentPage, whose constructor only builds the
 * page's layout.
 */
using JALBEREX.UI.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class JALBEREX7452_Cancelamento : JALBEREX.Controls.BaseContentPage {

        public JALBEREX7452_Cancelamento () {
            // Creates the controls declared in the compiled XAML; without this call the page shows
            // none of them.
            InitializeComponent ();
        }

    }
}
