/*
 * Maps a production order record: order code and date, company and branch, final item with name,
 * unit and planned quantity, and a status id with an enum view. It also holds formula and
 * structure codes, optional audit and processing timestamps, and a block of produced, palletized
 * and volume figures. Apart from the status property it holds plain values with no validation or
 * derivation. Many properties carry column-style names in their Description attribute.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;
using System;

namespace JALBEREX.Core.Domain.Entity
{
	public class OrdemProducao
	{
        [Description("cd_ordem_producao")]
        public int CdOrdemProducao { get; set; }

        [Description("dt_ordem_producao")]
        public DateTime DtOrdemProducao { get; set; }

        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }
        
        [Description("cd_filial")]
        public int CdFilial { get; set; }

        [Description("cd_item_final")]
        public int CdItemFinal { get; set; }

        [Description("nm_item_final")]
        public string NmItemFinal { get; set; }

        [Description("cd_und_med_item_final")]
        public string CdUndMedItemFinal { get; set; }

        [Description("qt_planejada_producao")]
        public decimal QtPlanejadaProducao { get; set; }

        [Description("id_sit_ordem_producao")]
        public int IdStatusOrdemProducao { get; set; }
        /// <summary>
        /// Reads and writes the same backing value as IdStatusOrdemProducao by casting, so setting
        /// either one updates both. The cast does not check membership, so an id with no named
        /// StatusOrdemProducaoEnum member still converts and reads back as that number. This
        /// property has no Description attribute of its own.
        /// </summary>
        public StatusOrdemProducaoEnum StatusOrdemProducao
        {
            get
            {
                return (StatusOrdemProducaoEnum)IdStatusOrdemProducao;
            }
            set
            {
                IdStatusOrdemProducao = (int)value;
            }
        }

        [Description("cd_formula_produto_cne")]
        public string CdFormulaProdutoCne { get; set; }

        [Description("id_composicao")]
        public int? IdComposicao { get; set; }

        [Description("cd_estrutura_eml_cne")]
        public int? CdEstruturaEmlCne { get; set; }

        /// <summary>
        /// The date stamps from here on are nullable, so an unset one stays null instead of
        /// becoming DateTime.MinValue.
        /// </summary>
        [Description("dt_ajuste_suprimentos")]
        public DateTime? DtAjusteSuprimentos { get; set; }

        [Description("dt_atualizacao")]
        public DateTime? DtAtualizacao { get; set; }

        [Description("id_usuario")]
        public string IdUsuario { get; set; }

        [Description("id_transmissao")]
        public int? IdTransmissao { get; set; }

        [Description("dt_liberado_aicf")]
        public DateTime? DtLiberadoAicf { get; set; }

        [Description("dt_lido_aicf")]
        public DateTime? DtLidoAicf { get; set; }

        [Description("dt_processado_aicf")]
        public DateTime? DtProcessadoAicf { get; set; }

        [Description("cd_turno_producao")]
        public int? CdTurnoProducao { get; set; }

        [Description("dt_geracao_saldo_ctb_tpo")]
        public DateTime? DtGeracaoSaldoCtbTpo { get; set; }

        [Description("dt_baixa_saldo_ctb_tpo")]
        public DateTime? DtBaixaSaldoCtbTpo { get; set; }

        /// <summary>
        /// QtSaldo is stored as given, not derived from QtPlanejadaProducao and QtReal.
        /// </summary>
        [Description("saldo_producao")]
        public decimal? QtSaldo { get; set; }

        [Description("")]
        public decimal? QtPaletizado { get; set; }

        [Description("")]
        public decimal? QtNaoPaletizado { get; set; }

        [Description("")]
        public decimal? Tolerancia { get; set; }

        [Description("")]
        public int? Prioridade { get; set; }

        [Description("")]
        public int CdDestinoFinal { get; set; }

        [Description("")]
        public decimal? QtProduzido { get; set; }
        [Description("qt_real")] 
        public decimal? QtReal { get; set; }

        [Description("")]
        public decimal QtPesoPadrao { get; set; }

        /// <summary>
        /// Volume counts are ints that default to 0, while weight and quantity figures are
        /// decimals. Nothing keeps QtVolProduzido plus QtVolNaoProduzido equal to QtVolPrevisto, or
        /// QtVolPaletizado plus QtVolNaoPaletizado equal to QtVolProduzido.
        /// </summary>
        [Description("")]
        public int QtVolPrevisto { get; set; }

        [Description("")]
        public int QtVolProduzido { get; set; }

        [Description("")]
        public int QtVolNaoProduzido { get; set; }

        [Description("")]
        public int QtVolPaletizado { get; set; }

        [Description("")]
        public int QtVolNaoPaletizado { get; set; }

        [Description("")]
        public decimal QtPesoApontamento { get; set; }

        [Description("qt_planejada_congelada")]
        public decimal QtPlanejadaCongelada { get; set; }
        [Description("qt_planejada_producao_item")]
        public decimal QtPlanejadaProducaoItem { get; set; }
    }
}
