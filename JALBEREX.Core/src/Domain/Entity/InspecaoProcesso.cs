/*
 * Holds one process for an item within a company and branch: its code, its description and a
 * reference document text, shown as "code - description".
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class InspecaoProcesso
    {
        [Description("CD_ITEM")]
        public int CdItem { get; set; }

        [Description("CD_EMPRESA")]
        public int CdEmpresa { get; set; }

        [Description("CD_FILIAL")]
        public int CdFilial { get; set; }

        [Description("CD_PROCESSO")]
        public int CdProcesso { get; set; }

        [Description("DS_PROCESSO")]
        public string DsProcesso { get; set; }

        /// <summary>
        /// Stored under the reference-document name DS_DOC_REFERENCIA, though the property is
        /// called DsDocProcesso.
        /// </summary>
        [Description("DS_DOC_REFERENCIA")]
        public string DsDocProcesso { get; set; }

        public override string ToString()
        {
            // A process code of 3 with "Abate" gives "3 - Abate".
            return String.Format("{0:0} - {1}", CdProcesso, DsProcesso);
        }
    }
}
