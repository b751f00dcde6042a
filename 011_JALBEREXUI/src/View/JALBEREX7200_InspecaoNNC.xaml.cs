using JALBEREX.Common;
using JALBEREX.Common.Constants;
using JALBEREX.Controls;
using JALBEREX.Controls.Extension;
using JALBEREX.Core.Auth;
using JALBEREX.Core.Singleton;
using JALBEREX.Core.UtilityHelper;
using JALBEREX.Services;
using JALBEREX.UI.ViewModel.Qualidade.InspecaoRecebimento.InspecaoNNC;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7233_InspecaoNNC : BaseContentPage
    {
    }
}
