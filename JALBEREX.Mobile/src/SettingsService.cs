/*
 * Stores app settings in Xamarin.Forms Application.Current.Properties and writes each value into
 * Application.Current.Resources as well. The indexer reads and writes raw values without
 * persisting them. SaveObject stores a value as JSON and saves the properties to storage, and
 * LoadObject reads that JSON back into a typed object.
 */
using Newtonsoft.Json;
using JALBEREX.Common;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JALBEREX.Mobile
{
    public class SettingsService : ISettingsService
    {
        /// <summary>
        /// Retorna a chave do objeto
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public object this[string key]
        {
            get
            {
                try
                {
                    // A missing key, no current Application, or any failure while reading all
                    // yield null.
                    if (Application.Current != null && Application.Current.Properties.ContainsKey(key))
                        return Application.Current.Properties[key];
                    else
                        return null;
                }
                catch
                {
                    return null;
                }
            }

            set
            {
                if (Application.Current != null)
                {
                    Application.Current.Properties[key] = value;
                    Application.Current.Resources[key] = value;
                }
            }
        }

        /// <summary>
        /// Salva o objeto.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public async Task SaveObject(string key, object value)
        {
            string json = JsonConvert.SerializeObject(value);

            Application.Current.Properties[key] = json;
            Application.Current.Resources[key] = json;

            // Only this path persists anything; values set through the indexer stay in memory
            // until the properties are saved.
            await Application.Current.SavePropertiesAsync();
        }

        /// <summary>
        /// Retona o objeto
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public async Task<T> LoadObject<T>(string key) where T : class
        {
            T item = await Task.Run(() =>
            {
                if (Application.Current != null && Application.Current.Properties.ContainsKey(key))
                {
                    // Expects the stored value to be the JSON string written by SaveObject; a raw
                    // value set through the indexer is read through its ToString text.
                    string json = Application.Current.Properties[key].ToString();

                    T value = JsonConvert.DeserializeObject<T>(json);

                    return value;
                }
                else
                    return null;
            });
            return item;
        }
    }
}
