/*
 * Bridges a nullable Time property to a TimePicker that cannot hold null. A value set on the
 * property is copied to the picker while the showingTime flag is raised, which lets
 * entryText_PropertyChanged tell that write apart from a user's pick. Only a user's pick writes
 * Time back and runs Completed.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    /// <summary>
    /// Time picker with a caption and a nullable Time (DatePickerControl's sibling); Completed runs when the user
    /// picks a time.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimePickerControl : StackLayout
    {
        public static readonly BindableProperty CaptionProperty =
            BindableProperty.Create(nameof(Caption), typeof(string), typeof(TimePickerControl), default(string));

        public static readonly BindableProperty TimeProperty =
            BindableProperty.Create(nameof(Time), typeof(TimeSpan?), typeof(TimePickerControl), default(TimeSpan?), BindingMode.TwoWay, propertyChanged: OnTimeChanged);

        public static readonly BindableProperty CompletedProperty =
            BindableProperty.Create(nameof(Completed), typeof(ICommand), typeof(TimePickerControl), default(ICommand));

        /// <summary>
        /// True only while OnTimeChanged writes to the picker; the picker raises its change during
        /// that write, so the handler sees the flag set and ignores it.
        /// </summary>
        private bool showingTime;

        public TimePickerControl()
        {
            InitializeComponent();
        }

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        public TimeSpan? Time
        {
            get => (TimeSpan?)GetValue(TimeProperty);
            set => SetValue(TimeProperty, value);
        }

        public ICommand Completed
        {
            get => (ICommand)GetValue(CompletedProperty);
            set => SetValue(CompletedProperty, value);
        }

        /// <summary>
        /// A value from the view model is only shown (no time shows as 00:00); it runs no command.
        /// </summary>
        private static void OnTimeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (TimePickerControl)bindable;
            control.showingTime = true;
            // Example: setting Time to null shows 00:00 on the picker while Time itself stays
            // null.
            control.entryText.Time = (newValue as TimeSpan?) ?? TimeSpan.Zero;
            control.showingTime = false;
        }

        private void entryText_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (showingTime || e.PropertyName != TimePicker.TimeProperty.PropertyName)
                return;

            // Writing Time fires OnTimeChanged, which puts the same value back on the picker;
            // because the value is unchanged no second notification comes back here. Picking the
            // time already shown raises no change at all, so it neither sets Time nor runs
            // Completed.
            Time = entryText.Time;
            if (Completed != null && Completed.CanExecute(null))
            {
                Completed.Execute(null);
            }
        }
    }
}
