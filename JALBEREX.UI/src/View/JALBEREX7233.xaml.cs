/*
 * Code-behind for a compiled-XAML page based on BaseContentPage; it only loads its markup.
 */
using JALBEREX.Controls;
using JALBEREX.Core.Domain;
using JALBEREX.UI.ViewModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7233 : BaseContentPage
    {
        public JALBEREX7233()
        {
            // Builds the XAML-defined controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
