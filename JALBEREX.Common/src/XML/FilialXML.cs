/*
 * XmlSerializer mappings for configuration XML. FilialXML is read from a Filial element; the
 * remaining types mirror keyprovider, dataconnection, application, security, trustkeeper, system
 * and remoteaccess elements, with Dataconnection nesting a Keyprovider and System nesting a
 * Trustkeeper. FilialXML also derives endpoint URLs from DsServerAplicacao: UrlApi falls back to
 * the Https form when unset, and Http gives a plain form on port 8075. IORM carries a FilialXML as
 * its remote connection information.
 */
using System.Xml;
using System.Xml.Serialization;

namespace JALBEREX.Common.XML
{
    [XmlRoot(ElementName = "Filial")]
    public class FilialXML
    {
        /// <summary>
        /// Backing field for UrlApi; a null or empty value means the derived Https address is used
        /// instead.
        /// </summary>
        private string _urlApi;

        /// <summary>
        /// C# and XML names differ throughout, so renaming a property keeps the file format, but
        /// editing an ElementName breaks reading existing files.
        /// </summary>
        [XmlElement(ElementName = "NomeFilial")]
        public string NmFilial { get; set; }

        [XmlElement(ElementName = "cd_empresa")]
        public int CdEmpresa { get; set; }

        [XmlElement(ElementName = "cd_filial")]
        public int CdFilial { get; set; }

        [XmlElement(ElementName = "ServerAplicacao")]
        public string DsServerAplicacao { get; set; }

        [XmlElement(ElementName = "ConexaoDB")]
        public string DsConexaoDB { get; set; }

        [XmlElement(ElementName = "LocalEstoqueEmbarque")]
        public int CdLocalEstoqueEmbarque { get; set; }

        [XmlElement(ElementName = "LocalEstoqueEstornoEmbarque")]
        public int CdLocalEstoqueEstornoEmbarque { get; set; }

        [XmlElement(ElementName = "packagepath")]
        public string PackagePath { get; set; }

        /// <summary>
        /// Reading this while it is unset stores the Https value, so a later change to
        /// DsServerAplicacao no longer affects it. Serialising calls this getter, which writes the
        /// derived URL into the output.
        /// </summary>
        [XmlElement(ElementName = "UrlApi")]
        public string UrlApi
        {
            get
            {
                // An empty string also counts as unset, so assigning one still yields the derived
                // address on the next read.
                if (string.IsNullOrEmpty(_urlApi)) 
                {
                    _urlApi = this.Https;
                }
                
                return _urlApi;
            }
            set
            {
                _urlApi = value;
            }
        }
        /// <summary>
        /// Get-only with no XmlElement, so XmlSerializer neither reads nor writes it.
        /// </summary>
        public string Https
        {
            get
            {
                // Uses only the first three characters of DsServerAplicacao in the host name, so a
                // name starting with abc gives the host jalberex-abc. A null value throws
                // NullReferenceException, and a value shorter than three characters throws
                // ArgumentOutOfRangeException.
                return $"https://jalberex-{this.DsServerAplicacao.Substring(0, 3)}.plant.example/api/";
            }
        }

        public string Http
        {
            get
            {
                // Uses the whole DsServerAplicacao as the host with port 8075; a null value
                // interpolates as empty rather than throwing.
                return $"http://{this.DsServerAplicacao}:8075/api/";
            }
        }

        /// <summary>
        /// True only for the exact pair CdEmpresa 30 and CdFilial 555; get-only, so it is not
        /// serialised.
        /// </summary>
        public bool Matriz{
            get{
                return this.CdEmpresa == 30 && this.CdFilial == 555;
            }
        }

        /// <summary>
        /// String conversion shows NmFilial, which is null when no NomeFilial element was read.
        /// </summary>
        public override string ToString()
        {
            return NmFilial;
        }
    }

