using System;
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Production site of a branch; CdLocalProducao is nullable, so a row can lack one.
    /// </summary>
    public class InspecaoLocalProducao
    {
        [Description("CD_EMPRESA")]
        public int CdEmpresa { get; set; }

        [Description("CD_FILIAL")]
        public int CdFilial { get; set; }

        [Description("CD_LOCAL_PRODUCAO")]
        public int? CdLocalProducao { get; set; }

        [Description("NM_FILIAL")]
        public string NmFilial { get; set; }

        [Description("DS_LOCAL_PRODUCAO")]
        public string DsLocalProducao { get; set; }

        public override string ToString()
        {
            // A null site code leaves the code empty, giving " - description".
            return String.Format("{0:0} - {1}" , CdLocalProducao , DsLocalProducao);
        }
    }
}
