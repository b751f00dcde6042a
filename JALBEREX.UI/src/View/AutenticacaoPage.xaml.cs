/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JALBEREX.Common;
using JALBEREX.UI.ViewModel;


namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutenticacaoPage : ContentPage
    {
        #region "Construtor"

        public AutenticacaoPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this call runs.
            InitializeComponent();
        }

        #endregion
    }
}
