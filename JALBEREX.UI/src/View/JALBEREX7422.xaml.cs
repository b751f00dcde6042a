/*
 * Shows or hides a floating done button on this page, depending on whether the view model's Caixas
 * collection has items, and scrolls to match whenever that property changes.
 */
using JALBEREX.UI.ViewModel;
using JALBEREX.Controls;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7422 : BaseContentPage
    {
        public JALBEREX7422()
        {
            InitializeComponent();
        }

        public override void OnViewModelPropertyModified(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to Caixas re-runs the button logic; every other property change is
            // ignored.
            if (e.PropertyName == nameof(JALBEREX7422ViewModel.Caixas))
            {
                ShowHideButton();
            }
        }

        private async void ShowHideButton()
        {
            JALBEREX7422ViewModel viewModel = ViewModel as JALBEREX7422ViewModel;

            // A null collection and an empty one both take the hide path.
            if (viewModel.Caixas != null && viewModel.Caixas.Count > 0)
            {
                // The button runs the view model's transfer command.
                await ShowButton(IconMD.done, viewModel.ExecutarTransferenciaCommand);
                // Scrolls down so the newly shown button is in view.
                await scroll.ScrollToAsync(StackFloatbutton, ScrollToPosition.End, true);
            }
            else
            {
                await HideButton();
                await scroll.ScrollToAsync(0, 0, true);
            }
        }
    }
}
