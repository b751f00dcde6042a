/*
 * A pallet record mapped through snake_case Description names. It covers location, status, tares,
 * temperature, reservation, grouping and quantity or weight totals. Integer codes are exposed
 * through enum wrappers for status, type and item class purpose. The pallet owns a list of
 * stock-control items, created empty by the constructor. ItensAgrupados summarises that list into
 * one entry per validity, production and shift combination. Label properties build display strings
 * from codes and names.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JALBEREX.Core.Domain.Entity
{
    public class Palete
    {
        #region Encapsulamento

        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }

        [Description("cd_filial")]
        public int CdFilial { get; set; }

        [Description("cd_barra_palete")]
        public string Codigo { get; set; }

        [Description("cd_local_estoque")]
        public int CdLocalEstoque { get; set; }

        [Description("cd_sublocal_estoque")]
        public int CdSubLocalEstoque { get; set; }

        /// <summary>
        /// Nullable backing value for Status. Reading Status while this is null throws.
        /// </summary>
        [Description("id_situacao_palete")]
        public int? IdStatus { get; set; }

        /// <summary>
        /// Recupera o status do palete conforme o domínio
        /// </summary>
        public StatusPaleteEnum Status
        {
            // IdStatus.Value throws InvalidOperationException when no status is set. The cast does
            // not check that the number is a defined StatusPaleteEnum member.
            get { return (StatusPaleteEnum)IdStatus.Value; }
            set { IdStatus = (int)value; }
        }

        [Description("cd_item")]
        public int CdItem { get; set; }

        [Description("dt_atualizacao")]
        public DateTime DtAtualizacao { get; set; }

        [Description("dt_criacao_palete")]
        public DateTime DtCriacao { get; set; }

        [Description("qt_tara_palete")]
        public decimal? QtPesoTaraPalete { get; set; }

        [Description("qt_tara_cantoneira")]
        public decimal? QtPesoTaraCantoneira { get; set; }

        [Description("qt_tara_stretch")]
        public decimal? QtPesoTaraStretch { get; set; }

        [Description("cd_estocagem_posicao")]
        public int? CdEstocagemPosicao { get; set; }

        [Description("ds_observacao")]
        public string DsObservacao { get; set; }

        [Description("id_usuario")]
        public string CdUsuario { get; set; }

        [Description("id_usuario_reserva")]
        public string CdUsuarioReserva { get; set; }

        /// <summary>
        /// Backing field for CdPosicaoReserva, which stores only positive positions.
        /// </summary>
        private int? _posicaoReserva;
        [Description("cd_estocagem_pos_reserva")]
        public int? CdPosicaoReserva
        {
            get { return _posicaoReserva; }
            // Zero, negative and null all become null. For example, assigning 0 clears the
            // reservation, while assigning 15 stores 15.
            set { if (value > 0) _posicaoReserva = value; else _posicaoReserva = null; }
        }

        [Description("ds_lacre")]
        public string DsLacre { get; set; }

        [Description("nr_temperatura")]
        public decimal? QtTemperatura { get; set; }

        /// <summary>
        /// The minimum and maximum temperatures have no Description name, unlike QtTemperatura.
        /// </summary>
        public decimal? QtTemperaturaMinima { get; set; }

        public decimal? QtTemperaturaMaxima { get; set; }
        
        [Description("cd_palete_agrupador")]
        public string CdBarraPaleteAgrupador { get; set; }

        [Description("cd_motivo_sequestro")]
        public int? CdMotivoSequestro { get; set; }

        [Description("id_tmp_padrao")]
        public int? IdTemperaturaForaPadrao { get; set; }

        [Description("id_stretch")]
        public int? IdStretch { get; set; }

        [Description("id_remonte")]
        public int? IdRemonte { get; set; }

        [Description("cd_rfid")]
        public string NrRFID { get; set; }

        [Description("nr_massada")]
        public int? NrMassada { get; set; }

        [Description("cd_barra_terceiro")]
        public string CdBarraTerceiro { get; set; }

        [Description("endereco")]
        public string Endereco { get; set; }

        /// <summary>
        /// Created empty by the constructor, so ItensAgrupados returns an empty list rather than
        /// null unless this is later set to null.
        /// </summary>
        public List<ControleEstoque> Itens { get; set; }

        public List<ControleEstoque> ItensAgrupados
        {
            get
            {
                // Each read rebuilds a new list from Itens. Items are grouped by validity start,
                // production date and shift. Each group becomes one ControleEstoque whose pieces
                // and net weight are the group sums and whose DtValidade comes from the group's
                // first item. CdBarraVolume is reused as a label "validity | production | shift |
                // total pieces". For example, two items sharing the same key with 10 and 15 pieces
                // give one entry ending "| 25". The "/" in "dd/MM/yy" is replaced by the current
                // culture's date separator. Results are ordered by validity start, then production
                // date, then shift.
                return 
                    Itens?.GroupBy(x => new
                    {
                      x.DtInicioValidade,
                      x.DtProducao,
                      x.CdTurno
                    }).Select(x=> new ControleEstoque
                    {
                        CdBarraVolume = string.Format("{0} | {1} | {2} | {3}", x.Key.DtInicioValidade.ToString("dd/MM/yy"), x.Key.DtProducao.ToString("dd/MM/yy"), x.Key.CdTurno, x.Sum(acs => acs.QtPecasVolume)),
                        DtInicioValidade = x.Key.DtInicioValidade,
                        DtProducao = x.Key.DtProducao,
                        CdTurno = x.Key.CdTurno,
                        DtValidade = x.First().DtValidade,
                        QtPecasVolume = x.Sum(s => s.QtPecasVolume),
                        QtPesoLiquido = x.Sum(s=>s.QtPesoLiquido)
                    }).OrderBy(x=>x.DtInicioValidade).ThenBy(x=>x.DtProducao).ThenBy(x=>x.CdTurno).ToList();
            }
        }

        [Description("tipoPalete")]
        public int IdTipoPalete { get; set; }

        /// <summary>
        /// Recupera o tipo do palete conforme o domínio
        /// </summary>
        public TipoPaleteEnum Tipo
        {
            // Any int is cast without validation, so an undefined number yields an enum value with
            // no named member.
            get { return (TipoPaleteEnum)IdTipoPalete; }
            set { IdTipoPalete = (int)value; }
        }

        [Description("ds_local_estoque")]
        public string DsLocalEstoque { get; set; }

        [Description("nm_item")]
        public string NmItem { get; set; }

        [Description("nm_abreviado")]
        public string NmItemAbreviado { get; set; }

        [Description("id_faixa")]
        public int IdFaixa { get; set; }

        /// <summary>
        /// The quantity fields that follow are decimals, while piece and box counts are ints.
        /// </summary>
        [Description("qtd_itens")]
        public decimal QtItens { get; set; }

        [Description("Qtd_Liberado")]
        public decimal QtLiberado { get; set; }

        [Description("Qtd_Bloqueado")]
        public decimal QtBloqueada { get; set; }

        [Description("Qtd_Baixado")]
        public decimal QtBaixado { get; set; }

        [Description("Qtd_Prevista")]
        public decimal QtPrevista { get; set; }

        [Description("Qtd_para_completar")]
        public decimal QtParaCompletar { get; set; }

        [Description("Peso_Prevista")]
        public decimal QtPesoPrevisto { get; set; }

        [Description("qt_pecas_volume")]
        public int QtPecasVolume { get; set; }

        [Description("qt_peso_bruto")]
        public decimal QtPesoBruto { get; set; }

        [Description("qt_peso_liquido")]
        public decimal QtPesoLiquido { get; set; }

        [Description("qt_tara_primaria")]
        public decimal QtPesoTaraPrimaria { get; set; }

        [Description("qt_tara_secundaria")]
        public decimal QtPesoTaraSecundaria { get; set; }

        [Description("qt_peso_producao")]
        public decimal QtPesoProducao { get; set; }

        [Description("qt_cx_consiste_embarque")]
        public int QtCaixaConsisteEmbarque { get; set; }

        [Description("qt_cx_consiste_recebimento")]
        public int QtCaixaConsisteRecebimento { get; set; }

        [Description("cd_plataforma")]
        public int? CdPlataforma { get; set; }

        [Description("cd_empresa_org")]
        public int CdEmpresaOrigem { get; set; }

        [Description("cd_filial_org")]
        public int CdFilialOrigem { get; set; }

        [Description("id_remessa_arm_exp")]
        public int IdRemessaArmExp { get; set; }

        [Description("id_finalidade_classe")]
        public int IdFinalidadeClasseItem { get; set; }

        public FinalidadeClasseEnum FinalidadeClasseItem
        {
            // Casts without validation, the same as Tipo and Status.
            get { return (FinalidadeClasseEnum)IdFinalidadeClasseItem; }
            set { IdFinalidadeClasseItem = (int)value; }
        }

        [Description("cd_und_med_transporte")]
        public string CdUnidadeMedidaTransporte { get; set; }

        [Description("id_controle_cb")]
        public int IdControleCB { get; set; }

        #endregion

        #region Metodos

        /// <summary>
        /// Recupera o código da barra do palete para WMS
        /// </summary>
        public string CdBarraPaleteRdz
        {
            // Keeps the last nine characters. For example, "000123456789" gives "123456789". A
            // null Codigo gives null. A code shorter than nine characters makes Substring throw
            // ArgumentOutOfRangeException.
            get { return Codigo?.Substring(Codigo.Length - 9); }
        }

        public string NmItemLabel
        {
            get
            {
                // Concatenation turns a null NmItem into an empty string. For example, item 12
                // with no name gives "12 - ".
                return CdItem + " - " + NmItem;
            }
        }

        public string DsLocalEstoqueLabel
        {
            get
            {
                // Builds "code - description", for example "3 - " when DsLocalEstoque is null.
                return string.Format("{0} - {1}", CdLocalEstoque, DsLocalEstoque);
            }
        }
        #endregion

        public Palete()
        {
            // Ensures Itens is never null after construction, which lets ItensAgrupados return a
            // list.
            Itens = new List<ControleEstoque>();
        }
    }
}
