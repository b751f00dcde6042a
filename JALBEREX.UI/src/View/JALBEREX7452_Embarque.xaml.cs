/*
 * Code-behind for a Xamarin.Forms page deriving from BaseContentPage, with its XAML compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JALBEREX.Controls;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7452_Embarque : BaseContentPage
    {
        public JALBEREX7452_Embarque()
        {
            // Builds the XAML-declared elements; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
