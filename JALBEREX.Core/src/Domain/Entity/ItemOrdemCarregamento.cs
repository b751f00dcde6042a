/*
 * Represents one item line of a loading order: its product, origin and destination company, branch
 * and stock location, allowed date ranges, tolerance percentages, and planned, realized and
 * received volumes and weights. Beyond storing values it derives planned-minus-realized
 * differences and several display labels. The main label chooses between delivery sequence and
 * item code, and adds the destination when the remittance is external storage. ToString returns
 * that label.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class ItemOrdemCarregamento
    {
        #region Construtor

        /// <summary>
        /// Opens both date windows as wide as DateTime allows, so an item with no explicit limits
        /// spans the full DateTime range; the properties stay nullable, so a caller may still set
        /// them to null.
        /// </summary>
        public ItemOrdemCarregamento() : base()
        {
            this.DtProducaoInicio = DateTime.MinValue;
            this.DtProducaoFim = DateTime.MaxValue;
            this.DtValidadeInicio = DateTime.MinValue;
            this.DtValidadeFim = DateTime.MaxValue;
        }

        #endregion

        #region Propriedades

        [Description("cd_ordem_cgt")]
        public int CdOrdemCgt { get; set; }

        [Description("cd_item_ordem_cgt")]
        public int CdItemOrdemCgt { get; set; }

        [Description("cd_item_nfi")]
        public int CdItem { get; set; }

        [Description("dt_validade_inicio")]
        public DateTime? DtValidadeInicio { get; set; }

        [Description("dt_validade_fim")]
        public DateTime? DtValidadeFim { get; set; }

        [Description("dt_producao_inicio")]
        public DateTime? DtProducaoInicio { get; set; }

        [Description("dt_producao_fim")]
        public DateTime? DtProducaoFim { get; set; }

        [Description("cd_local_estoque_org")]
        public int? CdLocalEstoqueOrigem { get; set; }

        [Description("cd_local_estoque_dst")]
        public int? CdLocalEstoqueDestino { get; set; }

        [Description("id_status_item_ordem_cgt")]
        public int IdStatusItemCgt { get; set; }

        [Description("ds_status_item_ordem_cgt")]
        public string DsStatusItemCgt { get; set; }

        [Description("id_status_item_ordem_rcb")]
        public int IdStatusItemRcb { get; set; }

        [Description("ds_status_item_ordem_rcb")]
        public string DsStatusItemRcb { get; set; }

        /// <summary>
        /// Upper and lower tolerance percentages are kept alongside the single
        /// NrPercentualTolerancia further down; this class does not combine them.
        /// </summary>
        [Description("nr_pec_tlr_maior")]
        public decimal NrPercentToleranciaMaior { get; set; }

        [Description("nr_pec_tlr_menor")]
        public decimal NrPercentToleranciaMenor { get; set; }

        [Description("cd_empresa_org")]
        public int CdEmpresaOrigem { get; set; }

        [Description("cd_filial_org")]
        public int CdFilialOrigem { get; set; }

        [Description("cd_empresa_dst")]
        public int CdEmpresaDestino { get; set; }

        [Description("cd_filial_dst")]
        public int CdFilialDestino { get; set; }

        [Description("cd_pedido_venda")]
        public long CdPedidoVenda { get; set; }

        [Description("cd_pedido_terceiro")]
        public string CdPedidoTerceiro { get; set; }

        [Description("id_remessa_arm_exp")]
        public int IdRemessaArmExp { get; set; }

        [Description("cd_nota_fiscal")]
        public long? CdNotaFiscal { get; set; }

        [Description("cd_serie_nfi")]
        public string CdSerieNota { get; set; }

        [Description("nr_sequencia_entrega")]
        public int NrSequenciaEntrega { get; set; }

        [Description("id_status_ordem_rcb")]
        public int IdStatusRcbOC { get; set; }

        [Description("nr_porcentagem_tolerancia")]
        public decimal NrPercentualTolerancia { get; set; }

        /// <summary>
        /// Volumes are whole ints here while weights are decimals; each quantity exists in planned,
        /// Realizado and Recebido forms.
        /// </summary>
        [Description("qt_volume")]
        public int QtVolume { get; set; }

        [Description("qt_peso")]
        public decimal QtPesoLiquido { get; set; }

        [Description("qt_peso_bruto")]
        public decimal QtPesoBruto { get; set; }

        [Description("qt_volume_realizado")]
        public int QtVolumeRealizado { get; set; }

        [Description("qt_peso_realizado")]
        public decimal QtPesoLiquidoRealizado { get; set; }

        [Description("qt_peso_bruto_realizado")]
        public decimal QtPesoBrutoRealizado { get; set; }

        [Description("qt_volume_recebido")]
        public int QtVolumeRecebido { get; set; }

        [Description("qt_peso_recebido")]
        public decimal QtPesoLiquidoRecebido { get; set; }

        [Description("qt_peso_bruto_recebido")]
        public decimal QtPesoBrutoRecebido { get; set; }

        /// <summary>
        /// Planned minus realized, with no clamping: QtVolume 10 and QtVolumeRealizado 7 give 3,
        /// while 12 realized gives -2, so a negative value means more than planned.
        /// </summary>
        public int QtVolumeDiferenca
        {
            get { return this.QtVolume - this.QtVolumeRealizado; }
        }

        /// <summary>
        /// Same subtraction for net weight; 500.5 planned and 480.25 realized give 20.25.
        /// </summary>
        public decimal QtPesoLiquidoDiferenca
        {
            get { return this.QtPesoLiquido - this.QtPesoLiquidoRealizado; }
        }

        public decimal QtPesoBrutoDiferenca
        {
            get { return this.QtPesoBruto - this.QtPesoBrutoRealizado; }
        }

        [Description("nm_item")]
        public string NmItem { get; set; }

        /// <summary>
        /// Formats code and name as "{0} - {1}", e.g. item 1050 named X gives "1050 - X"; a null
        /// name leaves "1050 - ".
        /// </summary>
        public string NmItemLabel
        {
            get { return string.Format("{0} - {1}", this.CdItem, this.NmItem); }
        }

        /// <summary>
        /// Same pattern, using the abbreviated name instead of the full one.
        /// </summary>
        public string NmAbrItemLabel
        {
            get { return string.Format("{0} - {1}", this.CdItem, this.NmAbreviadoItem); }
        }

        [Description("ds_item")]
        public string DsItem { get; set; }

        [Description("nm_abreviado")]
        public string NmAbreviadoItem { get; set; }

        [Description("id_tipo_peso")]
        public int IdTipoPeso { get; set; }

        [Description("id_controle_cb")]
        public int IdControleCB { get; set; }

        [Description("cd_destino_final")]
        public int CdDestinoFinal { get; set; }

        [Description("id_finalidade_classe")]
        public int IdFinalidadeClasse { get; set; }

        public string CdUsuario { get; set; }

        [Description("")]
        public int? IdTipoLocalEstoqueDestino { get; set; }

        [Description("nr_prioridade_cgt")]
        public int? NrPrioridadeCgt { get; set; }

        #endregion

        public string DsItemOrdemCgt
        {
            get
            {
                // A zero line code short-circuits to the placeholder "..." before any other field
                // is read.
                if (this.CdItemOrdemCgt == 0)
                    return "...";

                // The delivery sequence wins whenever it is nonzero; with NrSequenciaEntrega 0 and
                // CdItemOrdemCgt 4 the label starts with 4, and with sequence 2 it starts with 2.
                int codigo = (this.NrSequenciaEntrega == 0 ? this.CdItemOrdemCgt : NrSequenciaEntrega);

                // External storage remittances also show destination company/branch, e.g. "2 -
                // 1/15 - 1050 - X"; every other remittance type gives "2 - 1050 - X".
                if (this.IdRemessaArmExp == (int)RemessaArmExpEnum.ArmazenagemExterna)
                    return codigo.ToString() + " - " + this.CdEmpresaDestino.ToString() + "/" + this.CdFilialDestino.ToString() + " - " + this.CdItem.ToString() + " - " + this.NmItem;
                else
                    return codigo.ToString() + " - " + this.CdItem.ToString() + " - " + this.NmItem;
            }
        }

        /// <summary>
        /// Returns DsItemOrdemCgt, so any string conversion of the item shows that same label.
        /// </summary>
        public override string ToString()
        {
            return this.DsItemOrdemCgt;
        }

    }
}
