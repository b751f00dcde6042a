using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Cut type for the deboning bonus. The Description attributes give the column names used to
    /// map each property, so renaming a property leaves its mapping intact.
    /// </summary>
    public class TipoCortePremioDesossa
    {
        /// <summary>
        /// Gets or Sets CdEmpresa
        /// </summary>
        [Description("CD_EMPRESA")]
        public int CdEmpresa { get; set; }

        /// <summary>
        /// Gets or Sets CdFilial
        /// </summary>
        [Description("CD_FILIAL")]
        public int CdFilial { get; set; }

        /// <summary>
        /// Gets or Sets IdTipoCorte
        /// </summary>
        [Description("ID_TIPO_CORTE")]
        public int IdTipoCorte { get; set; }

        /// <summary>
        /// Gets or Sets DsTipoCorte
        /// </summary>
        [Description("DS_TIPO_CORTE")]
        public string DsTipoCorte { get; set; }

        /// <summary>
        /// Gets or Sets IdStatus
        /// </summary>
        [Description("ID_STATUS")]
        public short IdStatus { get; set; }

        /// <summary>
        /// Gets or Sets CdUsuarioAtualizacao
        /// </summary>
        [Description("ID_USUARIO")]
        public string CdUsuarioAtualizacao { get; set; }

        /// <summary>
        /// Gets or Sets DtAtualizacao
        /// </summary>
        [Description("DT_ATUALIZACAO")]
        public DateTime DtAtualizacao { get; set; }

        /// <summary>
        /// "{0:0}" prints the integer id with no decimals or grouping, e.g. id 7 and "Paleta" give
        /// "7 - Paleta".
        /// </summary>
        public override string ToString() => string.Format("{0:0} - {1}", IdTipoCorte, DsTipoCorte);

    }
}
