using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Gets or sets SessaoPremioDesossa.
    /// </summary>
    public class SessaoPremioDesossa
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
        /// Gets or sets IdSessao.
        /// </summary>
        [Description("CD_DEPARTAMENTO")]
        public string IdSessao { get; set; }

        /// <summary>
        /// Gets or sets IdTipoCorte.
        /// </summary>
        [Description("ID_TIPO_CORTE")]
        public int IdTipoCorte { get; set; }

        /// <summary>
        /// Gets or sets IdTipoOsso.
        /// </summary>
        [Description("ID_TIPO_OSSO")]
        public int IdTipoOsso { get; set; }

        /// <summary>
        /// Gets or sets DsSessao.
        /// </summary>
        [Description("NM_DEPARTAMENTO")]
        public string DsSessao { get; set; }

        /// <summary>
        /// Returns DsSessao unchanged, so a null description gives null. IdSessao and DsSessao map
        /// to the CD_DEPARTAMENTO and NM_DEPARTAMENTO columns.
        /// </summary>
        public override string ToString() => DsSessao;
    }
}
