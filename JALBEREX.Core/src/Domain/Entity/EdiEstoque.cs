using JALBEREX.Common;
using System;
using System.Text.Json.Serialization;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Volume para cada item EDI
    /// </summary>
    public class EdiEstoque
    {
        // Itens da chave.

        /// <summary>
        /// Codigo da ordem
        /// </summary>
        [JsonIgnore]
        [Description("cd_ordem_cgt")]
        public long? CdOrdemCgt { get; set; }

        /// <summary>
        /// Codigo da ordem de carga / cliente
        /// </summary>
        [JsonIgnore]
        [Description("cd_ordem_carga")]
        public long? CdOrdemCarga { get; set; }

        /// <summary>
        /// Nota Fiscal
        /// </summary>
        [JsonIgnore]
        [Description("cd_nota_fiscal")]
        public long CdNotaFiscal { get; set; } = 0;

        /// <summary>
        /// Nota Fiscal
        /// </summary>
        [JsonIgnore]
        [Description("cd_serie")]
        public string CdSerie { get; set; }

        /// <summary>
        /// Numero do item de EDI
        /// </summary>
        [Description("nr_item_ordem_carga")]
        public int NrItemOrdemCarga { get; set; } = 0;

        // Dados do volume/caixa.

        /// <summary>
        /// Codigo do item
        /// </summary>
        [Description("cd_item")]
        public string CdItem { get; set; }

        /// <summary>
        /// Codigo do palete de criacao do volume
        /// </summary>
        [Description("cd_palete")]
        public string NrPalete { get; set; }

        /// <summary>
        /// Codigo do volume/caixa completo
        /// </summary>
        [Description("cd_caixa")]
        public string NrCaixa { get; set; }

        /// <summary>
        /// Codigo do turno de producao
        /// </summary>
        [Description("cd_turno")]
        public int? CdTurnoProducao { get; set; }

        /// <summary>
        /// Data de produção do frigorífico. Quando vazio, usar a data de produção da ordem
        /// </summary>
        [Description("dt_fabricacao")]
        public DateTime? DtFabricacao { get; set; }

        /// <summary>
        /// Validade do produto. Quando vazio, obter da validade do item
        /// </summary>
        [Description("dt_validade")]
        public DateTime? DtValidade { get; set; }

        /// <summary>
        /// Unidade de medida da embalagem do caixa
        /// </summary>
        [Description("cd_und_medida_volume")]
        public string CdUndMedidaVolume { get; set; }

        /// <summary>
        /// Quantidade de caixas do palete.
        /// </summary>
        [Description("qt_volume")]
        public int QtCaixas { get; set; }

        /// <summary>
        /// Peso líquido do caixa
        /// </summary>
        [Description("qt_peso_liquido_item")]
        public decimal QtPesoLiquido { get; set; }

        /// <summary>
        /// Peso Bruto do caixa.
        /// </summary>
        [Description("qt_peso_bruto_item")]
        public decimal QtPesoBruto { get; set; }

        /// <summary>
        /// Tara Primaria
        /// </summary>
        [Description("qt_tara_primaria")]
        public decimal? QtTaraPrimaria { get; set; }

        /// <summary>
        /// Tara Secundária
        /// </summary>
        [Description("qt_tara_secundaria")]
        public decimal? QtTaraSecundaria { get; set; }

        /// <summary>
        /// Quantidade de peças da embalagem secundária
        /// </summary>
        [Description("qt_pecas_eml_secundaria")]
        public decimal? QtPecasEmlSecundaria { get; set; }

        /// <summary>
        /// Codigo do motivo da embalagem inadequada (segregação)
        /// </summary>
        [Description("cd_motivo_segregacao")]
        public int? CdMotivoSegregacao { get; set; }

        /// <summary>
        /// Codigo do motivo da indicacao do frigorifico
        /// </summary>
        [Description("cd_motivo_direcional")]
        public int? CdMotivoDirecional { get; set; }

        /// <summary>
        /// Numero SIF da planta frigorifica
        /// </summary>
        [Description("nr_sif")]
        public int? NrSifProdutor { get; set; }

        /// <summary>
        /// Codigo da empresa de criacao do volume.
        /// </summary>
        [Description("cd_empresa_producao")]
        public int CdEmpresaProducao { get; set; }

        /// <summary>
        /// Codigo do filial de criacao do volume.
        /// </summary>
        [Description("cd_filial_producao")]
        public int CdFilialProducao { get; set; }

        /// <summary>
        /// Código CSN [PME-7165]
        /// </summary>
        [Description("nr_csn")]
        public string NrCsn { get; set; }

        /// <summary>
        /// Lote interno
        /// </summary>
        [Description("nr_lote_interno")]
        public string NrLoteInterno { get; set; }

        /// <summary>
        /// Lote do fornecedor
        /// </summary>
        [Description("nr_lote_producao")]
        public int? NrLoteProducao { get; set; }

        /// <summary>
        /// Shipping Mark
        /// </summary>
        [Description("nr_shipping_mark")]
        public string NrShippingMark { get; set; }

        /// <summary>
        /// Rotulo do produto [ PME-7329 ]
        /// </summary>
        [Description("ds_rotulo")]
        public string DsRotuloProduto { get; set; }

        /// <summary>
        /// Vincula a nota fiscal de retorno de industrialização com a nota fiscal de origem
        /// </summary>
        [Description("cd_nota_referencia")]
        public long? CdNotaReferencia { get; set; }

        /// <summary>
        /// Serie da Nota fiscal de origem
        /// </summary>
        [Description("cd_serie_referencia")]
        public string CdSerieReferencia { get; set; }
    }
}
