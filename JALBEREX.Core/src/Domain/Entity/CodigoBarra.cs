using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.Enum;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class CodigoBarra
    {
        /// <summary>
        /// Gets or Sets CdEmpresa.
        /// </summary>
        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }

        /// <summary>
        /// Gets or Sets CdFilial.
        /// </summary>
        [Description("cd_filial")]
        public int CdFilial { get; set; }

        /// <summary>
        /// Gets or Sets CdBarraVolume.
        /// </summary>
        [Description("cd_barra_volume")]
        public string CdBarraVolume { get; set; }

        /// <summary>
        /// Gets or Sets CdItem.
        /// </summary>
        [Description("cd_item")]
        public int CdItem { get; set; }

        /// <summary>
        /// Gets or Sets DtInicioValidade.
        /// </summary>
        [Description("dt_inicio_validade")]
        public DateTime DtInicioValidade { get; set; }

        /// <summary>
        /// Gets or Sets DtProducao.
        /// </summary>
        [Description("dt_producao")]
        public DateTime DtProducao { get; set; }

        /// <summary>
        /// Gets or Sets CdTurno.
        /// </summary>
        [Description("cd_turno")]
        public int CdTurno { get; set; }

        /// <summary>
        /// Gets or Sets DtValidade.
        /// </summary>
        [Description("dt_validade")]
        public DateTime DtValidade { get; set; }

        /// <summary>
        /// Gets or Sets IdPlanoProducao.
        /// </summary>
        [Description("id_plano_producao")]
        public int IdPlanoProducao { get; set; }

        /// <summary>
        /// Gets or Sets IdMartelo.
        /// </summary>
        [Description("id_martelo")]
        public string IdMartelo { get; set; }

        /// <summary>
        /// Gets or Sets IdStatus.
        /// </summary>
        [Description("id_status")]
        public int IdStatus { get; set; }

        /// <summary>
        /// Gets or Sets CdOrdemProducao.
        /// </summary>
        [Description("nr_ordem_producao")]
        public int? CdOrdemProducao { get; set; }

        /// <summary>
        /// Gets or Sets IdEnvioVp.
        /// </summary>
        [Description("")]
        public int IdEnvioVp { get; set; }

        /// <summary>
        /// Gets or Sets DsTerminalOrigem.
        /// </summary>
        [Description("ds_terminal_origem")]
        public string DsTerminalOrigem { get; set; }

        /// <summary>
        /// Gets or Sets DsTerminalDestino.
        /// </summary>
        [Description("ds_terminal_destino")]
        public string DsTerminalDestino { get; set; }

        /// <summary>
        /// Gets or Sets QtPecasVolume.
        /// </summary>
        [Description("")]
        public int QtPecasVolume { get; set; }

        /// <summary>
        /// Gets or Sets QtPesoLiquido.
        /// </summary>
        [Description("qt_peso_liquido")]
        public decimal QtPesoLiquido { get; set; }

        /// <summary>
        /// Gets or Sets QtPesoBruto.
        /// </summary>
        [Description("qt_peso_bruto")]
        public decimal QtPesoBruto { get; set; }

        /// <summary>
        /// Gets or Sets QtPesoProducao.
        /// </summary>
        [Description("qt_peso_producao")]
        public decimal QtPesoProducao { get; set; }

        /// <summary>
        /// Gets or Sets CdPlataforma.
        /// </summary>
        [Description("")]
        public int? CdPlataforma { get; set; }

        /// <summary>
        /// Gets or Sets NrLoteInterno.
        /// </summary>
        [Description("nr_lote_interno")]
        public string NrLoteInterno { get; set; }

        /// <summary>
        /// Gets or Sets QuantidadeImpressao.
        /// </summary>
        [Description("orgao")]
        public int QuantidadeImpressao { get; set; }

        /// <summary>
        /// Gets or Sets IdTipoPeso.
        /// </summary>
        public int IdTipoPeso { get; set; }

        /// <summary>
        /// Gets or Sets TipoPeso.
        /// </summary>
        public TipoPesoEnum TipoPeso { get => (TipoPesoEnum)IdTipoPeso; set => IdTipoPeso = (int)value; }
        
        /// <summary>
        /// Gets or Sets NrLoteProducao.
        /// </summary>
        [Description("nr_lote_producao")]
        public int? NrLoteProducao { get; set; }

        /// <summary>
        /// Gets or Sets NrShippingMark.
        /// </summary>
        [Description("nr_shipping_mark")]
        public string NrShippingMark { get; set; }

        /// <summary>
        /// Gets or Sets CdBarraPalete.
        /// </summary>
        public string CdBarraPalete { get; set; }

        /// <summary>
        /// Gets or Sets DsConexaoImpressora.
        /// </summary>
        public string DsConexaoImpressora { get; set; }

        /// <summary>
        /// Gets or Sets CdUsuario.
        /// </summary>
        public string CdUsuario { get; set; }

        /// <summary>
        /// Gets or Sets Etiqueta.
        /// </summary>
        public Etiqueta Etiqueta { get; set; }

        /// <summary>
        /// Gets or Sets CdTipoEtiqueta.
        /// </summary>
        [Description("cd_tipo_etiqueta")]
        public int CdTipoEtiqueta { get; set; }

        /// <summary>
        /// Gets or Sets TipoEtiqueta.
        /// </summary>
        public TipoEtiquetaEnum TipoEtiqueta { get => (TipoEtiquetaEnum)CdTipoEtiqueta; set => CdTipoEtiqueta = (int)value; }
        
        /// <summary>
        /// Gets or Sets Item.
        /// </summary>
        public Item Item { get; set; }

        /// <summary>
        /// Gets or Sets NrSifTerminal.
        /// </summary>
        public int? NrSifTerminal { get; set; }

        /// <summary>
        /// Gets or Sets CdPrograma.
        /// </summary>
        public string CdPrograma { get; set; }

        /// <summary>
        /// Gets or Sets DtAbateTerminal.
        /// </summary>
        public DateTime? DtAbateTerminal { get; set; }

        /// <summary>
        /// Gets or Sets DtProducaoTerminal.
        /// </summary>
        public DateTime? DtProducaoTerminal { get; set; }

        /// <summary>
        /// Gets or Sets CdTurnoTerminal.
        /// </summary>
        public int? CdTurnoTerminal { get; set; }

        /// <summary>
        /// Gets or Sets IdMarteloTerminal.
        /// </summary>
        public string IdMarteloTerminal { get; set; }


        /// <summary>
        /// Gets or Sets CdRastreabilidade.
        /// </summary>
        public int? CdRastreabilidade { get; set; }

        /// <summary>
        /// Gets or Sets IdImprimeEtqEspelho.
        /// </summary>
        public int? IdImprimeEtqEspelho { get; set; }

        
        /// <summary>
        /// Gets or Sets DtInicioEmbalagem.
        /// </summary>
        public DateTime? DtInicioEmbalagem { get; set; }
    }
}
