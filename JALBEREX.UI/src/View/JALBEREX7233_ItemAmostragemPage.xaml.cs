/*
 * Code-behind for a XAML page derived from BaseContentPage that only builds its declared layout.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7233_ItemAmostragemPage : BaseContentPage
    {
        #region Construtoras
        public JALBEREX7233_ItemAmostragemPage()
        {
            // Builds the controls declared in the compiled XAML, so named elements exist only
            // after this call.
            InitializeComponent();
        }
        #endregion
    }
}
