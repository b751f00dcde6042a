/*
 * Declares the bindable typing-permission flag, which defaults to false and is one-way. The
 * binding-context handler overwrites it on every context change. The constructor loads the
 * compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BarCodeView : BarCodeControl
    {
        public static readonly BindableProperty PermiteDigitacaoProperty = BindableProperty.Create(nameof(PermiteDigitacao), typeof(bool), typeof(BarCodeView), false, BindingMode.OneWay);

        public bool PermiteDigitacao
        {
            // Reads and writes go through the bindable property store, so bindings see each
            // change.
            get { return (bool)GetValue(PermiteDigitacaoProperty); }
            set { SetValue(PermiteDigitacaoProperty, value); }
        }

        public BarCodeView()
        {
            InitializeComponent();
        }
    }
}
