/*
 * Code-behind for a compiled-XAML page that inherits BaseContentPage and adds no logic.
 */
using JALBEREX.Controls;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TipoConferenciaEmbarquePage : BaseContentPage
    {
        public TipoConferenciaEmbarquePage()
        {
            // Builds the XAML-defined controls; they are unavailable before this call.
            InitializeComponent();
        }
    }
}
