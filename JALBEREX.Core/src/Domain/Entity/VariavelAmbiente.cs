using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Gets or Sets VariavelAmbiente.
    /// </summary>
    public class VariavelAmbiente
    {
        /// <summary>
        /// Gets or Sets CdVariavel.
        /// </summary>
        [Description("cd_variavel_ambiente")]
        public long CdVariavel { get; set; }

        /// <summary>
        /// Gets or Sets NmVariavel.
        /// </summary>
        [Description("nm_variavel_ambiente")]
        public string NmVariavel { get; set; }

        /// <summary>
        /// Gets or Sets DsVariavel.
        /// </summary>
        [Description("ds_variavel_ambiente")]
        public string DsVariavel { get; set; }
    }
}
