/*
 * Shows a floating done button on this page while the view model's CdBarraPaletesConferidos
 * collection has items, and hides it otherwise, scrolling to match each time that property
 * changes.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using System.ComponentModel;
using Xamarin.Forms;

namespace JALBEREX.UI.View
{
    public partial class JALBEREX7426_Receber : BaseContentPage
    {
        public JALBEREX7426_Receber()
        {
            InitializeComponent();
        }

        public override void OnViewModelPropertyModified(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes leave the button as it is.
            if (e.PropertyName == nameof(JALBEREX7426_ReceberViewModel.CdBarraPaletesConferidos))
            {
                ShowHideButton();
            }
        }

        private async void ShowHideButton()
        {
            var viewModel = (ViewModel as JALBEREX7426_ReceberViewModel);

            // A null collection makes this comparison false, so null and empty both hide the
            // button.
            if (viewModel.CdBarraPaletesConferidos?.Count > 0)
            {
                await ShowButton(IconMD.done, viewModel.EfetivarConferenciaFato);
                // Brings the newly shown button into view.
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
