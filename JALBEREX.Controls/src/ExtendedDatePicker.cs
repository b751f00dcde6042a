using System;
using Xamarin.Forms;

namespace JALBEREX.Controls
{
    /// <summary>
    /// DatePicker with a nullable date: the date the user picks goes to NullableDate; no date leaves the picker
    /// showing the last one.
    /// </summary>
    public class ExtendedDatePicker : DatePicker
    {
        public static readonly BindableProperty NullableDateProperty =
            BindableProperty.Create(nameof(NullableDate), typeof(DateTime?), typeof(ExtendedDatePicker), default(DateTime?),
                BindingMode.TwoWay, propertyChanged: OnNullableDateChanged);

        public ExtendedDatePicker()
        {
            // Subscribed before any handler the XAML adds, so those handlers already see the new NullableDate.
            DateSelected += (s, e) => NullableDate = e.NewDate;
        }

        public DateTime? NullableDate
        {
            get => (DateTime?)GetValue(NullableDateProperty);
            set => SetValue(NullableDateProperty, value);
        }

        private static void OnNullableDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (ExtendedDatePicker)bindable;
            if (newValue is DateTime date)
                picker.Date = date;
        }
    }
}
