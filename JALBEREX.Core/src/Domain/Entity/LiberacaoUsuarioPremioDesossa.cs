using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Gets or sets LiberacaoUsuarioPremioDesossa.
    /// </summary>
    public class LiberacaoUsuarioPremioDesossa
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
        /// Gets or sets CdMtEmpregado.
        /// </summary>
        [Description("CD_MATRICULA")]
        public string CdMtEmpregado { get; set; }

        /// <summary>
        /// Gets or sets IdUsuario.
        /// </summary>
        [Description("ID_USUARIO")]
        public string IdUsuario { get; set; }

        /// <summary>
        /// Gets or sets IdTipo.
        /// </summary>
        [Description("ID_TIPO")]
        public int IdTipo { get; set; }

        /// <summary>
        /// Gets or sets IdTipoLiberacao.
        /// </summary>
        [Description("ID_TIPO_LIBERACAO")]
        public int IdTipoLiberacao { get; set; }
    }
}
