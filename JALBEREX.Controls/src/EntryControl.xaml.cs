/*
 * Pairs an inner Entry (entryText) with a hint label (lblHelperText) and exposes the entry's
 * settings as bindable properties of the layout. HelperText and ValidationText both feed the one
 * hint label through OnHintChanged, and ClearError hands the line back to the helper text. The two
 * command properties run only after a CanExecute(null) check and get no parameter. Focus and
 * SetFocus forward to the inner entry, since the layout cannot take focus itself.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    /// <summary>
    /// Entry with a caption and a hint line. Completed runs when the user confirms the entry (Enter, or the read of
    /// a scanner), Validate when the entry loses the focus.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryControl : StackLayout
    {
        public static readonly BindableProperty CaptionProperty =
            BindableProperty.Create(nameof(Caption), typeof(string), typeof(EntryControl), default(string));

        /// <summary>
        /// Binds two-way by default, so typed text reaches the view model without Mode=TwoWay on
        /// the binding.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(EntryControl), default(string), BindingMode.TwoWay);

        /// <summary>
        /// Both hint properties share OnHintChanged, so setting either one recomputes the label
        /// from the current pair of values.
        /// </summary>
        public static readonly BindableProperty HelperTextProperty =
            BindableProperty.Create(nameof(HelperText), typeof(string), typeof(EntryControl), default(string), propertyChanged: OnHintChanged);

        public static readonly BindableProperty ValidationTextProperty =
            BindableProperty.Create(nameof(ValidationText), typeof(string), typeof(EntryControl), default(string), propertyChanged: OnHintChanged);

        public static readonly BindableProperty CompletedProperty =
            BindableProperty.Create(nameof(Completed), typeof(ICommand), typeof(EntryControl), default(ICommand));

        public static readonly BindableProperty ValidateProperty =
            BindableProperty.Create(nameof(Validate), typeof(ICommand), typeof(EntryControl), default(ICommand));

        public static readonly BindableProperty KeyboardProperty =
            BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(EntryControl), Keyboard.Default);

        public static readonly BindableProperty ReturnTypeProperty =
            BindableProperty.Create(nameof(ReturnType), typeof(ReturnType), typeof(EntryControl), ReturnType.Default);

        public static readonly BindableProperty IsPasswordProperty =
            BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(EntryControl), false);

        /// <summary>
        /// The default of int.MaxValue puts no practical limit on length.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(EntryControl), int.MaxValue);

        public static readonly BindableProperty TextTransformProperty =
            BindableProperty.Create(nameof(TextTransform), typeof(TextTransform), typeof(EntryControl), TextTransform.Default);

        public EntryControl()
        {
            InitializeComponent();
        }

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string HelperText
        {
            get => (string)GetValue(HelperTextProperty);
            set => SetValue(HelperTextProperty, value);
        }

        public string ValidationText
        {
            get => (string)GetValue(ValidationTextProperty);
            set => SetValue(ValidationTextProperty, value);
        }

        public ICommand Completed
        {
            get => (ICommand)GetValue(CompletedProperty);
            set => SetValue(CompletedProperty, value);
        }

        public ICommand Validate
        {
            get => (ICommand)GetValue(ValidateProperty);
            set => SetValue(ValidateProperty, value);
        }

        public Keyboard Keyboard
        {
            get => (Keyboard)GetValue(KeyboardProperty);
            set => SetValue(KeyboardProperty, value);
        }

        public ReturnType ReturnType
        {
            get => (ReturnType)GetValue(ReturnTypeProperty);
            set => SetValue(ReturnTypeProperty, value);
        }

        public bool IsPassword
        {
            get => (bool)GetValue(IsPasswordProperty);
            set => SetValue(IsPasswordProperty, value);
        }

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        public TextTransform TextTransform
        {
            get => (TextTransform)GetValue(TextTransformProperty);
            set => SetValue(TextTransformProperty, value);
        }

        /// <summary>
        /// The hint line shows the validation message when there is one, else the helper text.
        /// </summary>
        private static void OnHintChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (EntryControl)bindable;
            // Example: helper text A with validation text B shows B; setting the validation text
            // to null or empty brings back A.
            var hasError = !string.IsNullOrEmpty(control.ValidationText);
            control.lblHelperText.Text = hasError ? control.ValidationText : control.HelperText;
            // With both texts empty the label is hidden, so the hint line takes no space.
            control.lblHelperText.IsVisible = !string.IsNullOrEmpty(control.lblHelperText.Text);
        }

        public void ClearError()
        {
            // The null fires OnHintChanged, which puts the helper text back on the hint line.
            ValidationText = null;
        }

        public void SetFocus()
        {
            // Unlike Focus, this drops the result of the inner entry's Focus call.
            entryText.Focus();
        }

        /// <summary>
        /// The focus goes to the entry inside; a layout takes none.
        /// </summary>
        public new bool Focus()
        {
            // Declared with new, it only hides the base method: a call through a VisualElement or
            // View reference still reaches the layout's own Focus.
            return entryText.Focus();
        }

        /// <summary>
        /// A null command, or one whose CanExecute(null) is false, makes the confirmation a no-op;
        /// nothing is kept to run later.
        /// </summary>
        private void entryText_Completed(object sender, System.EventArgs e)
        {
            // Like DatePickerControl, the command gets no parameter: its handler reads the bound value.
            if (Completed != null && Completed.CanExecute(null))
            {
                Completed.Execute(null);
            }
        }

        /// <summary>
        /// Runs each time focus leaves, even when nothing was edited, so the validation command may
        /// see an unchanged Text.
        /// </summary>
        private void entryText_Unfocused(object sender, FocusEventArgs e)
        {
            if (Validate != null && Validate.CanExecute(null))
            {
                Validate.Execute(null);
            }
        }
    }
}
