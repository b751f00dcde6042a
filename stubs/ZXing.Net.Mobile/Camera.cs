// Stand-in for the device's camera (not here): a test or the host shows it frames; the scanner takes them in order.
using System.Collections.Concurrent;

namespace ZXing.Mobile
{
    public static class Camera
    {
        static readonly ConcurrentQueue<LuminanceSource> frames = new ConcurrentQueue<LuminanceSource>();

        /// <summary>
        /// Puts a picture in front of the camera, as 8-bit grey pixels, one byte a pixel, row by row.
        /// </summary>
        public static void Show(byte[] luminances, int width, int height)
        {
            frames.Enqueue(new PlanarYUVLuminanceSource(luminances, width, height, 0, 0, width, height, false));
        }

        internal static bool NextFrame(out LuminanceSource frame) => frames.TryDequeue(out frame);
    }
}
