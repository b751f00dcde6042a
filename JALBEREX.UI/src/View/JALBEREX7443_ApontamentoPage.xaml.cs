/*
 * Keeps a button on this page in step with the view model: when IsFinalizarPaleteVisible changes,
 * the page shows a done-icon button wired to FinalizarPaleteCommand, or hides it.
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
    public partial class JALBEREX7443_ApontamentoPage : BaseContentPage
    {
        private JALBEREX7443_ApontamentoViewModel viewModel;
        public JALBEREX7443_ApontamentoPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The "as" cast yields null for any other binding-context type, so no subscription is
            // made then.
            viewModel = this.BindingContext as JALBEREX7443_ApontamentoViewModel;

            if (viewModel != null)
            {
                viewModel.PropertyChanged += ViewModel_PropertyChanged;
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any other property change is ignored.
            if (e.PropertyName == nameof(viewModel.IsFinalizarPaleteVisible))
            {
                ShowHideButton();
            }
        }

        /// <summary>
        /// It is async void so the synchronous event handler can start it without awaiting.
        /// </summary>
        private async void ShowHideButton()
        {
            if (viewModel.IsFinalizarPaleteVisible)
            {
                await ShowButton(IconMD.done, viewModel.FinalizarPaleteCommand);
            }
            else
            {
                await HideButton();
            }
        }
    }
}
