/*
 * Holds one flat row pairing a problem with a deviation for an NNC, with their codes, texts, the
 * nullable occurrence type, and the user and program codes.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class ProblemaDesvioNNC
    {
        [Description("NR_SEQ")]
        public int? NrSeq { get; set; }

        [Description("CD_PROBLEMA")]
        public int? CdProblema { get; set; }

        [Description("DS_PROBLEMA")]
        public string DsProblema { get; set; }

        [Description("ID_TIPO_NNC_OCORRIDO")]
        public int? IdTipoNNCOcorrido { get; set; }

        [Description("CD_DESVIO")]
        public int? CdDesvio { get; set; }

        [Description("DS_DESVIO")]
        public string DsDesvio { get; set; }

        /// <summary>
        /// The property is named CdUsuario but is tagged ID_USUARIO, the tag the other entities use
        /// for IdUsuario.
        /// </summary>
        [Description("ID_USUARIO")]
        public string CdUsuario { get; set; }


        [Description("CD_PROGRAMA")]
        public string CdPrograma { get; set; }
    }
}
