/*
 * Page code-behind that listens to its view model and, whenever ConfirmarVisible changes, shows a
 * button with the done icon wired to ConfirmarCommand, or hides it.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidacaoCaixaPaletePage : BaseContentPage
    {
        ValidacaoCaixaPaleteViewModel viewModel;
        public ValidacaoCaixaPaletePage()
        {
            InitializeComponent();
            // Set after InitializeComponent, because TxtQtVolume exists only once the XAML has
            // been loaded.
            FirstControl = TxtQtVolume;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The cast yields null for any other binding context type, so no handler is attached
            // and the button never reacts.
            viewModel = BindingContext as ValidacaoCaixaPaleteViewModel;
            if (viewModel != null)
            {
                viewModel.PropertyChanged += ViewModel_PropertyChanged;
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // All other property changes are ignored.
            if(e.PropertyName == nameof(viewModel.ConfirmarVisible))
            {
                ShowHideButton();
            }
        }

        private async void ShowHideButton()
        {
            // Reads the flag's current value when the event fires.
            if (viewModel.ConfirmarVisible)
            {
                await ShowButton(IconMD.done, viewModel.ConfirmarCommand);
            }
            else
            {
                await HideButton();
            }
        }
    }
}
