using JALBEREX.UI.ViewModel;
using Xamarin.Forms;

namespace JALBEREX.UI.View
{
    public partial class JALBEREX7247 : Controls.BaseContentPage
    {
    }
}
