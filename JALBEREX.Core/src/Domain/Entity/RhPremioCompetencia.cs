using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Gets or sets RhPremioCompetencia.
    /// </summary>
    public class RhPremioCompetencia
    {
        /// <summary>
        /// Gets or sets CdEmpresa.
        /// </summary>
        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }

        /// <summary>
        /// Gets or sets CdFilial.
        /// </summary>
        [Description("cd_filial")]
        public int CdFilial { get; set; }

        /// <summary>
        /// Gets or sets DtInicioPeriodo.
        /// </summary>
        [Description("dt_inicio_periodo")]
        public DateTime DtInicioPeriodo { get; set; }

        /// <summary>
        /// Gets or sets DtFimPeriodo.
        /// </summary>
        [Description("dt_fim_periodo")]
        public DateTime DtFimPeriodo { get; set; }

        /// <summary>
        /// Gets or sets IdProcessamento.
        /// </summary>
        [Description("id_processamento")]
        public int IdProcessamento { get; set; }

        /// <summary>
        /// Gets or sets CdEmpresaExt.
        /// </summary>
        [Description("cd_empresa_ext")]
        public int CdEmpresaExt { get; set; }

        /// <summary>
        /// Gets or sets CdFilialExt.
        /// </summary>
        [Description("cd_filial_ext")]
        public int CdFilialExt { get; set; }
    }
}
