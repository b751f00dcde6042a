/*
 * Shows a floating button bound to FinalizarTrocaCommand while the view model's ItemDestino is
 * set, and hides it when ItemDestino is null. Property changes reach it through
 * OnViewModelPropertyModified.
 */
using System.ComponentModel;
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7162 : BaseContentPage
    {
        public JALBEREX7162()
        {
            InitializeComponent();
        }

        public override void OnViewModelPropertyModified(object sender, PropertyChangedEventArgs e)
        {
            // Other view model properties are ignored, so the button only changes state when
            // ItemDestino changes.
            if (e.PropertyName == "ItemDestino")
            {
                ShowHideButton();
            }
        }

        private async void ShowHideButton()
        {
            var viewModel = ViewModel as JALBEREX7162ViewModel;

            if (viewModel.ItemDestino != null)
            {
                await ShowButton(IconMD.done, viewModel.FinalizarTrocaCommand);
                // Scrolling runs only after ShowButton finishes, so StackFloatbutton is scrolled
                // into view.
                await scroll.ScrollToAsync(StackFloatbutton, ScrollToPosition.End, true);
            }
            else
            {
                await HideButton();
                // With no destination selected, the page scrolls back to the top after the button
                // is hidden.
                await scroll.ScrollToAsync(0, 0, true);
            }
        }
    }
}
