using System;
using System.ComponentModel;
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    /// <summary>
    /// Tela da consulta de posição
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("View\\Consulta\\JALBEREX7450.xaml")]
    public partial class JALBEREX7450 : BaseTabbedPage
    {
        /// <summary>
        /// ViewModel da consulta de posição
        /// </summary>
        private JALBEREX7450ViewModel viewModel;

        /// <summary>
        /// Inicia uma nova instância de <see cref="JALBEREX7450"/>
        /// </summary>
        public JALBEREX7450()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Evento executado quando o contexto de ligação é alterado
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Yields null when the binding context is not a JALBEREX7450ViewModel, and then no tab
            // switching is wired up.
            this.viewModel = this.ViewModel as JALBEREX7450ViewModel;
            if (this.viewModel != null)
            {
                this.viewModel.PropertyChanged += this.ViewModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Evento executado quando as propriedades da ViewModel mudam
        /// </summary>
        /// <param name="sender">Origem do evento</param>
        /// <param name="e">Outros dados do evento</param>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change to Posicao opens the location tab and a change to Item opens the item tab.
            // This relies on Children keeping the location tab at index 0 and the item tab at
            // index 1.
            if (e.PropertyName == nameof(JALBEREX7450ViewModel.Posicao))
            {
                this.CurrentPage = this.Children[0];
            }
            else if (e.PropertyName == nameof(JALBEREX7450ViewModel.Item))
            {
                this.CurrentPage = this.Children[1];
            }
        }

        /// <summary>
        /// Evento chamado ao mudar a aba
        /// </summary>
        /// <param name="sender">Origem do evento</param>
        /// <param name="e">Argumentos do evento</param>
        private void TabbedPage_CurrentPageChanged(object sender, EventArgs e)
        {
            var viewModel = this.ViewModel as JALBEREX7450ViewModel;
            if (viewModel != null)
            {
                // IndexOf gives -1 when CurrentPage is not one of Children.
                var index = this.Children.IndexOf(this.CurrentPage);
                viewModel.TabPosicao = index == 0;
                viewModel.TabPosicao = index == 1;
            }
        }
    }
}
