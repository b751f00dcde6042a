namespace JALBEREX.UI.View
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7443_GanhoPage : JALBEREX.Controls.BaseContentPage
    {
        public JALBEREX7443_GanhoPage()
        {
            // Builds the XAML layout; named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
