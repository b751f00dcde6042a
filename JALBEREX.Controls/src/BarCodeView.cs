/*
 * Sets the typing permission again each time the binding context changes, drawing on two
 * independent sources.
 */
using Xamarin.Forms;

namespace JALBEREX.Controls
{
    public partial class BarCodeView : BarCodeControl
    {
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            bool app = (bool?)Application.Current.Resources["PermiteDigitacao"] ?? false;
            bool bind = (BindingContext as Common.BaseViewModel)?.PermiteDigitacao ?? false;

            // Either source enables typing on its own, and a context that isn't a view model
            // counts as false.
            this.PermiteDigitacao = app || bind;
        }
    }
}
