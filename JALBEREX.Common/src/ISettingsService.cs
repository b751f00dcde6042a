/*
 * Key-value settings store with an object indexer, plus asynchronous save and typed load of
 * objects.
 */
using System.Threading.Tasks;

namespace JALBEREX.Common
{
    public interface ISettingsService
    {
        object this[string key] { get; set; }

        Task SaveObject(string key, object value);

        Task<T> LoadObject<T>(string key) where T : class;
    }
}
