/*
 * Code-behind for a XAML page derived from BaseContentPage, with its markup compiled ahead of
 * time.
 */
using JALBEREX.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PendenciaEmbarquePage : BaseContentPage
    {
        public PendenciaEmbarquePage()
        {
            // Builds the page from its XAML; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
