// Stand-in for ZXing.Net.Mobile (not served): the scanner reads the frames the camera sees and decodes them
// with ZXing.Net, as the package does with the preview frames.
using System.Threading.Tasks;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        /// <summary>
        /// Decodes the camera's frames in turn; the first one holding a code gives the result. Null when the camera
        /// runs out of frames without a code, as when the user leaves the scanner.
        /// </summary>
        public Task<Result> Scan()
        {
            return Task.Run(() =>
            {
                var reader = new BarcodeReaderGeneric { AutoRotate = true };
                reader.Options.TryHarder = true;
                while (Camera.NextFrame(out var frame))
                {
                    var result = reader.Decode(frame);
                    if (result != null)
                        return result;
                }
                return null;
            });
        }
    }
}
