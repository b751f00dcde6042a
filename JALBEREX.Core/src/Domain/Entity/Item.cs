/*
 * Holds the full record of an item for a company and branch. This covers classification codes with
 * their names, units, packaging weights and piece counts, barcodes, tolerances, pallet and
 * shelf-life settings, and temperature limits. TipoPeso, TipoApontamento, IdDataProducao and
 * FinalidadeClasse read and write an int code through a cast, while IdTipoValidade stores its enum
 * directly. NmItemLabel is the only text built from other properties.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class Item
    {
        #region "Properties"

        /// <summary>
        /// Company, branch and an item code under cd_item also appear in ItemFaixa, ItemPeso and
        /// InventarioDetalhe.
        /// </summary>
        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }

        [Description("cd_filial")]
        public int CdFilial { get; set; }

        [Description("cd_item")]
        public int Codigo { get; set; }

        [Description("nm_item")]
        public string Nome { get; set; }

        [Description("ds_item")]
        public string Descricao { get; set; }

        [Description("id_situacao")]
        public int IdSituacao { get; set; }

        [Description("cd_unidade_medida")]
        public string CdUnidMedida { get; set; }

        [Description("ds_unidade_medida")]
        public string DsUnidMedida { get; set; }

        /// <summary>
        /// Grupo, subgrupo, classe and subclasse each pair an int code with a name. NmSubClasse is
        /// the one name without a Description entry.
        /// </summary>
        [Description("cd_grupo_item")]
        public int CdGrupo { get; set; }

        [Description("nm_grupo")]
        public string NmGrupo { get; set; }

        [Description("cd_subgrupo_item")]
        public int CdSubGrupo { get; set; }

        [Description("nm_subgrupo")]
        public string NmSubGrupo { get; set; }

        [Description("cd_classe_item")]
        public int CdClasse { get; set; }

        [Description("nm_classe")]
        public string NmClasse { get; set; }

        [Description("cd_subclasse_produto")]
        public int CdSubClasse { get; set; }

        [Description("")]
        public string NmSubClasse { get; set; }

        [Description("nm_abreviado")]
        public string NmAbreviado { get; set; }

        /// <summary>
        /// The minimum and maximum quantities are stored as given, with no check that one is not
        /// above the other.
        /// </summary>
        [Description("qt_minimo")]
        public decimal QtMinimo { get; set; }

        [Description("qt_maxima")]
        public decimal QtMaximo { get; set; }

        [Description("qt_taxa_conversao")]
        public decimal QtTaxaConversao { get; set; }

        [Description("id_tipo_peso")]
        public int IdTipoPeso { get; set; }
        /// <summary>
        /// Casts IdTipoPeso to and from TipoPesoEnum and has no storage of its own. An int with no
        /// matching member is kept unchanged and simply has no named value.
        /// </summary>
        public TipoPesoEnum TipoPeso
        {
            get { return (TipoPesoEnum)IdTipoPeso; }
            set { IdTipoPeso = (int)value; }
        }

        [Description("cd_negocio")]
        public int CdNegocio { get; set; }

        [Description("nm_negocio")]
        public string NmNegocio { get; set; }

        [Description("cd_marca_produto")]
        public int CdMarca { get; set; }

        [Description("nm_marca")]
        public string NmMarca { get; set; }

        [Description("cd_tipo_embalagem")]
        public int CdTipoEmbalagem { get; set; }

        [Description("nm_tipo_embalagem")]
        public string NmTipoEmbalagem { get; set; }

        /// <summary>
        /// Primary and secondary packaging each pair a decimal weight with an int piece count.
        /// </summary>
        [Description("qt_peso_eml_primaria")]
        public decimal QtPesoEmlPrimaria { get; set; }

        [Description("qt_peca_eml_primaria")]
        public int QtPecaEmlPrimaria { get; set; }

        [Description("qt_peso_eml_secundaria")]
        public decimal QtPesoEmlSecundaria { get; set; }

        [Description("qt_peca_eml_secundaria")]
        public int QtPecaEmbSecundaria { get; set; }

        [Description("cd_destino_final")]
        public int CdDestinoFinal { get; set; }

        [Description("nr_especificacao")]
        public string DsNumeroEspecificacao { get; set; }

        [Description("cd_tipo_aclimatacao")]
        public int CdTipoAclimatacao { get; set; }

        [Description("nm_tipo_aclimatacao_pro")]
        public string DsTipoAclimatacaoPro { get; set; }

        [Description("dt_atualizacao")]
        public DateTime DtAtualizacao { get; set; }

        [Description("id_usuario")]
        public string CdUsuario { get; set; }

        [Description("cd_dcr_nac_produto_exp")]
        public int CdDrsNacItemExp { get; set; }

        /// <summary>
        /// Barcodes are ulong, which holds up to twenty decimal digits. Thirteen- and
        /// fourteen-digit codes fit, negatives cannot be stored, and an unset code holds zero.
        /// </summary>
        [Description("nr_ean13")]
        public ulong Ean13 { get; set; }

        [Description("nr_dum14")]
        public ulong Dum14 { get; set; }

        /// <summary>
        /// The lower and upper tolerances are stored as given. This class does not compare them
        /// with each other or with any weight.
        /// </summary>
        [Description("qt_tolerancia_inferior")]
        public decimal QtToleranciaInferior { get; set; }

        [Description("qt_tolerancia_superior")]
        public decimal QtToleranciaSuperior { get; set; }

        [Description("qt_peso_adicional")]
        public decimal QtPesoAdicional { get; set; }

        /// <summary>
        /// QtItemPalete is decimal, while pallet counts further down, such as QtDatasPalete, are
        /// int.
        /// </summary>
        [Description("qt_item_palete")]
        public decimal QtItemPalete { get; set; }

        [Description("nr_ean13_cliente")]
        public ulong Ean13Cliente { get; set; }

        [Description("nr_dum14_cliente")]
        public ulong Dum14Cliente { get; set; }

        [Description("qt_tara_vp")]
        public decimal QtTaraVP { get; set; }

        [Description("cd_tunel_entrada")]
        public int CdTunelEntrada { get; set; }

        [Description("cd_tampadora")]
        public int CdTampadora { get; set; }

        [Description("cd_paletizacao")]
        public int CdPaletizacao { get; set; }

        [Description("qt_per_diferenca_peso_rcto")]
        public decimal QtPerDiferencaPesoRcto { get; set; }

        [Description("id_controle_cb")]
        public int IdControleCB { get; set; }

        [Description("qt_unidades_apontar")]
        public int QtUnidadesApontar { get; set; }

        [Description("id_tipo_apontamento")]
        public int IdTipoApontamento { get; set; }
        /// <summary>
        /// Typed view over IdTipoApontamento, using the same two-way cast as TipoPeso.
        /// </summary>
        public TipoApontamento TipoApontamento
        {
            get { return (TipoApontamento)IdTipoApontamento; }
            set { IdTipoApontamento = (int)value; }
        }

        [Description("qt_prazo_validade")]
        public decimal DtPrazoValidade { get; set; }

        /// <summary>
        /// Unlike the other enum values, this one is stored directly as ItemTipoValidade, with no
        /// separate int property behind it.
        /// </summary>
        [Description("id_tipo_validade")]
        public ItemTipoValidade IdTipoValidade { get; set; }

        [Description("ds_mascara_validade")]
        public string DsMascaraValidade { get; set; }

        [Description("cd_funcao_lote")]
        public int CdFuncaoLote { get; set; }

        [Description("peso_minimo_vp")]
        public decimal QtPesoMinimoVP { get; set; }

        [Description("peso_maximo_vp")]
        public decimal QtPesoMaximoVP { get; set; }

        /// <summary>
        /// Nullable, so an item without a number keeps null rather than zero.
        /// </summary>
        [Description("nr_sif_item")]
        public int? NrSIF { get; set; }

        /// <summary>
        /// Declared as sbyte, which limits this value to -128 through 127.
        /// </summary>
        [Description("id_gera_estoque")]
        public sbyte IdGeraEstoque { get; set; }

        [Description("id_msg_paletizacao")]
        public int IdExibeMsgApontarNaPaletizacao { get; set; }

        /// <summary>
        /// The int code is idDataProducao with a lowercase i, and IdDataProducao below is the enum
        /// view over it. C# treats them as separate members, so mixing them up still compiles but
        /// reads the other type.
        /// </summary>
        [Description("id_data_producao")]
        public int idDataProducao { get; set; }
        public DataProducaoEnum IdDataProducao
        {
            get { return (DataProducaoEnum)idDataProducao; }
            set { idDataProducao = (int)value; }
        }

        [Description("cd_tipo_eml_secundaria")]
        public int CdTipoEmbalagemSecundaria { get; set; }

        [Description("ds_tipo_eml_secundaria")]
        public string DsTipoEmbalagemSecundaria { get; set; }

        [Description("id_vol_eml_secundaria")]
        public int IdQtItemEmbSecundaria { get; set; }

        /// <summary>
        /// The freezing hours and the two expiry-alert values are plain ints with no range check
        /// here.
        /// </summary>
        [Description("qt_horas_congelamento")]
        public int QtHoraCongelamento { get; set; }

        [Description("qt_dias_alerta_vencimento")]
        public int QtDiasAlertaVencimento { get; set; }

        [Description("qt_vezes_alerta_vencimento")]
        public int QtVezesAlertaVencimento { get; set; }

        [Description("id_apontamento_consumo")]
        public int IdApontamentoConsumo { get; set; }

        [Description("cd_und_med_transporte")]
        public string CdUnidadeMedTransporte { get; set; }

        [Description("id_data_abate")]
        public int IdDataAbate { get; set; }

        [Description("id_paletiza_sequestro")]
        public int IdPaletizaSequestro { get; set; }

        [Description("id_paletiza_mes")]
        public int IdPaletizaMes { get; set; }

        [Description("qt_datas_palete")]
        public int QtDatasPalete { get; set; }

        [Description("id_finalidade_classe")]
        public int IdFinalidadeClasse { get; set; }
        /// <summary>
        /// Typed view over IdFinalidadeClasse, cast in both directions.
        /// </summary>
        public FinalidadeClasseEnum FinalidadeClasse
        {
            get { return (FinalidadeClasseEnum)IdFinalidadeClasse; }
            set { IdFinalidadeClasse = (int)value; }
        }

        [Description("id_fracionar_peso")]
        public int IdFracionarPeso { get; set; }

        [Description("id_origem_validade")]
        public int IdOrigemValidade { get; set; }

        [Description("qt_caixas_shipping")]
        public int QtCaixasShipping { get; set; }

        [Description("qt_peso_lote")]
        public decimal QtPesoLote { get; set; }

        [Description("id_mistura_lote")]
        public int IdMisturaLote { get; set; }

        [Description("id_mistura_Shipping")]
        public int IdMisturaShipping { get; set; }

        [Description("qt_cx_consiste_embarque")]
        public int QtCaixaConsisteEmbarque { get; set; }

        [Description("qt_cx_consiste_recebimento")]
        public int QtCaixaConsisteRecebimento { get; set; }

        [Description("id_relevante")]
        public int IdRelevante { get; set; }

        /// <summary>
        /// Nullable, so an unset limit stays null instead of reading as zero. The class does not
        /// check that the minimum is below the maximum.
        /// </summary>
        [Description("qt_temp_minima")]
        public decimal? QtTemperaturaMinima { get; set; }

        [Description("qt_temp_maxima")]
        public decimal? QtTemperaturaMaxima { get; set; }

        [Description("id_checa_primaria")]
        public string IdChecaPrimaria { get; set; }
        #endregion

        #region "Helpers"

        public string NmItemLabel
        {
            // Concatenates the code, " - " and Nome. A null Nome adds nothing, so code 42 with no
            // name gives "42 - ", the same shape as InventarioDetalhe.NmItemLabel.
            get { return Codigo.ToString() + " - " + Nome; }
        }

        #endregion
    }
}
