/*
 * Label control built from compiled XAML markup on top of BaseLabelControl.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelSmallWrapControl : BaseLabelControl
    {
        public LabelSmallWrapControl()
        {
            // Loads the compiled markup; without it no XAML-defined content appears.
            InitializeComponent();
        }
    }
}
