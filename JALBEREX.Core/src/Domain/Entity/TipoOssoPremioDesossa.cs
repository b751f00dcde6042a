using JALBEREX.Common;
using System;
namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Bone type, keyed under a cut type through IdTipoCorte. QtMeta maps to the QT_PESO_META
    /// column, not to a column named after the property.
    /// </summary>
    public class TipoOssoPremioDesossa
    {
        /// <summary>
        /// Gets or sets CdEmpresa.
        /// </summary>
        [Description("CD_EMPRESA")]
        public int CdEmpresa { get; set; }

        /// <summary>
        /// Gets or sets CdFilial.
        /// </summary>
        [Description("CD_FILIAL")]
        public int CdFilial { get; set; }

        /// <summary>
        /// Gets or sets IdTipoOsso.
        /// </summary>
        [Description("ID_TIPO_OSSO")]
        public int IdTipoOsso { get; set; }

        /// <summary>
        /// Gets or sets IdTipoCorte.
        /// </summary>
        [Description("ID_TIPO_CORTE")]
        public int IdTipoCorte { get; set; }

        /// <summary>
        /// Gets or sets DsTipoOsso.
        /// </summary>
        [Description("DS_TIPO_OSSO")]
        public string DsTipoOsso { get; set; }

        /// <summary>
        /// Gets or sets QtMeta.
        /// </summary>
        [Description("QT_PESO_META")]
        public decimal QtMeta { get; set; }

        /// <summary>
        /// Gets or sets IdStatus.
        /// </summary>
        [Description("ID_STATUS")]
        public Int16 IdStatus { get; set; }

        /// <summary>
        /// Gets or sets CdUsuarioAtualizacao.
        /// </summary>
        [Description("ID_USUARIO")]
        public String CdUsuarioAtualizacao { get; set; }

        /// <summary>
        /// Gets or sets DtAtualizacao.
        /// </summary>
        [Description("DT_ATUALIZACAO")]
        public System.DateTime DtAtualizacao { get; set; }

        /// <summary>
        /// Same display format as the cut type: the id with no decimals, a dash, then the
        /// description. A null DsTipoOsso leaves only "id - ".
        /// </summary>
        public override string ToString() => string.Format("{0:0} - {1}", IdTipoOsso, DsTipoOsso);
    }
}
