using System;
using JALBEREX.Common;
using JALBEREX.Common.Http;
using JALBEREX.Controls;
using JALBEREX.Core.Api.Console;
using JALBEREX.Core.TB_Dominio;
using JALBEREX.UI.Model.Qualidade._7259;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static JALBEREX.Common.Ucc128;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)] 
	public partial class JALBEREX7259_AssociacaoRFIDPage : BaseContentPage
	{
		public JALBEREX7259_AssociacaoRFIDPage()
		{
			InitializeComponent();
		}
        public Page FromXaml { get; set; }

        public JALBEREX7259_AssociacaoRFIDPage JALBEREX7259_AssociacaoRFID { get; set; }

        /// <summary>
        /// Stores the calling page; the parameterless constructor leaves FromXaml and
        /// JALBEREX7259_AssociacaoRFID null.
        /// </summary>
        public JALBEREX7259_AssociacaoRFIDPage(Page fromXaml)
        { 
            InitializeComponent();
           FromXaml = fromXaml;
           JALBEREX7259_AssociacaoRFID = this;
        }

        private void scroll_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Shows the back-to-top button only from 300 units down and while IdMenuRaiz is
            // positive; any other scroll position hides it again.
            if (e.ScrollY >= 300 && Convert.ToInt64(AppSettings.IdMenuRaiz) > 0)
            {
                BtnTopo.IsVisible = true;
            }
            else
            {
                BtnTopo.IsVisible = false;
            }

        }

    }
}
