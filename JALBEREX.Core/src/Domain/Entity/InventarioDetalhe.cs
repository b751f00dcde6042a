/*
 * Holds one counted line of an inventory: the item, stock place and sublocal, the dates and turn
 * it refers to, and the volume and pallet barcodes with their states. It also holds pieces and net
 * weight at start, in, out, final and for three numbered counts. StatusVolume, StatusPalete,
 * Origem and TipoPalete are typed views over stored int codes. Properties tagged with an empty
 * Description, such as the differences, ItemFaixa and TipoPeso, carry no name.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class InventarioDetalhe
    {
        #region "Properties"

        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }

        [Description("cd_filial")]
        public int CdFilial { get; set; }

        [Description("cd_inventario")]
        public int CdInventario { get; set; }

        [Description("cd_item")]
        public int CdItem { get; set; }

        [Description("cd_local_estoque")]
        public int CdLocalEstoque { get; set; }

        [Description("cd_sublocal_estoque")]
        public int CdSubLocalEstoque { get; set; }

        [Description("dt_inicio_validade")]
        public DateTime DtInicioValidade { get; set; }

        [Description("dt_producao")]
        public DateTime DtProducao { get; set; }

        [Description("cd_turno")]
        public int CdTurno { get; set; }

        [Description("id_inventariar")]
        public int IdInventariar { get; set; }

        [Description("cd_barra_volume")]
        public string CdBarraVolume { get; set; }

        [Description("id_situacao_volume")]
        public int IdSituacaoVolume { get; set; }
        /// <summary>
        /// Reads and writes IdSituacaoVolume through a cast to StatusEstoque, so the two always
        /// hold the same value. An int outside the enum's members passes through unchanged.
        /// </summary>
        public StatusEstoque StatusVolume
        {
            get { return (StatusEstoque)IdSituacaoVolume; }
            set { IdSituacaoVolume = (int)value; }
        }

        [Description("cd_barra_palete")]
        public string CdBarraPalete { get; set; }

        [Description("id_situacao_palete")]
        public int IdSituacaoPalete { get; set; }
        /// <summary>
        /// Follows the same pattern as StatusVolume, over IdSituacaoPalete and StatusPaleteEnum.
        /// </summary>
        public StatusPaleteEnum StatusPalete
        {
            get { return (StatusPaleteEnum)IdSituacaoPalete; }
            set { IdSituacaoPalete = (int)value; }
        }

        [Description("qt_contagem_palete")]
        public int QtContagemPalete { get; set; }

        [Description("")]
        public bool ReiniciarContagem { get; set; }

        [Description("cd_estocagem_posicao")]
        public int CdEstocagemPosicao { get; set; }

        [Description("")]
        public string DsEnderecamento { get; set; }

        /// <summary>
        /// In the starting quantities, pieces are int and weights are decimal.
        /// QtPesoProducaoInicial has no Description name, unlike its neighbours.
        /// </summary>
        [Description("qt_etq_ini_peca_vol")]
        public int QtPecasVolumeInicial { get; set; }

        [Description("qt_etq_ini_peso_bruto")]
        public decimal QtPesoBrutoInicial { get; set; }

        [Description("qt_etq_ini_peso_liquido")]
        public decimal QtPesoLiquidoInicial { get; set; }

        [Description("")]
        public decimal QtPesoProducaoInicial { get; set; }

        [Description("qt_peca_vol_entrada")]
        public int QtPecasVolumeEntrada { get; set; }

        [Description("qt_peso_liquido_entrada")]
        public decimal QtPesoLiquidoEntrada { get; set; }

        [Description("qt_peca_vol_saida")]
        public int QtPecasVolumeSaida { get; set; }

        [Description("qt_peso_liquido_saida")]
        public decimal QtPesoLiquidoSaida { get; set; }

        /// <summary>
        /// The final count is tagged contagem_volume and contagem_peso, not in the qt_ style used
        /// by the three numbered counts below.
        /// </summary>
        [Description("contagem_volume")]
        public int QtPecasVolumeFinal { get; set; }

        [Description("contagem_peso")]
        public decimal QtPesoLiquidoFinal { get; set; }

        /// <summary>
        /// There are three numbered counts, each a piece count plus a net weight. Nothing in this
        /// class picks one of them as the final value.
        /// </summary>
        [Description("qt_contagem_1")]
        public int QtPecasVolumeContagem1 { get; set; }

        [Description("qt_peso_liquido_1")]
        public decimal QtPesoLiquidoContagem1 { get; set; }

        [Description("qt_contagem_2")]
        public int QtPecasVolumeContagem2 { get; set; }

        [Description("qt_peso_liquido_2")]
        public decimal QtPesoLiquidoContagem2 { get; set; }

        [Description("qt_contagem_3")]
        public int QtPecasVolumeContagem3 { get; set; }

        [Description("qt_peso_liquido_3")]
        public decimal QtPesoLiquidoContagem3 { get; set; }

        [Description("id_origem")]
        public int IdOrigem { get; set; }
        /// <summary>
        /// Typed view over IdOrigem, cast in both directions like the status properties above.
        /// </summary>
        public InventarioDetalheOrigemEnum Origem
        {
            get { return (InventarioDetalheOrigemEnum)IdOrigem; }
            set { IdOrigem = (int)value; }
        }

        [Description("ds_observacao")]
        public string DsObservacao { get; set; }

        /// <summary>
        /// The differences are plain settable values. This class does not derive them from the
        /// counts, so whoever fills them must keep them in step.
        /// </summary>
        [Description("")]
        public int QtPecasDiferenca { get; set; }

        [Description("")]
        public decimal QtPesoLiquidoDiferenca { get; set; }

        [Description("id_usuario")]
        public string CdUsuario { get; set; }

        [Description("id_recontar")]
        public bool IdRecontar { get; set; }

        /// <summary>
        /// Nullable, so a missing number stays null rather than reading as zero.
        /// </summary>
        [Description("")]
        public int? NrSIF { get; set; }

        [Description("")]
        public int? NrLoteProducao { get; set; }

        [Description("nm_item")]
        public string NmItem { get; set; }
        /// <summary>
        /// Built on each read from CdItem and NmItem. A null NmItem prints as empty, so item 42
        /// with no name gives "42 - ".
        /// </summary>
        public string NmItemLabel
        {
            get { return $"{CdItem} - {NmItem}"; }
        }

        [Description("tipo_palete")]
        public int IdTipoPalete { get; set; }
        /// <summary>
        /// Typed view over IdTipoPalete, with the same cast in both directions.
        /// </summary>
        public TipoPaleteEnum TipoPalete
        {
            get { return (TipoPaleteEnum)IdTipoPalete; }
            set { IdTipoPalete = (int)value; }
        }

        [Description("")]
        public TipoPesoEnum TipoPeso { get; set; }

        [Description("")]
        public ItemFaixa ItemFaixa { get; set; }

        [Description("")]
        public int IdDataAbate { get; set; }

        #endregion
    }
}
