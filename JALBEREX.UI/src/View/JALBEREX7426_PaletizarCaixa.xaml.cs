/*
 * Code-behind for a page that shows a floating button bound to CriarPaleteCommand once the view
 * model has a non-empty Caixas list and HabilitaBotaoFloat is true, then scrolls to that button.
 * Otherwise it hides the button and scrolls back to the top.
 */
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JALBEREX.Controls;
using System.ComponentModel;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7426_PaletizarCaixa : BaseContentPage
    {
        public JALBEREX7426_PaletizarCaixa()
        {
            InitializeComponent();
        }

        public override void OnViewModelPropertyModified(object sender, PropertyChangedEventArgs e)
        {
            // Only these two property changes re-evaluate the button.
            if (e.PropertyName == nameof(JALBEREX7426_PaletizarCaixaViewModel.Caixas) || e.PropertyName == nameof(JALBEREX7426_PaletizarCaixaViewModel.HabilitaBotaoFloat))
            {
                ShowHideButton();
            }
        }

        private async void ShowHideButton()
        {
            JALBEREX7426_PaletizarCaixaViewModel vm = this.ViewModel as JALBEREX7426_PaletizarCaixaViewModel;

            // A null or empty Caixas, or HabilitaBotaoFloat false, takes the hide branch.
            if (vm.Caixas != null
                && vm.Caixas.Count > 0
                && vm.HabilitaBotaoFloat == true)
            {
                await ShowButton(IconMD.done, vm.CriarPaleteCommand);

                // This scroll starts only after ShowButton has completed.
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
