namespace JALBEREX.UI.View
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using JALBEREX.Controls;
    using JALBEREX.UI.ViewModel;

    /// <summary>
    /// Page de Producao7120.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7120 : BaseContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JALBEREX7120"/> class.
        /// </summary>
        public JALBEREX7120()
        {
            // Builds the XAML tree, which also creates the JALBEREX7120ViewModel used as
            // BindingContext by every binding.
            this.InitializeComponent();
        }
    }
}
