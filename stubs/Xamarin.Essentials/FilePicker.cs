// Stand-in for Xamarin.Essentials (device side): the device's file picker. The person's choice comes from the host
// or a test (Choose); with none, the picker is left without a choice, which is null as on the device.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FilePicker
    {
        public static Func<PickOptions, string> Choose { get; set; }

        public static Task<FileResult> PickAsync(PickOptions options = null)
        {
            var path = Choose?.Invoke(options);
            return Task.FromResult(path == null ? null : new FileResult(path));
        }
    }

    public class PickOptions
    {
        public string PickerTitle { get; set; }

        public FilePickerFileType FileTypes { get; set; }
    }

    public class FilePickerFileType
    {
        /// <summary>
        /// The device's picker shows only these types; the choice here is the host's, so they are not kept.
        /// </summary>
        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes)
        {
        }
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string devicePlatform;

        DevicePlatform(string devicePlatform)
        {
            this.devicePlatform = devicePlatform;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => devicePlatform == other.devicePlatform;

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => devicePlatform?.GetHashCode() ?? 0;
    }
}
