using JALBEREX.Common;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    #region JALBEREX.UI.View

    /// <summary>
    /// Define a view de impressão de etiquetas dos lotes recebidos
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7233_ImprimirEtiquetaPage : JALBEREX.Controls.BaseContentPage
    {
        #region + Constructors

        /// <summary>
        /// Construtor padrão de um JALBEREX7233_ImprimirEtiquetaPage.
        /// </summary>
        public JALBEREX7233_ImprimirEtiquetaPage()
        {
            // Builds the XAML tree and creates the view model set as BindingContext, so code using
            // lvLotes, lblImprimir or BindingContext must come after it.
            InitializeComponent();
        }

        #endregion
    }

    #endregion
}
