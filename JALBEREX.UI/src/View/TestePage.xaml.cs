/*
 * Code-behind for a compiled XAML page derived from BaseContentPage that only loads its markup
 * when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JALBEREX.Core;
using JALBEREX.Services;
using JALBEREX.Controls;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestePage : BaseContentPage
    {
        public TestePage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
