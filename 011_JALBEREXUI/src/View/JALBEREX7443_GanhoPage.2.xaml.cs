using JALBEREX.Controls;
using JALBEREX.UI.ViewModel.Inventario;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7443_GanhoPage : BaseContentPage
    {
    }
}
