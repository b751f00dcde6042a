/*
 * A Xamarin.Forms card view with compiled XAML that exposes one bindable flag, IsButtonVisible,
 * which defaults to true.
 */
using JALBEREX.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View.Card
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaleteCard : ContentView
    {
        /// <summary>
        /// With TwoWay as the default mode, a binding that sets no mode also writes changes back to
        /// its source.
        /// </summary>
        public static readonly BindableProperty IsButtonVisibleProperty =
            BindableProperty.Create(nameof(IsButtonVisible),
                typeof(bool),
                typeof(PaleteCard),
                true,
                BindingMode.TwoWay);

        public bool IsButtonVisible
        {
            get { return (bool)GetValue(IsButtonVisibleProperty); }
            set
            {
                // Returning early on an unchanged value avoids a redundant SetValue and
                // notification.
                if (IsButtonVisible == value) return;
                SetValue(IsButtonVisibleProperty, value);
                // This runs only when the property is assigned in code; bindings call SetValue
                // directly and bypass this setter.
                OnPropertyChanged();
            }
        }

        public PaleteCard()
        {
            // This builds the XAML-declared children, so they exist only after this call.
            InitializeComponent();
        }
    }
}
