/*
 * Holds one sample taken during an inspection, keyed by company, branch, inspection sequence,
 * item, criterion item and sample code, with the sample text and the user who recorded it.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class InspecaoItemAmostragem
    {
        [Description("CD_EMPRESA")]
        public int CdEmpresa { get; set; }

        [Description("CD_FILIAL")]
        public int CdFilial { get; set; }

        [Description("NR_SEQ_INSPECAO")]
        public int NrSeqInspecao { get; set; }

        [Description("CD_ITEM")]
        public int CdItem { get; set; }

        [Description("CD_ITEM_CRITERIO")]
        public int CdItemCriterio { get; set; }

        /// <summary>
        /// Together with the keys above, this code picks out one sample within a criterion of an
        /// item in an inspection.
        /// </summary>
        [Description("CD_INSPECAO_AMOSTRA")]
        public int CdInspecaoAmostra { get; set; }

        [Description("DS_INSPECAO_AMOSTRA")]
        public string DsInspecaoAmostra { get; set; }

        [Description("ID_USUARIO")]
        public string IdUsuario { get; set; }

    }
}
