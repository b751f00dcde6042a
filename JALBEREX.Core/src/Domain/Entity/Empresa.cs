/*
 * Holds a company's code, short name and name; the code maps to a decimal here, not to an int as
 * elsewhere.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Company.
    /// </summary>
    public class Empresa : IEmpresa
    {
        [Description("cd_empresa")]
        public decimal nCdEmpresa { get; set; }

        [Description("sg_empresa")]
        public string cSgEmpresa { get; set; }

        [Description("nm_empresa")]
        public string cNmEmpresa { get; set; }
    }
}
