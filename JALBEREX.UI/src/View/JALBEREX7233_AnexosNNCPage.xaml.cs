/*
 * Code-behind for a XAML page deriving from BaseContentPage; construction loads its compiled
 * markup.
 */
using JALBEREX.UI.ViewModel;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JALBEREX.Controls;
namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7233_AnexosNNCPage : BaseContentPage
    {
        public JALBEREX7233_AnexosNNCPage()
        {
            // Builds the XAML-defined controls, so fields for named elements stay null until this
            // call.
            InitializeComponent();
        }
    }
}
