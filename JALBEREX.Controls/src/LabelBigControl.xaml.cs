/*
 * A label control built from XAML markup compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelBigControl : BaseLabelControl
    {
        public LabelBigControl()
        {
            // Builds the elements declared in the XAML markup.
            InitializeComponent();
        }
    }
}
