/*
 * Shows an integer flag as Portuguese yes or no text, for display only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    /// <summary>
    /// A 0/1 flag as "Sim" (1) or "Não" (anything else); no value shows nothing.
    /// </summary>
    public class YesOrNotIntConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            // Convert.ToInt32 also accepts numeric strings and bools, so "1" or true give "Sim"
            // and 2 gives "Não"; text that is not a number throws.
            return System.Convert.ToInt32(value) == 1 ? "Sim" : "Não";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
