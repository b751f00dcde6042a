/*
 * Builds a label view from its compiled XAML markup on top of BaseLabelControl.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace JALBEREX.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelControl : BaseLabelControl
    {
        public LabelControl()
        {
            // Loads the XAML-defined content; without this call the markup is never applied.
            InitializeComponent();

        }

    }
}
