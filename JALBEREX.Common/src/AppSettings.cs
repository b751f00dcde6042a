/*
 * Holds the settings tree for the machine integrations and spreads shared database settings onto
 * per-task settings. AppSettings exposes one static MachineSettings; its RH_Premio group holds a
 * base Configuration and four AppSettingsTask entries. SetConfiguration on MachineSettings or
 * RhSettings forces integrated security on the base configuration, then lets each task fill its
 * missing connection fields from it. RhSettings also copies the results into the static RhContext.
 */
using JALBEREX.Common.XML;
using System;
using System.Collections.Generic;

namespace JALBEREX.Common
{
    public class AppSettings
    {
        public AppSettings()
        {
            
        }


        /// <summary>
        /// Process-wide instance; replacing it does not update RhContext, which only
        /// RhSettings.SetConfiguration fills.
        /// </summary>
        public static MachineSettings Machine { get; set; } = new MachineSettings();

        /// <summary>
        /// Id of the root menu item; zero (or unset) when none.
        /// </summary>
        public static string IdMenuRaiz { get; set; }
       
    }

    public class MachineSettings
    {
        public RhSettings RH_Premio { get; set; }
        public TranselevadorSettings Transelevador { get; set; }
        public SickTdcSettings SickTdc { get; set; }

        /// <summary>
        /// RH_Premio, its Configuration with Dataconnection, and all four tasks must be non-null.
        /// IntegratedSecurity is set before the tasks are merged because each task copies that flag
        /// from the base. Unlike RhSettings.SetConfiguration, nothing is written to RhContext.
        /// </summary>
        public void SetConfiguration()
        {
            RH_Premio.Configuration.Dataconnection.IntegratedSecurity = true;
            this.RH_Premio.MarcacaoPonto.SetConfiguration(RH_Premio.Configuration);
            this.RH_Premio.FechamentoPonto.SetConfiguration(RH_Premio.Configuration);
            this.RH_Premio.MarcacaoOcorrencia.SetConfiguration(RH_Premio.Configuration);
            this.RH_Premio.EnvioRhInput.SetConfiguration(RH_Premio.Configuration);
        }

    }
    public class AppSettingsTask
    {
        private string _horario;
        public double Intervalo { get; set; }
        /// <summary>
        /// Setting the time also computes DataExecucao as today's date at that hour and minute,
        /// taken when the setter runs; "08:30" gives today at 08:30. DataExecucao is cleared first,
        /// so null or unparsable text leaves it null.
        /// </summary>
        public string Horario
        {
            get
            {
                return _horario;
            }
            set
            {
                this.DataExecucao = null;
                if (value != null)
                {
                    this.DataExecucao = GetDate(value);
                }
                _horario = value;
            }
        }
        public Configuration Configuration { get; set; }
        public string Url { get; set; }
        public bool ValidarCertificado { get; set; }
        public AppSettingsToken Token { get; set; }
        public List<AppSettingsParam> Params { get; set; } = new List<AppSettingsParam>();
        public DateTime? DataExecucao { get; set; }

