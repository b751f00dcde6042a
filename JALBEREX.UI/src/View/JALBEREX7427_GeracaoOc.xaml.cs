/*
 * Shows or hides a floating confirm button whenever the view model's CriaOc flag changes. When the
 * flag is set, the inherited ShowButton binds the button to CriarOCCommand and the page then
 * scrolls it into view; when cleared, the button is hidden and the page scrolls back to the top.
 */
using System.ComponentModel;
using System;
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using JALBEREX.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7427_GeracaoOc : BaseContentPage
    {
        public JALBEREX7427_GeracaoOc()
        {
            InitializeComponent();
        }

        public override void OnViewModelPropertyModified(object sender, PropertyChangedEventArgs e)
        {
            // Only CriaOc changes update the button; other property notifications are ignored.
            if (e.PropertyName == nameof(JALBEREX7427_GeracaoOcViewModel.CriaOc))
                ShowHideButton();
        }

        /// <summary>
        /// Async void, so the property-change handler does not wait for the show/hide and scroll to
        /// finish.
        /// </summary>
        private async void ShowHideButton()
        {
            // The view model must be a JALBEREX7427_GeracaoOcViewModel, or vm is null and the
            // check below throws.
            JALBEREX7427_GeracaoOcViewModel vm = ViewModel as JALBEREX7427_GeracaoOcViewModel;

            if (vm.CriaOc)
            {
                await ShowButton(IconMD.done, vm.CriarOCCommand);
                // Runs only after ShowButton completes, so StackFloatbutton is scrolled into view
                // with the button in place.
                await scroll.ScrollToAsync(StackFloatbutton, ScrollToPosition.MakeVisible, true);
            }
            else
            {
                await HideButton();
                await scroll.ScrollToAsync(0, 0, true);
            }
        }
    }
}
