using System;
using System.Linq;
using Xamarin.Forms;

namespace JALBEREX.Controls
{
    /// <summary>
    /// What the app needs to know of the device: screen class, model, and whether the model has a barcode reader
    /// built in (whose reads arrive as broadcast intents) instead of reading through the camera.
    /// </summary>
    public static class DeviceExtensions
    {
        /// <summary>
        /// Model prefixes of the collectors with a built-in reader: Zebra (TC, MC, EC, CC, WT) and Sunmi (L2).
        /// </summary>
        private static readonly string[] ModelosComLeitor = { "TC", "MC", "EC", "CC", "WT", "L2" };

        /// <summary>
        /// Set at start from the device's model name.
        /// </summary>
        public static string ModelName { get; set; }

        public static bool HasIntegratedBarcodeReader =>
            !string.IsNullOrEmpty(ModelName) && ModelosComLeitor.Any(m => ModelName.StartsWith(m, StringComparison.OrdinalIgnoreCase));

        public static bool IsWideScreeenDevice()
        {
            return Device.Idiom == TargetIdiom.Tablet || Device.Idiom == TargetIdiom.Desktop;
        }
    }
}
