/*
 * Code-behind for a Xamarin.Forms page derived from BaseContentPage, whose constructor only loads
 * its build-time compiled XAML markup.
 */
using JALBEREX.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7248_AlteraIndividual : BaseContentPage
    {
        #region Membros de Controle
        #endregion
        #region Construtores
        public JALBEREX7248_AlteraIndividual()
        {
            // Must run first in the constructor so the elements declared in the XAML exist before
            // any code uses them.
            InitializeComponent();
        }
        #endregion

    }
}
