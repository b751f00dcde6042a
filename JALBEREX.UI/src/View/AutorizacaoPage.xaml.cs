/*
 * Xamarin.Forms page whose XAML is compiled at build time; it derives from BaseContentPage and
 * adds no logic of its own.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutorizacaoPage : BaseContentPage
    {
        public AutorizacaoPage()
        {
            // Creates the controls declared in the XAML; without this call the page's content is
            // never built.
            InitializeComponent();
        }
    }
}
