/*
 * Holds one box read against a loading order, keyed by order, item and subitem codes, with its box
 * and pallet barcodes, dates, quantities and stock location, plus working fields that carry no
 * named tag. It only stores values; any logic that fills or compares them belongs to its callers.
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class CaixaOrdemCarregamento
    {
        #region Propriedades

        [Description("cd_ordem_cgt")]
        public int CdOrdemCgt { get; set; }

        [Description("cd_item_ordem_cgt")]
        public int CdItemOrdemCgt { get; set; }

        [Description("cd_subitem_ordem_cgt")]
        public int CdSubItemOrdemCgt { get; set; }

        /// <summary>
        /// Despite its name, this status is tagged id_mvt_ordem_cgt and is kept as a string, not a
        /// number.
        /// </summary>
        [Description("id_mvt_ordem_cgt")]
        public string IdStatus { get; set; }

        [Description("cd_caixa_lenke_cgt")]
        public string CdBarraCaixa { get; set; }

        [Description("nr_palete_lenke_cgt")]
        public string CdBarraPalete { get; set; }

        [Description("cd_item")]
        public int CdItem { get; set; }

        /// <summary>
        /// Both dates are non-nullable, so an unset value reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        [Description("dt_fabricacao_cgt")]
        public DateTime DtFabricacao { get; set; }

        [Description("dt_validade_cgt")]
        public DateTime DtValidade { get; set; }

        [Description("pr_validade_produto_cgt")]
        public decimal QtPercentualValidade { get; set; }

        /// <summary>
        /// Volume is a decimal here, while the loading order item counts volume as an int.
        /// </summary>
        [Description("qt_volume_cgt")]
        public decimal QtVolume { get; set; }

        [Description("qt_peso_cgt")]
        public decimal QtPesoLiquido { get; set; }

        [Description("")]
        public DateTime DtAtualizacao { get; set; }

        [Description("id_usuario")]
        public string IdUsuario { get; set; }

        [Description("")]
        public int Turno { get; set; }

        [Description("cd_local_estoque")]
        public int CdLocalEstoque { get; set; }

        public int CodigoEmpresaOrigem { get; set; }

        public int CodigoFilialOrigem { get; set; }

        public int? NrSif { get; set; }

        [Description("")]
        public int? CdMotivoBloqueioCgt { get; set; }

        [Description("")]
        public int? CdMotivoRedirecionamentoCgt { get; set; }

        [Description("")]
        public int CdItemOrdemCgtSelecionado { get; set; }

        [Description("")]
        public string CdBarraCaixaTroca { get; set; }

        [Description("")]
        public bool IsCaixaPrevistaOC { get; set; }

        #endregion
    }
}
