/*
 * Holds one contact's name, e-mail, extension, and nullable type and sequence codes, each property
 * tagged with an upper-case Description name; ToString shows the contact by name alone.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class ContatoNNC
    {
        [Description("NM_CONTATO")]
        public string NmContato { get; set; }

        [Description("DS_EMAIL")]
        public string DsEmail { get; set; }

        [Description("DS_RAMAL")]
        public string DsRamal { get; set; }

        [Description("CD_TIPO_CONTATO")]
        public int? CdTipoContato { get; set; }

        [Description("NR_SEQ_CONTATO")]
        public int? NrSeq { get; set; }

        public override string ToString()
        {
            // NmContato must be set, because calling ToString on a null string throws
            // NullReferenceException.
            return NmContato.ToString();
        }
    }
}
