// Stand-in for Xamarin.FFImageLoading.Forms (not served): CachedImage is a Forms Image whose picture the
// ImageService cache keeps; only the members the screens use.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        static readonly List<WeakReference<CachedImage>> images = new List<WeakReference<CachedImage>>();

        /// <summary>
        /// Asks the image to be decoded at the size of the view; Forms scales it on drawing either way.
        /// </summary>
        public static readonly BindableProperty DownsampleToViewSizeProperty =
            BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public CachedImage()
        {
            lock (images)
            {
                images.RemoveAll(w => !w.TryGetTarget(out _));
                images.Add(new WeakReference<CachedImage>(this));
            }
        }

        public bool DownsampleToViewSize
        {
            get => (bool)GetValue(DownsampleToViewSizeProperty);
            set => SetValue(DownsampleToViewSizeProperty, value);
        }

        /// <summary>
        /// Drops what was loaded for the current source, so the picture is read again from it.
        /// </summary>
        internal void Reload()
        {
            var source = Source;
            if (source == null)
                return;
            Device.BeginInvokeOnMainThread(() =>
            {
                Source = null;
                Source = source;
            });
        }

        internal static IList<CachedImage> Alive()
        {
            var alive = new List<CachedImage>();
            lock (images)
            {
                foreach (var w in images)
                    if (w.TryGetTarget(out var image))
                        alive.Add(image);
            }
            return alive;
        }
    }
}
