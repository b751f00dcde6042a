/*
 * Holds one disposition type's nullable code and description, and shows them as "code -
 * description".
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class DisposicaoNNC
    {
        [Description("CD_TIPO_DISPOSICAO")]
        public int? CdTipoDisposicao { get; set; }

        [Description("DS_TIPO_DISPOSICAO")]
        public string DsTipoDisposicao { get; set; }

        public override string ToString()
        {
            // A null code turns into an empty string, so 4 yields "4 - text" and null yields " -
            // text".
            return CdTipoDisposicao.ToString() + " - " + DsTipoDisposicao;
        }
    }
}
