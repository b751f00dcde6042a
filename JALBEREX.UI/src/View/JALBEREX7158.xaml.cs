/*
 * Shows a confirm button tied to BaixarPaleteCommand while the view model's Palete is set, and
 * hides it when Palete is null. Each Palete change notification triggers ShowHideButton, which
 * also scrolls the page to match.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7158 : BaseContentPage
    {
        public JALBEREX7158()
        {
            InitializeComponent();
        }

        public override void OnViewModelPropertyModified(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property changes leave the button as it is.
            if (e.PropertyName == nameof(JALBEREX7158ViewModel.Palete))
            {
                ShowHideButton();
            }
        }

        private async void ShowHideButton()
        {
            // Relies on the XAML setting a JALBEREX7158ViewModel; any other view model leaves vm
            // null.
            JALBEREX7158ViewModel vm = this.ViewModel as JALBEREX7158ViewModel;

            if (vm.Palete != null)
            {
                await this.ShowButton(IconMD.done, vm.BaixarPaleteCommand);
                // Runs after ShowButton finishes, then scrolls to the end of StackFloatbutton.
                await scroll.ScrollToAsync(StackFloatbutton, ScrollToPosition.End, true);
            }
            else
            {
                await this.HideButton();
                // Returns the page to the top once the button is hidden.
                await scroll.ScrollToAsync(0, 0, true);
            }
        }
    }
}
