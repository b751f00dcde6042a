/*
 * A Xamarin.Forms frame for barcode entry that exposes bindable prompt text, the read value, a
 * completion command and a flag for whether manual typing is allowed. Each time the binding
 * context changes, the typing flag is recomputed from an application-wide resource and the view
 * model's own setting.
 */
using JALBEREX.Common;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BarCodeFrame : FrameHeaderControl
    {
        #region BindableProperty

        /// <summary>
        /// Holds the prompt shown to the user, with a Portuguese instruction as its default.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(BarCodeFrame), "Efetue a leitura do código de barras", BindingMode.TwoWay);
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public static readonly BindableProperty PermiteDigitacaoProperty = BindableProperty.Create(nameof(PermiteDigitacao), typeof(bool), typeof(BarCodeFrame), false, BindingMode.TwoWay);
        public bool PermiteDigitacao
        {
            get => (bool)GetValue(PermiteDigitacaoProperty);
            set => SetValue(PermiteDigitacaoProperty, value);
        }

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(BarCodeFrame), null, BindingMode.TwoWay);
        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public static readonly BindableProperty CompletedProperty = BindableProperty.Create(nameof(Completed), typeof(ICommand), typeof(BarCodeFrame), null, BindingMode.TwoWay);
        public ICommand Completed
        {
            get => (ICommand)GetValue(CompletedProperty);
            set => SetValue(CompletedProperty, value);
        }


        #endregion

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A null resource value counts as false.
            bool PermiteDigitacaoApp = (bool?)Application.Current.Resources["PermiteDigitacao"] ?? false;
            // Either source can turn typing on: app false and view model true gives true. A
            // context that is not a BaseViewModel adds false. This overwrites any value set
            // earlier.
            PermiteDigitacao = PermiteDigitacaoApp || ((BindingContext as BaseViewModel)?.PermiteDigitacao ?? false);
        }

        public BarCodeFrame()
        {
            InitializeComponent();
        }
    }
}
