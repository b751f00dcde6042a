// Stand-in for Xamarin.Essentials (device side): the device's maker and system version, here this machine's.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        const string VendorFile = "/sys/class/dmi/id/sys_vendor";

        public static string Manufacturer { get; } = File.Exists(VendorFile) ? File.ReadAllText(VendorFile).Trim() : "unknown";

        public static Version Version { get; } = Environment.OSVersion.Version;
    }
}
