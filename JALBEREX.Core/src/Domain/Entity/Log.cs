/*
 * Carries one log record: company, branch, program code, log text, five numbered document pairs,
 * an optional message code and the user. None of its properties has a Description name.
 */
namespace JALBEREX.Core.Domain.Entity
{
    public class Log
    {
        public int CdEmpresa { get; set; }

        public int CdFilial { get; set; }

        public string CdPrograma { get; set; }

        public string DsLog { get; set; }

        /// <summary>
        /// Each NrDocumento goes with the NmDocumento of the same number, and all ten are strings.
        /// </summary>
        public string NrDocumento01 { get; set; }

        public string NmDocumento01 { get; set; }
        public string NrDocumento02 { get; set; }

        public string NmDocumento02 { get; set; }
        public string NrDocumento03 { get; set; }

        public string NmDocumento03 { get; set; }
        public string NrDocumento04 { get; set; }

        public string NmDocumento04 { get; set; }
        public string NrDocumento05 { get; set; }

        public string NmDocumento05 { get; set; }

        public int? CdMensagem { get; set; }
        public string IdUsuario { get; set; }
    }
}
