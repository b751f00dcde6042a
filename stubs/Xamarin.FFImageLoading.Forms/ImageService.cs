// Stand-in for Xamarin.FFImageLoading (not served): the cache call the photo screen makes.
using System.Threading.Tasks;

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        Memory,
        Disk,
        All
    }
}

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        /// <summary>
        /// The pictures live in the CachedImages (Forms keeps no disk cache for files), so every image on screen reads
        /// its source again.
        /// </summary>
        public Task InvalidateCacheAsync(Cache.CacheType cacheType)
        {
            foreach (var image in Forms.CachedImage.Alive())
                image.Reload();
            return Task.CompletedTask;
        }
    }
}
