using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    /// <summary>
    /// True when the enum value's name is the parameter (a radio button per member); checking the button sets that member.
    /// </summary>
    public class EnumToBooleanConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.ToString() == parameter as string;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool isChecked) || !isChecked)
                return Binding.DoNothing;
            return Enum.Parse(Nullable.GetUnderlyingType(targetType) ?? targetType, (string)parameter);
        }

        public object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
