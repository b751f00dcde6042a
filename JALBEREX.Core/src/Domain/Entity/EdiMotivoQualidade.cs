using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Motivo de qualidade
    /// </summary>
    public class EdiMotivoQualidade
    {
        /// <summary>
        /// Id do motivo de qualidade.
        /// </summary>
        [Description("cd_motivo")]
        public int CdMotivo { get; set; }

        /// <summary>
        /// Descrição do motivo
        /// </summary>
        [Description("ds_motivo")]
        public string DsMotivo { get; set; }
    }
}