    /// <summary>
    /// Port is an int, so a non-numeric port element makes deserialisation throw.
    /// </summary>
    [XmlRoot(ElementName = "keyprovider")]
    public class Keyprovider
    {

        [XmlElement(ElementName = "server")]
        public string Server { get; set; }

        [XmlElement(ElementName = "port")]
        public int Port { get; set; }
    }

    /// <summary>
    /// Only IntegratedSecurity and Keyprovider are typed; usepooling and mars stay raw strings that
    /// callers must parse.
    /// </summary>
    [XmlRoot(ElementName = "dataconnection")]
    public class Dataconnection
    {

        [XmlElement(ElementName = "server")]
        public string Server { get; set; }

        [XmlElement(ElementName = "catalog")]
        public string Catalog { get; set; }

        [XmlElement(ElementName = "domain")]
        public string Domain { get; set; }

        [XmlElement(ElementName = "user")]
        public string User { get; set; }

        [XmlElement(ElementName = "password")]
        public string Password { get; set; }

        [XmlElement(ElementName = "integratedsecurity")]
        public bool IntegratedSecurity { get; set; }

        [XmlElement(ElementName = "keyprovider")]
        public Keyprovider Keyprovider { get; set; }

        [XmlElement(ElementName = "usepooling")]
        public string Usepooling { get; set; }

        [XmlElement(ElementName = "mars")]
        public string Mars { get; set; }
    }

    [XmlRoot(ElementName = "application")]
    public class Application
    {

        [XmlElement(ElementName = "maxinstances")]
        public string Maxinstances { get; set; }

        [XmlElement(ElementName = "serviceaddress")]
        public string ServiceAddress { get; set; }

        [XmlElement(ElementName = "packagepath")]
        public string PackagePath { get; set; }
    }

    [XmlRoot(ElementName = "security")]
    public class Security
    {

        [XmlElement(ElementName = "authority")]
        public string Authority { get; set; }
    }

    /// <summary>
    /// Nested inside system; enable is kept as a string, not a bool.
    /// </summary>
    [XmlRoot(ElementName = "trustkeeper")]
    public class Trustkeeper
    {

        [XmlElement(ElementName = "enable")]
        public string Enable { get; set; }

        [XmlElement(ElementName = "address")]
        public string Address { get; set; }

        [XmlElement(ElementName = "system")]
        public string System { get; set; }
    }

    /// <summary>
    /// Inside JALBEREX.Common.XML this class shadows the framework's System namespace, so code here
    /// must write global::System to reach it.
    /// </summary>
    [XmlRoot(ElementName = "system")]
    public class System
    {

        [XmlElement(ElementName = "id")]
        public string Id { get; set; }

        [XmlElement(ElementName = "language")]
        public string Language { get; set; }

        [XmlElement(ElementName = "disabletaskbar")]
        public string Disabletaskbar { get; set; }

        [XmlElement(ElementName = "taskbarpassword")]
        public string Taskbarpassword { get; set; }

        [XmlElement(ElementName = "disabletimechange")]
        public string Disabletimechange { get; set; }

        [XmlElement(ElementName = "disablecleardatabase")]
        public string Disablecleardatabase { get; set; }

        [XmlElement(ElementName = "temporetencaolog")]
        public string Temporetencaolog { get; set; }

        [XmlElement(ElementName = "diretorioembarquedesembarque")]
        public string Diretorioembarquedesembarque { get; set; }

        [XmlElement(ElementName = "tempoparadasignificativa")]
        public string Tempoparadasignificativa { get; set; }

        [XmlElement(ElementName = "trustkeeper")]
        public Trustkeeper Trustkeeper { get; set; }
    }

    [XmlRoot(ElementName = "remoteaccess")]
    public class Remoteaccess
    {

        [XmlElement(ElementName = "application_ce")]
        public string Application_ce { get; set; }

        [XmlElement(ElementName = "application_wm")]
        public string Application_wm { get; set; }

        [XmlElement(ElementName = "password")]
        public string Password { get; set; }
    }
}
