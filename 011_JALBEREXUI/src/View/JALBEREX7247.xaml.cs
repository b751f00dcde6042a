using JALBEREX.Business;
using JALBEREX.Business.PremioDesossa;
using JALBEREX.Common;
using JALBEREX.Common.DTO;
using JALBEREX.Common.DTO.PremioDesossa;
using System;
using JALBEREX.DAO;
using JALBEREX.UI.View.Componentes;
using ZXing.Net.Mobile.Forms;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using JALBEREX.Controls;
using JALBEREX.Controls.Custom;
using JALBEREX.UI.View.Listas;

#pragma warning disable 1998

namespace JALBEREX.UI.View
{
    using JALBEREX.UI.Services;
    using static JALBEREX.Common.Enum;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7247 : BaseContentPage
    {
        public JALBEREX7247()
        {
            // Builds the page from its compiled XAML; named elements from the layout stay null
            // until this runs, so code that uses them must come after.
            InitializeComponent();
        }
    }
}
