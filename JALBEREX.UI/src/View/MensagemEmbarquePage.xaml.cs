/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MensagemEmbarquePage : BaseContentPage
    {
        /// <summary>
        /// Builds the controls declared in the XAML; they don't exist until this call runs.
        /// </summary>
        public MensagemEmbarquePage() => InitializeComponent();
    }
}
