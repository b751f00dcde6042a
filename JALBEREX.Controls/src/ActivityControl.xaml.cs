/*
 * An activity indicator control whose look comes from its XAML, compiled at build time and loaded
 * when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityControl : ActivityIndicator
    {
        public ActivityControl()
        {
            InitializeComponent();
        }
    }    
}
