/*
 * XAML markup extension that turns Source, an embedded resource name, into an ImageSource read
 * from the assembly holding this class; a null Source yields null instead of an image.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Mobile
{
    [ContentProperty("Source")]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
            {
                return null;
            }
            return ImageSource.FromResource(Source, Assembly.GetExecutingAssembly());
        }
    }
}