        /// <summary>
        /// The first two ':' parts are hours and minutes; any failure, such as "8" with no minutes
        /// part, is caught and returns null. Larger values are added as offsets, so "25:00" gives
        /// tomorrow at 01:00.
        /// </summary>
        private DateTime? GetDate(string horario)
        {
            try
            {
                var p = horario.Split(':');
                var d = DateTime.Now;
                d = d.Date;
                d = d.AddHours(int.Parse(p[0]));
                return d.AddMinutes(int.Parse(p[1]));
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// With no own configuration or connection, the task takes the base object itself, so later
        /// changes to either show in both. Otherwise only null fields are filled from the base,
        /// while IntegratedSecurity is always overwritten. On that path baseConfig and its
        /// Dataconnection must be non-null.
        /// </summary>
        public void SetConfiguration(Configuration baseConfig)
        {
            if (Configuration == null || Configuration.Dataconnection == null)
            {
                Configuration = baseConfig;
                return;
            }
            if (Configuration.Dataconnection.Server == null)
            {
                Configuration.Dataconnection.Server = baseConfig.Dataconnection.Server;
            }
            if (Configuration.Dataconnection.Catalog == null)
            {
                Configuration.Dataconnection.Catalog = baseConfig.Dataconnection.Catalog;
            }
            if (Configuration.Dataconnection.Domain == null)
            {
                Configuration.Dataconnection.Domain = baseConfig.Dataconnection.Domain;
            }
            if (Configuration.Dataconnection.User == null)
            {
                Configuration.Dataconnection.User = baseConfig.Dataconnection.User;
            }
            if (Configuration.Dataconnection.Password == null)
            {
                Configuration.Dataconnection.Password = baseConfig.Dataconnection.Password;
            }
            Configuration.Dataconnection.IntegratedSecurity = baseConfig.Dataconnection.IntegratedSecurity;
        }

    }

    public class AppSettingsParam
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class AppSettingsToken
    {
        public string Url { get; set; }
        public string Login { get; set; }
        public string UserName { get; set; }
        public string TenantCode { get; set; }
        public string Password { get; set; }

        public string Authorization { get; set; }

        /// <summary>
        /// Decrypts the stored password through the ICrypto from DependencyContainer and returns an
        /// anonymous object with Login, UserName and the plain password. Login and UserName must be
        /// non-null.
        /// </summary>
        public object GetLogin()
        {
            string _password = DependencyContainer.Get<ICrypto>().Decrypt(Password);
            return new { Login = Login.ToString(), UserName = UserName.ToString(), Password = _password };
        }

    }

    public class SickTdcSettings
    {
        public string Url { get; set; }
        public AppSettingsTask Apontamentos { get; set; }
    }
    public class TranselevadorSettings
    {
        public string Url { get; set; }
        public bool ValidarCertificado { get; set; }
        public AppSettingsToken Token { get; set; }
        public AppSettingsTask Produtos { get; set; }
        public AppSettingsTask Movimentacoes { get; set; }

        public TranselevadorToken TokenResponse { get; set; }
    }

    public class TranselevadorToken
    {
        public string Access_Token { get; set; }
        public string Token_Type { get; set; }
        public string Refresh_Token { get; set; }

        public DateTime Expiration { get; set; }
        /// <summary>
        /// Write-only: a lifetime in seconds sets Expiration to the current UTC time plus that
        /// lifetime minus 60 seconds; 3600 gives 3540 seconds ahead.
        /// </summary>
        public double Expires_In { set { this.Expiration = DateTime.UtcNow.AddSeconds(value - 60); } }
    }
    public class RhSettings
    {
        public Configuration Configuration { get; set; }
        public AppSettingsTask MarcacaoPonto { get; set; }
        public AppSettingsTask FechamentoPonto { get; set; }
        public AppSettingsTask MarcacaoOcorrencia { get; set; }
        public AppSettingsTask EnvioRhInput { get; set; }


        /// <summary>
        /// After merging, RhContext holds references to these same objects, so later changes
        /// through either are visible in both.
        /// </summary>
        public void SetConfiguration()
        {
            Configuration.Dataconnection.IntegratedSecurity = true;
            this.MarcacaoPonto.SetConfiguration(Configuration);
            this.FechamentoPonto.SetConfiguration(Configuration);
            this.MarcacaoOcorrencia.SetConfiguration(Configuration);
            this.EnvioRhInput.SetConfiguration(Configuration);
            RhContext.Configuration = Configuration;
            RhContext.MarcacaoPonto = MarcacaoPonto;
            RhContext.FechamentoPonto = FechamentoPonto;
            RhContext.MarcacaoOcorrencia = MarcacaoOcorrencia;
            RhContext.EnvioRhInput = EnvioRhInput;
        }
    }

    /// <summary>
    /// Static holder filled by RhSettings.SetConfiguration; its properties stay null until that
    /// runs.
    /// </summary>
    public class RhContext
    {
        public static Configuration Configuration { get; set; }
        public static AppSettingsTask MarcacaoPonto { get; set; }
        public static AppSettingsTask FechamentoPonto { get; set; }
        public static AppSettingsTask MarcacaoOcorrencia { get; set; }
        public static AppSettingsTask EnvioRhInput { get; set; }
    }

}
