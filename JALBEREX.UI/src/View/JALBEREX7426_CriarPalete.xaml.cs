/*
 * Shows or hides a floating button as the view model's BotaoFinalizarVisible flag changes, then
 * scrolls the page. Property-change notices reach OnViewModelPropertyModified, which hands this
 * one flag to ShowHideButton.
 */
using JALBEREX.Controls;
using System;
using System.ComponentModel;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7426_CriarPalete : BaseContentPage {
        public JALBEREX7426_CriarPalete() {
            InitializeComponent();
        }

        /// <summary>
        /// Property names other than BotaoFinalizarVisible are ignored.
        /// </summary>
        public override void OnViewModelPropertyModified(Object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "BotaoFinalizarVisible")
                ShowHideButton();
        }

        private async void ShowHideButton() {
            var viewModel = ViewModel as JALBEREX7426_CriarPaleteViewModel;
            if (viewModel.BotaoFinalizarVisible) {
                // The button is given the done icon and CriarPaleteCommand.
                await ShowButton(JALBEREX.Controls.IconMD.done, viewModel.CriarPaleteCommand);
                // Scrolling waits for ShowButton to finish, then brings StackFloatbutton into
                // view.
                await scroll.ScrollToAsync(StackFloatbutton, ScrollToPosition.End, true);
            }
            else {
                await HideButton();
                // Hiding returns the scroll to the top.
                await scroll.ScrollToAsync(0, 0, true);
            }
        }
    }
}
