// Stand-in for Xamarin.Essentials (device side): the device's camera. The photo taken comes from the host or a test
// (Capture, a file path); with none, the device has no camera, so capture is not supported, as on such a device.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MediaPicker
    {
        public static Func<string> Capture { get; set; }

        public static bool IsCaptureSupported => Capture != null;

        public static Task<FileResult> CapturePhotoAsync()
        {
            if (Capture == null)
                throw new FeatureNotSupportedException();
            var path = Capture();
            return Task.FromResult(path == null ? null : new FileResult(path));
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }
}
