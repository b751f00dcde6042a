/*
 * Holds a stock-movement reason: its code and description, status, movement types, stock
 * operation, origin and destination locations with their descriptions, an optional sublocation and
 * sequestration locations. ToString renders code and description for display.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Core.Domain.Entity
{
    public class MotivoMovimento : IMotivoMovimento
    {
        #region Propriedades

        [Description("cd_motivo")]
        public int Codigo { get; set; }

        [Description("ds_motivo")]
        public string Descricao { get; set; }

        [Description("id_situacao")]
        public int IdStatusMotivo { get; set; }

        /// <summary>
        /// IdTipoMovimento is a number while IdTipoMovimentacao below is a string; they are
        /// separate fields tagged with different names.
        /// </summary>
        [Description("id_tipo_movimento")]
        public int IdTipoMovimento { get; set; }

        [Description("cd_operacao_estoque")]
        public int CdOperacaoEstoque { get; set; }

        [Description("id_tipo_movimentacao")]
        public string IdTipoMovimentacao { get; set; }

        [Description("id_situacao_volume")]
        public int IdStatusVolume { get; set; }

        [Description("")]
        public string CdUsuario { get; set; }

        [Description("ds_observacao")]
        public string DsObservacao { get; set; }

        /// <summary>
        /// Kept as an int rather than a bool, so whatever value is assigned is preserved as is.
        /// </summary>
        [Description("id_movimenta_estoque")]
        public int IdMovimentaEstoque { get; set; }

        [Description("cd_local_etq_ori")]
        public int CdLocalEstoqueOrigem { get; set; }

        [Description("ds_local_estoque_ori")]
        public string DsLocalEstoqueOrigem { get; set; }

        [Description("cd_local_etq_dst")]
        public int CdLocalEstoqueDestino { get; set; }

        [Description("ds_local_estoque_dst")]
        public string DsLocalEstoqueDestino { get; set; }

        /// <summary>
        /// Only the sublocation is nullable; the other location codes read 0 when unset.
        /// </summary>
        [Description("cd_sublocal_estoque")]
        public int? CdSubLocalEstoque { get; set; }

        [Description("")]
        public int CdLocalSequestroOrg { get; set; }

        [Description("")]
        public int CdLocalSequestroDst { get; set; }

        [Description("cd_item_ori")]
        public int CdItemOri { get; set; }

        #endregion

        /// <summary>
        /// Yields "code - description", e.g. Codigo 12 and Descricao "Avaria" give "12 - Avaria".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}", this.Codigo, this.Descricao);
        }
    }
}
