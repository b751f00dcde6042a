using Microsoft.Extensions.Caching.Memory;

namespace JALBEREX.Common
{
    /// <summary>
    /// In-memory data kept for the session, by key.
    /// </summary>
    public class CacheManager
    {
        private readonly IMemoryCache memoryCache;

        public CacheManager(IMemoryCache memoryCache)
        {
            this.memoryCache = memoryCache;
        }

        /// <summary>
        /// A missing key gives default(T).
        /// </summary>
        public T Get<T>(string key)
        {
            return memoryCache.Get<T>(key);
        }

        public void Set(string key, object value)
        {
            memoryCache.Set(key, value);
        }
    }
}
