/*
 * Code-behind for a compiled XAML view; its only logic loads the markup on construction.
 */
using JALBEREX.Common;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7247_AvaliacaoColetiva
    {
        public JALBEREX7247_AvaliacaoColetiva()
        {
            // Named XAML elements stay null until this generated call runs, so code using them
            // must follow it.
            InitializeComponent();
        }
    }
}
