// Stand-in for Xamarin.Essentials (device side): the app's cache folder, here under this machine's temp folder.
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string CacheDirectory
        {
            get
            {
                var path = Path.Combine(Path.GetTempPath(), "JALBEREX", "cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
