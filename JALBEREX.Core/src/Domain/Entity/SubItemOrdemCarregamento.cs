/*
 * Holds one subitem of a loading order: a pallet with its company, branch, location and
 * sublocation, item, dates, volume and weights, block and redirection reasons, and lot data. Its
 * only logic is a shortened pallet barcode.
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class SubItemOrdemCarregamento
    {
        #region Propriedades

        [Description("cd_ordem_cgt")]
        public int CdOrdemCgt { get; set; }

        [Description("cd_item_ordem_cgt")]
        public int CdItemOrdemCgt { get; set; }

        [Description("cd_subitem_ordem_cgt")]
        public int CdSubItemOrdemCgt { get; set; }

        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }

        [Description("cd_filial")]
        public int CdFilial { get; set; }

        [Description("cd_local_estoque")]
        public int CdLocalEstoque { get; set; }

        [Description("cd_sublocal_estoque")]
        public int CdSubLocalEstoque { get; set; }

        [Description("cd_item")]
        public int CdItem { get; set; }

        [Description("nr_palete_lenke")]
        public string CdBarraPalete { get; set; }

        [Description("dt_producao")]
        public DateTime DtProducao { get; set; }

        /// <summary>
        /// Production, manufacturing and validity dates are non-nullable and read DateTime.MinValue
        /// when unset.
        /// </summary>
        [Description("dt_fabricacao")]
        public DateTime DtFabricacao { get; set; }

        [Description("dt_validade")]
        public DateTime DtValidade { get; set; }

        /// <summary>
        /// Volume is decimal here, as on the box entity, while the order item uses int.
        /// </summary>
        [Description("qt_volume")]
        public decimal QtVolume { get; set; }

        [Description("qt_peso")]
        public decimal QtPesoLiquido { get; set; }

        [Description("qt_peso_bruto")]
        public decimal QtPesoBruto { get; set; }

        [Description("cd_mtv_blq_cgt")]
        public int? CdMotivoBloqueioCgt { get; set; }

        [Description("cd_rdc_blq_cgt")]
        public int? CdMotivoRedirecionamentoCgt { get; set; }

        [Description("nm_item")]
        public string NmItem { get; set; }

        [Description("ds_item")]
        public string DsItem { get; set; }

        [Description("cd_faixa_item")]
        public int CdFaixaItem { get; set; }

        [Description("cd_und_med_transporte")]
        public string CdUndMedTransporte { get; set; }

        [Description("")]
        public int CdTurno { get; set; }

        /// <summary>
        /// The fields from here on carry no Description tag.
        /// </summary>
        public int CdItemOrdemCgtSelecionado { get; set; }

        public string CdPaleteTroca { get; set; }

        public string NrLoteInterno { get; set; }

        public int? NrLoteProducao { get; set; }

        /// <summary>
        /// Takes the last nine characters, e.g. "ABCDEFGHIJKL" becomes "DEFGHIJKL". A null barcode
        /// gives null, and one shorter than nine characters makes Substring throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string CdBarraPaleteRdz
        {
            get { return CdBarraPalete?.Substring(CdBarraPalete.Length - 9); }
        }

        #endregion
    }
}
