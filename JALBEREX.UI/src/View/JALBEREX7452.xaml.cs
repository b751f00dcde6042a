/*
 * Code-behind for a compiled-XAML page deriving from BaseContentPage; its constructor only loads
 * the markup.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{		
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class JALBEREX7452 : BaseContentPage
    {	
        public JALBEREX7452 ()
        {
            // Builds the controls declared in XAML; named elements are null until this runs.
            this.InitializeComponent ();
        }

	}
}
