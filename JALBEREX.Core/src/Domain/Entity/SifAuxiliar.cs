using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Gets or sets SifAuxiliar.
    /// </summary>
    public class SifAuxiliar
    {

        /// <summary>
        /// Gets or Sets CdBaseFornecedor.
        /// </summary>
        [Description("cd_base_fornecedor")]
        public long CdBaseFornecedor { get; set; }

        /// <summary>
        /// Gets or Sets CdEstabFornecedor.
        /// </summary>
        [Description("cd_estab_fornecedor")]
        public int CdEstabFornecedor { get; set; }

        /// <summary>
        /// Gets or Sets NrCertificaoInspecao.
        /// </summary>
        [Description("nr_certificado_inspecao")]
        public int NrCertificaoInspecao { get; set; }

        /// <summary>
        /// Gets or Sets IdSituacao.
        /// </summary>
        [Description("id_situacao")]
        public int IdSituacao { get; set; }

        /// <summary>
        /// Gets or Sets DsSenha.
        /// </summary>
        [Description("ds_senha")]
        public string DsSenha { get; set; }

        /// <summary>
        /// Gets or Sets CdLocalEstoque.
        /// </summary>
        [Description("cd_local_estoque")]
        public int? CdLocalEstoque { get; set; }
    }
}
