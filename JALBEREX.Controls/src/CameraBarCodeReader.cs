using System.Threading.Tasks;
using ZXing.Mobile;

namespace JALBEREX.Controls
{
    /// <summary>
    /// Reads a barcode through the device's camera.
    /// </summary>
    public class CameraBarCodeReader
    {
        /// <summary>
        /// The code read, or null when the user left the scanner without reading one.
        /// </summary>
        public async Task<string> ReadBarCode()
        {
            var scanner = new MobileBarcodeScanner();
            var result = await scanner.Scan();
            return result?.Text;
        }
    }
}
