/*
 * Maps any value to a bool, for showing a view only while a bound object exists; it converts one
 * way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    /// <summary>
    /// True when the value is there (not null).
    /// </summary>
    public class IsNotNullConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returning itself lets XAML use the converter inline as a markup extension, with no entry
        /// in the resources.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
