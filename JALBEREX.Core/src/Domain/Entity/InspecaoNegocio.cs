/*
 * Holds one business line's code and description for a company and branch, and shows it as "code -
 * description".
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class InspecaoNegocio
    {
        [Description("CD_NEGOCIO")]
        public int CdNegocio { get; set; }

        [Description("DS_NEGOCIO")]
        public string DsNegocio { get; set; }

        [Description("CD_EMPRESA")]
        public int CdEmpresa { get; set; }

        [Description("CD_FILIAL")]
        public int CdFilial { get; set; }

        public override string ToString()
        {
            // A code of 7 with "Aves" gives "7 - Aves".
            return String.Format("{0:0} - {1}", CdNegocio, DsNegocio);
        }
    }
}
