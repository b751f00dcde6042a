using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace JALBEREX.Common.XML
{
    /// <summary>
    /// The device's settings file (CFG_FILE_NAME), read and written through XmlSerializer: the
    /// database connection, application paths and the list of branches. FilialXML is the branch
    /// chosen at sign-in and is not stored.
    /// </summary>
    [XmlRoot(ElementName = "configuration")]
    public class Configuration
    {
        /// <summary>
        /// Path of the settings file; the Android head sets /sdcard/sysd/settings.xml.
        /// </summary>
        public static string CFG_FILE_NAME = "settings.xml";

        [XmlElement(ElementName = "dataconnection")]
        public Dataconnection Dataconnection { get; set; }

        [XmlElement(ElementName = "application")]
        public Application Application { get; set; }

        [XmlElement(ElementName = "security")]
        public Security Security { get; set; }

        [XmlElement(ElementName = "system")]
        public System System { get; set; }

        [XmlElement(ElementName = "remoteaccess")]
        public Remoteaccess Remoteaccess { get; set; }

        [XmlArray(ElementName = "filiais")]
        [XmlArrayItem(ElementName = "Filial")]
        public List<FilialXML> FiliaisXML { get; set; } = new List<FilialXML>();

        [XmlIgnore]
        public FilialXML FilialXML { get; set; }

        /// <summary>
        /// Text encoding of the files and printer messages the app exchanges.
        /// </summary>
        [XmlIgnore]
        public Encoding EncodingDefault { get; set; } = Encoding.UTF8;

        /// <summary>
        /// Reads CFG_FILE_NAME; a missing or unreadable file throws.
        /// </summary>
        public static async Task<Configuration> Load()
        {
            return await Task.Run(() => Read(CFG_FILE_NAME));
        }

        /// <summary>
        /// The configuration for the plant whose three-letter code is given: the settings file when
        /// it can be read, else an empty configuration to fill in, with FilialXML set to the first
        /// branch whose application server starts with that code.
        /// </summary>
        public static async Task<Configuration> Load(string sigla)
        {
            return await Task.Run(() =>
            {
                Configuration configuration;
                try
                {
                    configuration = Read(CFG_FILE_NAME);
                }
                catch (global::System.Exception)
                {
                    configuration = new Configuration();
                }
                configuration.Dataconnection = configuration.Dataconnection ?? new Dataconnection();
                configuration.Dataconnection.Keyprovider = configuration.Dataconnection.Keyprovider ?? new Keyprovider();
                configuration.Application = configuration.Application ?? new Application();
                configuration.System = configuration.System ?? new System();
                configuration.FilialXML = configuration.FiliaisXML.FirstOrDefault(f => f.DsServerAplicacao != null
                    && f.DsServerAplicacao.StartsWith(sigla, global::System.StringComparison.OrdinalIgnoreCase));
                return configuration;
            });
        }

        /// <summary>
        /// Writes the configuration to CFG_FILE_NAME, replacing the file.
        /// </summary>
        public static async Task Save(Configuration configuration)
        {
            await Task.Run(() =>
            {
                CreateDirectory();
                using (var stream = new FileStream(CFG_FILE_NAME, FileMode.Create, FileAccess.Write))
                {
                    new XmlSerializer(typeof(Configuration)).Serialize(stream, configuration);
                }
            });
        }

        /// <summary>
        /// Replaces CFG_FILE_NAME with the downloaded file's bytes.
        /// </summary>
        public static async Task Update(byte[] arquivo)
        {
            CreateDirectory();
            await Task.Run(() => File.WriteAllBytes(CFG_FILE_NAME, arquivo));
        }

        private static Configuration Read(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                var configuration = (Configuration)new XmlSerializer(typeof(Configuration)).Deserialize(stream);
                configuration.FiliaisXML = configuration.FiliaisXML ?? new List<FilialXML>();
                return configuration;
            }
        }

        private static void CreateDirectory()
        {
            var directory = Path.GetDirectoryName(Path.GetFullPath(CFG_FILE_NAME));
            Directory.CreateDirectory(directory);
        }
    }
}
