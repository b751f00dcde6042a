/*
 * Code-behind for a XAML page based on BaseContentPage, with its markup compiled at build time.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7203_InspecaoFoto : BaseContentPage
    {
        public JALBEREX7203_InspecaoFoto()
        {
            // Builds the XAML-declared elements; named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
