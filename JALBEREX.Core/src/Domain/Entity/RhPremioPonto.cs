using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Gets or sets RhPremioPonto.
    /// </summary>
    public class RhPremioPonto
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
        /// Gets or sets CdMtEmpregado.Matrícula SEM DV.
        /// </summary>
        [Description("cd_matricula")]
        public string CdMtEmpregado { get; set; }
        /// <summary>
        /// Gets or sets CdMtEmpregadoFmt.Matrícula COM DV.
        /// </summary>
        [Description("cd_matricula_fmt")]
        public string CdMtEmpregadoFmt { get; set; }

        /// <summary>
        /// Gets or sets DtAvaliacao.
        /// </summary>
        [Description("dt_avaliacao")]
        public DateTime DtAvaliacao { get; set; }

        /// <summary>
        /// Gets or sets IdPonto.
        /// </summary>
        [Description("id_ponto")]
        public int? IdPonto { get; set; }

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

        /// <summary>
        /// Gets or sets CdOcorrencia.
        /// </summary>
        [Description("cd_ocorrencia")]
        public int? CdOcorrencia { get; set; }
    }
}
