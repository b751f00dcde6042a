using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7152 : BaseTabbedPage
    {
        JALBEREX7152ViewModel viewModel;
        public JALBEREX7152()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            viewModel = ViewModel as JALBEREX7152ViewModel;
            if (viewModel != null)
            {
                viewModel.PropertyChanged += ViewModel_PropertyChanged;
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two property names move the selection, to tabs 0 and 1. Other changes are
            // ignored, and the open pallet tab is never selected from here.
            if (e.PropertyName == "Palete")
            {
                CurrentPage = Children[0];
            }
            else if (e.PropertyName == "Caixa")
            {
                CurrentPage = Children[1];
            }
        }

        void TabbedPage_CurrentPageChanged(System.Object sender, System.EventArgs e)
        {
            if (ViewModel is JALBEREX7152ViewModel viewModel)
            {
                // At most one flag ends up true. If CurrentPage is not in Children, IndexOf gives
                // -1 and all three flags become false.
                var index = Children.IndexOf(CurrentPage);
                viewModel.TabPalete = index == 0;
                viewModel.TabCaixa = index == 1;
                viewModel.TabPaleteAberto = index == 2;
            }
        }
    }
}
