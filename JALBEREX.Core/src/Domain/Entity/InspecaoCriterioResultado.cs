/*
 * Holds one result value for an inspection criterion, keyed by company, branch, criterion item and
 * item, with a display name; ToString joins the value and the name.
 */
using System;
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class InspecaoCriterioResultado
    {
        [Description("ID_RPT_INSPECAO")]
        public int IdRptInspecao { get; set; }

        [Description("VL_RPT_INSPECAO")]
        public string  VlRptInspecao { get; set; }

        [Description("CD_EMPRESA")]
        public int CdEmpresa { get; set; }

        [Description("CD_FILIAL")]
        public int CdFilial{ get; set; }

        [Description("CD_ITEM_CRITERIO")]
        public int CdItemCriterio{ get; set; }

        [Description("CD_ITEM")]
        public int CdItem{ get; set; }

        [Description("NM_APRESENTACAO")]
        public string  NmApresentacao{ get; set; }

        public override string ToString()
        {
            // VlRptInspecao is a string, so the "0" format is not applied and the text appears as
            // stored: "5" and "Bom" give "5 - Bom".
            return String.Format("{0:0} - {1}", VlRptInspecao, NmApresentacao);
        }
    }
}
