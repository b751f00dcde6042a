/*
 * Page code-behind with no logic of its own; compiled XAML supplies the layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExigenciaEmbarquePage : JALBEREX.Controls.BaseContentPage
    {
        public ExigenciaEmbarquePage()
        {
            // Loads the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
