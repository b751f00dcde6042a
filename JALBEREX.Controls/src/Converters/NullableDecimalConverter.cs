using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    /// <summary>
    /// A number (decimal? in the view models) to the entry's text and back: an empty text is no value; a text that is no number leaves the value as it was.
    /// </summary>
    public class NullableDecimalConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : System.Convert.ToString(value, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (string.IsNullOrWhiteSpace(text))
                return null;
            if (!decimal.TryParse(text, NumberStyles.Number, culture, out var number))
                return Binding.DoNothing;
            return System.Convert.ChangeType(number, Nullable.GetUnderlyingType(targetType) ?? targetType, culture);
        }

        public object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
