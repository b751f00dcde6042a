/*
 * Turns a byte array bound from the view model into an ImageSource for an Image, and can be
 * written straight into XAML as a markup extension.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    /// <summary>
    /// The bytes of a picture as an ImageSource; no bytes, no image.
    /// </summary>
    public class ByteArrayToImageSourceConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is byte[] bytes) || bytes.Length == 0)
                return null;
            // Each load calls the factory again for a fresh MemoryStream over the same array, so
            // the image can be reloaded after an earlier stream has been read to the end.
            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
