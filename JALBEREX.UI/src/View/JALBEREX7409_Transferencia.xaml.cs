/*
 * Code-behind for a XAML-compiled page built on BaseContentPage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;

namespace JALBEREX.UI.View;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class JALBEREX7409_Transferencia : BaseContentPage
{
    public JALBEREX7409_Transferencia()
    {
        // Builds the XAML-defined controls; named elements stay null before this call.
        InitializeComponent();
    }
}
