/*
 * Code-behind for a BaseContentPage whose layout is declared in XAML and compiled at build time.
 */
using JALBEREX.Controls;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    /* Collect JALBEREX7123 = Produção Palete */
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7123 : BaseContentPage
    {
        public JALBEREX7123()
        {            
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
