using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JALBEREX.Controls;
using JALBEREX.Common.Extension;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7450 : BaseTabbedPage
    {
        public JALBEREX7450()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            // Errors on every tab are cleared, not just the selected one, so returning to a tab
            // never shows a stale message.
            this.txtBox.ClearError();
            this.txtRua.ClearError();
            this.txtPosicao.ClearError();
            this.txtCdItem.ClearError();

            switch ((this.CurrentPage as ContentPage)?.Content)
            {
                // Matched by reference against the tab's root content, so the page's Content must
                // be the scrollPosicao instance itself; wrapping it in another layout sends focus
                // to the default case.
                case View view when view == scrollPosicao:
                    {
                        this.txtPosicao.Focus();
                        break;
                    }
                case View view when view == scrollItem:
                    {
                        this.txtCdItem.Focus();
                        break;
                    }
                // Any other tab, or no current page yet as during construction, focuses txtBox.
                default:
                    {
                        this.txtBox.Focus();
                        break;
                    }
            }
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            this.Init();
        }
    }
}
