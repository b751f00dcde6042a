/*
 * Holds a caption and a toggle state as bindable properties for the control's XAML part; no code
 * here reacts to either value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    /// <summary>
    /// Switch with a caption; the switch writes IsToggled back, so PropertyChanged tells of each toggle.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwitchControl : StackLayout
    {
        public static readonly BindableProperty CaptionProperty =
            BindableProperty.Create(nameof(Caption), typeof(string), typeof(SwitchControl), default(string));

        /// <summary>
        /// Binds two-way by default, so a binding to IsToggled also receives the user's toggles
        /// without stating the mode.
        /// </summary>
        public static readonly BindableProperty IsToggledProperty =
            BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(SwitchControl), false, BindingMode.TwoWay);

        public SwitchControl()
        {
            InitializeComponent();
        }

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        public bool IsToggled
        {
            get => (bool)GetValue(IsToggledProperty);
            set => SetValue(IsToggledProperty, value);
        }
    }
}
