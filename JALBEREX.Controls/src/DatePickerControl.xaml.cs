using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    /// <summary>
    /// This Date Picker Control set binding property with Completed Command.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DatePickerControl : StackLayout
    {
        /// <summary>
        /// The caption property
        /// </summary>
        public static readonly BindableProperty CaptionProperty =
            BindableProperty.Create(nameof(Caption), typeof(string), typeof(DatePickerControl), default(string));

        /// <summary>
        /// The nullable date property
        /// </summary>
        public static readonly BindableProperty DateProperty =
            BindableProperty.Create(nameof(Date), typeof(DateTime?), typeof(DatePickerControl), default(DateTime?));

        /// <summary>
        /// The validation text property
        /// </summary>
        public static readonly BindableProperty ValidationTextProperty =
            BindableProperty.Create(nameof(ValidationText), typeof(string), typeof(DatePickerControl),
                default(string));

        /// <summary>
        /// The helper text property
        /// </summary>
        public static readonly BindableProperty HelperTextProperty =
            BindableProperty.Create(nameof(HelperText), typeof(string), typeof(DatePickerControl), default(string));

        /// <summary>
        /// The completed property
        /// </summary>
        public static readonly BindableProperty CompletedProperty =
            BindableProperty.Create(nameof(Completed), typeof(ICommand), typeof(EntryControl), default(ICommand));

        /// <summary>
        /// Gets or sets the caption.
        /// </summary>
        /// <value>
        /// The caption.
        /// </value>
        public string Caption
        {
            get => (string) GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>
        /// The date.
        /// </value>
        public DateTime? Date
        {
            get => (DateTime?) GetValue(DateProperty);
            set
            {
                SetValue(DateProperty, value);
                // The handler ignores both arguments, so passing nulls is fine. Completed runs on
                // every assignment from code, even when the value is unchanged. A binding writes
                // DateProperty directly and skips this call.
                entryText_DateSelected(null, null);
            }
        }

        /// <summary>
        /// Gets or sets the helper text.
        /// </summary>
        /// <value>
        /// The helper text.
        /// </value>
        public string HelperText
        {
            get => (string) GetValue(HelperTextProperty);
            set
            {
                SetValue(HelperTextProperty, value);
                // Bindings and XAML write HelperTextProperty directly and skip this call, so hint
                // visibility only refreshes on assignments through this property.
                SetHint();
            }
        }

        /// <summary>
        /// Gets or sets the completed.
        /// </summary>
        /// <value>
        /// The completed.
        /// </value>
        public ICommand Completed
        {
            get => (ICommand) GetValue(CompletedProperty);
            set => SetValue(CompletedProperty, value);
        }

        /// <summary>
        /// Gets or sets the validation text.
        /// </summary>
        /// <value>
        /// The validation text.
        /// </value>
        public string ValidationText
        {
            get => (string) GetValue(ValidationTextProperty);
            set
            {
                // The hint is only refreshed here when the value is set through this property, not
                // when it is bound.
                SetValue(ValidationTextProperty, value);
                SetHint();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatePickerControl" /> class.
        /// </summary>
        public DatePickerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the hint.
        /// </summary>
        private void SetHint()
        {

            // Null and empty both count as no error. The helper label starts hidden in the XAML,
            // so it stays hidden until HelperText or ValidationText is assigned through its
            // property.
            var hasError = !string.IsNullOrEmpty(ValidationText);
            lblHelperText.IsVisible = !hasError;
        }

        /// <summary>
        /// Sets the focus.
        /// </summary>
        public void SetFocus()
        {
            entryText.Focus();
        }

        /// <summary>
        /// Handles the DateSelected event of the date picker.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DateChangedEventArgs" /> instance containing the event data.</param>
        private void entryText_DateSelected(object sender, DateChangedEventArgs e)
        {
            // The command always receives null, not the picked date, so its handler must read Date
            // itself.
            if (Completed != null && Completed.CanExecute(null))
            {
                Completed.Execute(null);
            }
        }
    }
}
