/*
 * Xamarin.Forms page built from compiled XAML, adding no behavior beyond its BaseContentPage base.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7259_ViagensPage : BaseContentPage
    {
        public JALBEREX7259_ViagensPage()
        {
            // Creates the XAML-declared controls; named elements stay null before this call.
            InitializeComponent();
        }
    }
}
