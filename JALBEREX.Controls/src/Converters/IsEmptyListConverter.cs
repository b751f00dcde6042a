/*
 * Gives true for a bound value that is not an enumerable or yields no first item, and serves in
 * XAML as its own markup extension.
 */
using System;
using System.Globalization;
using System.Collections;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    /// <summary>
    /// True when the list has no items (or there is no list).
    /// </summary>
    public class IsEmptyListConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the first item is fetched, so a long list is not walked; a string is enumerable
            // too, so "" gives true.
            return !(value is IEnumerable list) || !list.GetEnumerator().MoveNext();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
