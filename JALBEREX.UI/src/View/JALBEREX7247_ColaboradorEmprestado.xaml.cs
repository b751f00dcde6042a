/*
 * Code-behind for a Xamarin.Forms page built on BaseContentPage, whose layout comes from compiled
 * XAML.
 */
using JALBEREX.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7247_ColaboradorEmprestado : BaseContentPage
    {
        public JALBEREX7247_ColaboradorEmprestado()
        {
            // Builds the controls declared in the XAML markup; without this call the page shows
            // nothing.
            InitializeComponent();
        }
    }
}
