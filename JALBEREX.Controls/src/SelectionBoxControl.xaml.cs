/*
 * Colours a box according to whether its binding context is the currently selected item. Paint
 * runs whenever BindingContext or SelectedItem changes. It sets SelectionColor to the
 * application's action colour on a match and to its background colour otherwise.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionBoxControl : BoxView
    {
        /// <summary>
        /// The default colour is read from application resources when the type is first
        /// initialized, so Application.Current must already contain "APP_BackColor".
        /// </summary>
        public static readonly BindableProperty SelectionColorProperty = BindableProperty.Create(nameof(SelectionColor), typeof(Color), typeof(SelectionBoxControl),
            (Color)Xamarin.Forms.Application.Current.Resources["APP_BackColor"], BindingMode.OneWay);

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectionBoxControl),
            null, BindingMode.OneWay, propertyChanged: OnSelectionChanged);

        public SelectionBoxControl()
        {
            InitializeComponent();
        }

        public Color SelectionColor
        {
            get => (Color)GetValue(SelectionColorProperty);
            set => SetValue(SelectionColorProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            Paint();
        }

        private static void OnSelectionChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var box = bindable as SelectionBoxControl;
            // This compares references, so assigning the same object again does not repaint.
            if (oldvalue != newvalue)
                box.Paint();
        }

        private void Paint()
        {
            if (this.BindingContext != null && this.SelectedItem != null)
            {
                // Reference comparison, since both operands are typed as object. An equal but
                // distinct instance does not count as selected.
                if (this.BindingContext == this.SelectedItem)
                    this.SelectionColor = (Color)Xamarin.Forms.Application.Current.Resources["APP_ActionColor"];
                else
                    this.SelectionColor = (Color)Xamarin.Forms.Application.Current.Resources["APP_BackColor"];
            }
            else
            {
                this.SelectionColor = (Color)Xamarin.Forms.Application.Current.Resources["APP_BackColor"];
            }
        }
    }
}
