using JALBEREX.Common;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Shipment record of an EDI: header data plus item, segregation, stock and forecast lists,
    /// each starting empty rather than null.
    /// </summary>
    public class Edi
    {
        #region [Dados Gerais]

        /// <summary>
        /// Codigo da ordem
        /// </summary>
        [Description("cd_ordem_cgt")]
        public long? CdOrdemCgt { get; set; }

        /// <summary>
        /// Codigo da ordem de carga / cliente
        /// </summary>
        [Description("cd_ordem_carga")]
        public long? CdOrdemCarga { get; set; }

        /// <summary>
        /// Nota Fiscal
        /// </summary>
        [Description("cd_nota_fiscal")]
        public long? CdNotaFiscal { get; set; }

        /// <summary>
        /// Nota Fiscal
        /// </summary>
        [Description("cd_serie")]
        public string CdSerie { get; set; }

        /// <summary>
        /// Codigo do EDI recebido
        /// </summary>
        [Description("cd_edi")]
        public int? CdEdi { get; set; }

        /// <summary>
        /// Tipo da interface
        /// </summary>
        [Description("id_tipo_interface")]
        public string IdTipoInterface { get; set; }

        /// <summary>
        /// Cnpj do emissor
        /// </summary>
        [Description("nr_cnpj_emissor")]
        public string NrCnpjEmissor { get; set; }

        /// <summary>
        /// Cnpj do fornecedor
        /// </summary>
        [Description("nr_cnpj_fornecedor")]
        public string NrCnpjFornecedor { get; set; }

        /// <summary>
        /// Mensagem
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        [Description("ds_mensagem")]
        public string DsMensagem { get; set; }

        /// <summary>
        /// Usuario
        /// </summary>
        [JsonIgnore]
        [Description("cd_usuario")]
        public string CdUsuario { get; set; }

        /// <summary>
        /// Dt Embarque
        /// </summary>
        [Description("dt_embarque")]
        public DateTime? DtEmbarque { get; set; }

        /// <summary>
        /// Nome do Navio
        /// </summary>
        [Description("nm_navio")]
        public string NmNavio { get; set; }

        /// <summary>
        /// Nome do Armador
        /// </summary>
        [Description("nm_armador")]
        public string NmArmador { get; set; }

        /// <summary>
        /// Nr Lacre Armador
        /// </summary>
        [Description("nr_lacre_armador")]
        public string NrLacreArmador { get; set; }

        /// <summary>
        /// Nr Booking
        /// </summary>
        [Description("nr_booking")]
        public string NrBooking { get; set; }
        
        /// <summary>
        /// Modalidade
        /// </summary>
        [Description("ds_modalidade")]
        public string DsModalidade { get; set; }

        #endregion [Dados Gerais]

        /// <summary>
        /// Itens de EDI
        /// </summary>
        public List<EdiItem> Itens { get; set; } = new List<EdiItem>();

        /// <summary>
        /// Segregaçao para o item
        /// </summary>
        public List<EdiMotivoQualidade> Segregracao { get; set; } = new List<EdiMotivoQualidade>();

        /// <summary>
        /// Volumes de estoque do EDI
        /// </summary>
        public List<EdiEstoque> Estoque { get; set; } = new List<EdiEstoque>();

        /// <summary>
        /// Previsão de cargas para o item
        /// </summary>
        public List<EdiPrevisaoOrdem> PrevisaoOrdem { get; set; } = new List<EdiPrevisaoOrdem>();
    }
}
