/*
 * A XAML-compiled page built on the shared base content page, with no logic of its own.
 */
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7233_EspecTecnicaPage : Controls.BaseContentPage
    {
        public JALBEREX7233_EspecTecnicaPage()
        {
            // Builds the controls declared in this page's XAML markup.
            InitializeComponent();
        }
    }
}
