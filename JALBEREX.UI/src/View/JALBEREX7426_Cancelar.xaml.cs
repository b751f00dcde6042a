/*
 * Code-behind for a compiled XAML page built on the shared base page; it only loads its markup.
 */
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7426_Cancelar: JALBEREX.Controls.BaseContentPage
    {
        public JALBEREX7426_Cancelar()
        {
            // Builds the controls declared in the paired XAML file.
            InitializeComponent();
        }        
    }
}
