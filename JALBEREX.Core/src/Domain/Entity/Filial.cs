using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Branch record mapped column by column. Each DescriptionAttribute names the source column,
    /// and an empty name means the property has no column of its own. Several columns are declared
    /// NULL but mapped to non-nullable Int32 or Decimal, so a missing value shows up here as 0, not
    /// null.
    /// </summary>
    public class Filial:IFilial
    {

        #region Campos

        /// <summary>
        /// ''[cd_empresa] NUMERIC(6,0) NOT NULL,
        /// </summary>
        [DescriptionAttribute("cd_empresa")]
        public Int32 CdEmpresa { get; set; }

        /// <summary>
        /// [cd_filial] NUMERIC(6,0) NOT NULL
        /// </summary>
        [DescriptionAttribute("cd_filial")]
        public Int32 Codigo { get; set; }

        /// <summary>
        /// [nm_filial] VARCHAR(100) NOT NULL,
        /// </summary>
        [DescriptionAttribute("nm_filial")]
        public String Nome { get; set; }

        /// <summary>
        /// [id_status_filial] CHAR(1) NULL
        /// </summary>
        [DescriptionAttribute("id_status")]
        public Int32 IdStatus { get; set; }

        /// <summary>
        /// [ds_ip_server_aplicacao] VARCHAR(20) NULL,
        /// </summary>
        [DescriptionAttribute("ds_ip_server_aplicacao")]
        public String DsServerAplicacao { get; set; }

        /// <summary>
        /// [ds_ip_server_dados] VARCHAR(20) NULL,
        /// </summary>
        [DescriptionAttribute("ds_ip_server_dados")]
        public String  DsServerBaseDados { get; set; }

        /// <summary>
        /// [nm_base_dados] varchar(20) NULL,
        /// </summary>
        [DescriptionAttribute("ds_nome_base_dados")]
        public string NmBaseDados { get; set; }

        /// <summary>
        /// [nm_database_link] varchar(20) NULL,
        /// </summary>
        [DescriptionAttribute("ds_database_link")]
        public String DsDataBaseLink { get; set; }

        /// <summary>
        /// [dd_conexao_base_dados] VARCHAR(100) NULL
        /// </summary>
        [DescriptionAttribute("")]
        public string DsConexaoDB { get; set; }

        /// <summary>
        /// [qt_dias_producao_futura] NUMERIC(9,0) NULL
        /// </summary>
        [DescriptionAttribute("qt_dias_producao_futura")]
        public Int32 QtProducaoFutura { get; set; }

        /// <summary>
        /// [id_controle_mp_rg] NUMERIC(9,0) NULL
        /// </summary>
        [DescriptionAttribute("id_controle_mp_rg")]
        public Int32 IdControleMpRG { get; set; }

        /// <summary>
        /// [id_controle_ins_rg] NUMERIC(9,0) NULL
        /// </summary>
        [DescriptionAttribute("id_controle_ins_rg")]
        public Int32 IdControleInsRG { get; set; }

        /// <summary>
        /// [id_controle_emb_rg] NUMERIC(9,0) NULL
        /// </summary>
        [DescriptionAttribute("id_controle_emb_rg")]
        public Int32 IdControleEmbRG { get; set; }

        /// <summary>
        /// [id_controle_prod_rg] NUMERIC(9,0) NULL
        /// </summary>
        [DescriptionAttribute("id_controle_prod_rg")]
        public Int32 IdControleProdRG { get; set; }

        /// <summary>
        /// [nr_base_cgc] NUMERIC(9,0) NULL,
        /// </summary>
        [DescriptionAttribute("nr_base_cgc")]
        public Int32 NrBaseCGC { get; set; }

        /// <summary>
        /// [nr_estab_filial_cgc] NUMERIC(9,0) NULL,
        /// </summary>
        [DescriptionAttribute("nr_estab_filial_cgc")]
        public Int32 NrEstabFilialCGC { get; set; }

        /// <summary>
        /// [nr_digito_estab_filial] NUMERIC(9,0) NULL,
        /// </summary>
        [DescriptionAttribute("nr_digito_estab_filial")]
        public Int32 NrDigitoEstabFilial { get; set; }

        /// <summary>
        /// [ds_razao_social] VARCHAR(100) NULL,
        /// </summary>
        [DescriptionAttribute("nm_razao_social")]
        public String DsRazaoSocial { get; set; }

        /// <summary>
        /// [nm_fantasia] VARCHAR(100) NULL,
        /// </summary>
        [DescriptionAttribute("nm_fantasia")]
        public String NmFantasia { get; set; }

        /// <summary>
        /// [nr_sif] VARCHAR(10) NULL,
        /// </summary>
        [DescriptionAttribute("nr_certificado_inspecao")]
        public Int32 NrSIF { get; set; }

        /// <summary>
        /// [cd_planta_fabril] NUMERIC (6,0) NULL,
        /// </summary>
        [DescriptionAttribute("")]
        public Int32 CdPlantaFabril { get; set; }

        /// <summary>
        /// [qt_dias_peso_medio_suino] NUMERIC(6,0) NULL,
        /// </summary>
        [DescriptionAttribute("qt_dias_peso_medio_suino")]
        public Int32 QtDiasPesoMedioSuino { get; set; }

        /// <summary>
        /// [qt_per_peso_medio_suino] NUMERIC(5,2) NULL,
        /// </summary>
        [DescriptionAttribute("qt_per_peso_medio_suino")]
        public Decimal QtPercentualPesoSuino { get; set; }

        /// <summary>
        /// [TipoEstoque] NUMERIC(3,0) NULL,
        /// </summary>
        [DescriptionAttribute("TipoEstoque")]
        public Int32 IdTipoEstoque { get; set; }
        /// <summary>
        /// Typed view over IdTipoEstoque with no storage of its own. The cast does not check the
        /// value, so a number with no matching TipoEstoque member comes back as that raw number.
        /// Writing this property overwrites IdTipoEstoque.
        /// </summary>
        public TipoEstoque TipoEstoque {
            get { return (TipoEstoque)IdTipoEstoque; }
            set { this.IdTipoEstoque = (int)value; }
        }


        /// <summary>
        /// [qt_lote_producao] NUMERIC(4,0) NULL,
        /// </summary>
        [DescriptionAttribute("qt_lote_producao")]
        public Int32 QtLoteProducao { get; set; }

        /// <summary>
        /// [nm_fantasia_alternativo] VARCHAR(20) NULL,
        /// </summary>
        [DescriptionAttribute("")]
        public String NmAlternativo { get; set; }

        /// <summary>
        /// [cd_local_estoque_embarque] numeric(3,0) NULL,
        /// </summary>
        [DescriptionAttribute("")]
        public Int32 CdLocalEstoqueEmbarque { get; set; }

        /// <summary>
        /// ,[cd_local_estoque_estorno_embarque] numeric(3,0) NULL,
        /// </summary>
        [DescriptionAttribute("")]
        public Int32 CdLocalEstoqueEstornoEmbarque { get; set; }

        /// <summary>
        /// [ControleImagensDB] NUMERIC(3,0) NULL,
        /// </summary>
        [DescriptionAttribute("IdControleImagensDB")]
        public Int32 IdControleImagensDB { get; set; }

        /// <summary>
        /// [id_digitacao_cb] NUMERIC(1,0) NULL,
        /// </summary>
        [DescriptionAttribute("id_digitacao_cb")]
        public Int32 IdDigitacaoCB { get; set; }

        /// <summary>
        /// [id_embarque_palete] NUMERIC(1,0) NULL,
        /// </summary>
        [DescriptionAttribute("id_embarque_palete")]
        public Int32 IdEmbarquePalete { get; set; }

        /// <summary>
        /// [qt_posicao_separacao] INT NULL,
        /// </summary>
        [DescriptionAttribute("qt_posicao_separacao")]
        public Int32 QtPosicaoSeparacao { get; set; }

        /// <summary>
        /// [IdRegraCD NUMERIC(1,0) NULL, Columns
        /// </summary>
        [DescriptionAttribute("id_ativa_regras_cd")]
        public Int32 IdRegraCD { get; set; }

        /// <summary>
        /// [IdFluxoContinuo] NUMERIC(1,0) NULL, Columns
        /// </summary>
        [DescriptionAttribute("id_fluxo_continuo")]
        public Int32 IdFluxoContinuo { get; set; }

        /// <summary>
        /// [qt_per_shelf_rcto] DECIMAL(5,2) NULL, Columns
        /// </summary>
        [DescriptionAttribute("qt_per_shelf_rcto")]
        public Decimal QtPercentShelfRcb { get; set; }

        /// <summary>
        /// [qt_per_shelf_devolucao] DECIMAL(5,2) NULL, Columns
        /// </summary>
        [DescriptionAttribute("qt_per_shelf_devolucao")]
        public Decimal QtPercentShelfDev { get; set; }

        /// <summary>
        /// [id_conferencia_visual] NUMERIC(1,0) NULL, Columns
        /// </summary>
        [DescriptionAttribute("id_conferencia_visual")]
        public Int32 IdConferenciaVisual { get; set; }


        /// <summary>
        /// qt_tempo_conexao int
        /// </summary>
        [DescriptionAttribute("qt_tempo_conexao")]
        public Int32 QtTempoConexao { get; set; }

        /// <summary>
        /// Used wherever a branch is shown as text, such as list items. Codigo 12 with Nome
        /// "Centro" gives "12 - Centro".
        /// </summary>
        public override string ToString()
        {
            // The "0" format prints Codigo as a plain integer with no group separators, whatever
            // the culture.
            return String.Format("{0:0} - {1}", Codigo, Nome);
        }
        #endregion

    }
}
