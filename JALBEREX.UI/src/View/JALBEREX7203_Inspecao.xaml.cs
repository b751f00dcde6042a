/*
 * Page that shows a done-icon button wired to the view model's default command while the view
 * model reports updated data, and hides it otherwise, re-evaluating whenever that flag's change
 * notification arrives.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7203_Inspecao : BaseContentPage
    {
        #region Construtor

        public JALBEREX7203_Inspecao()
        {
            InitializeComponent();
        }
        #endregion

        #region Eventos

        public override void OnViewModelPropertyModified(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property changes are ignored, so the button follows only this flag.
            if (e.PropertyName == "HasDataUpdated")
            {
                ShowHideButton();
            }
        }
        private async void ShowHideButton()
        {
            var vm = (ViewModel as JALBEREX7203_InspecaoViewModel);
            // The flag is read at call time.
            if (vm.HasDataUpdated)
                await ShowButton(IconMD.done, vm.DefaultCommand);
            else
                await HideButton();
        }
        
        #endregion
    }
}
