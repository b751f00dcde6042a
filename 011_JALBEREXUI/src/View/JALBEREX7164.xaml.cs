using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7164 : BaseContentPage
    {
        public JALBEREX7164()
        {
            InitializeComponent();
        }

        public override void OnViewModelPropertyModified(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Other property names are ignored.
                case "ListaItem":
                    ShowHideButton();
                    break;
            }
        }

        private async void ShowHideButton()
        {
            var vm = this.ViewModel as JALBEREX7164ViewModel;
            // A null list is treated like an empty one, so the close-pallet button is hidden.
            if (vm.ListaItem != null && vm.ListaItem.Count > 0)
            {
                await base.ShowButton(IconMD.done, vm.FecharPaleteCommand);
                // Scrolls only after ShowButton completes, so the button is in place before it is
                // centred.
                await scroll.ScrollToAsync(StackFloatbutton, ScrollToPosition.Center, true);
            }
            else
            {
                await base.HideButton();
            }
        }
    }
}
