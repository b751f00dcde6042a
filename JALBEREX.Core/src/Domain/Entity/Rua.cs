using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Street (aisle) of a storage place.
    /// </summary>
    public class Rua
    {
        [Description("cd_estocagem_rua")]
        public int Codigo { get; set; }

        [Description("ds_sigla")]
        public string DsSigla { get; set; }

        [Description("cd_local_estocagem")]
        public int CdLocalEstocagem { get; set; }
    }
}
