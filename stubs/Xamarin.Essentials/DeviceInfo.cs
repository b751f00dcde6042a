// Stand-in for Xamarin.Essentials (device side): the device's maker and system version. This machine's by default;
// the host lays the device's.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        const string VendorFile = "/sys/class/dmi/id/sys_vendor";

        public static string Manufacturer { get; set; } = File.Exists(VendorFile) ? File.ReadAllText(VendorFile).Trim() : "unknown";

        public static Version Version { get; set; } = Environment.OSVersion.Version;
    }
}
