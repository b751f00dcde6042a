namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Gets or Sets CadastroContainer.
    /// </summary>
    public class CadastroContainer
    {
        /// <summary>
        /// Gets or Sets CdEmpresa.
        /// </summary>
        public int CdEmpresa { get; set; }

        /// <summary>
        /// Gets or Sets CdFilial.
        /// </summary>
        public int CdFilial { get; set; }

        /// <summary>
        /// Gets or Sets NrContainer.
        /// </summary>
        public string NrContainer { get; set; }

        /// <summary>
        /// Gets or Sets IdTipoContainer.
        /// </summary>
        public int IdTipoContainer { get; set; }

        /// <summary>
        /// Gets or Sets IdTamanhoContainer.
        /// </summary>
        public int IdTamanhoContainer { get; set; }

        /// <summary>
        /// Gets or Sets CdBaseFornecedor.
        /// </summary>
        public long CdBaseFornecedor { get; set; }

        /// <summary>
        /// Gets or Sets CdEstabFornecedor.
        /// </summary>
        public int CdEstabFornecedor { get; set; }

        /// <summary>
        /// Gets or Sets VlContainerSeguro.
        /// </summary>
        public decimal VlContainerSeguro { get; set; }

        /// <summary>
        /// Gets or Sets QtPesoTara.
        /// </summary>
        public decimal QtPesoTara { get; set; }

        /// <summary>
        /// Gets or Sets QtPayload.
        /// </summary>
        public decimal QtPayload { get; set; }

        /// <summary>
        /// Gets or Sets QtPesoMaximo.
        /// </summary>
        public decimal QtPesoMaximo { get; set; }

        /// <summary>
        /// Gets or Sets IdLeasing.
        /// </summary>
        public string IdLeasing { get; set; }

        /// <summary>
        /// Gets or Sets IdHC.
        /// </summary>
        public string IdHC { get; set; }

        /// <summary>
        /// Gets or Sets CdUsuario.
        /// </summary>
        public string CdUsuario { get; set; }

        /// <summary>
        /// Gets or Sets IdSituacao.
        /// </summary>
        public int? IdSituacao { get; set; }

        /// <summary>
        /// Gets or Sets CdPrestadorServicoExp.
        /// </summary>
        public int? CdPrestadorServicoExp { get; set; }

        /// <summary>
        /// Gets or Sets NmPrestadorServicoExp.
        /// </summary>
        public string NmPrestadorServicoExp { get; set; }
    }
}
