/*
 * Declares a label control built on BaseLabelControl, with its XAML markup compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelCondensedControl : BaseLabelControl
    {
        public LabelCondensedControl()
        {
            // Loads the generated XAML layout, so markup-defined elements exist only after this
            // call.
            InitializeComponent();
        }
    }

}
