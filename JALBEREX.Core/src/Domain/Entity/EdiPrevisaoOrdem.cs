/*
 * Carries one item line: order, invoice and series keys, then item code, production and validity
 * date ranges, the producing company and branch, a box count and net and gross weights.
 */
using System;
using System.Text.Json.Serialization;
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class EdiPrevisaoOrdem
    {
        /// <summary>
        /// JsonIgnore makes System.Text.Json skip this property on both writing and reading. The
        /// same holds for CdNotaFiscal and CdSerie, so after deserializing they stay null, 0 and
        /// null.
        /// </summary>
        [JsonIgnore]
        [DescriptionAttribute("cd_ordem_carga")]
        public long? CdOrdemCarga { get; set; }

        [JsonIgnore]
        [DescriptionAttribute("cd_nota_fiscal")]
        public long CdNotaFiscal { get; set; }

        [JsonIgnore]
        [DescriptionAttribute("cd_serie")]
        public string CdSerie { get; set; }

        [DescriptionAttribute("nr_item_ordem_carga")]
        public int NrItemOrdemCarga { get; set; }

        [DescriptionAttribute("cd_item")]
        public string CdItem { get; set; }

        /// <summary>
        /// The four date bounds are nullable, so an unset bound stays null rather than
        /// DateTime.MinValue.
        /// </summary>
        [DescriptionAttribute("dt_fabricacao_inicio")]
        public DateTime? DtFabricacaoInicio { get; set; }

        [DescriptionAttribute("dt_fabricacao_fim")]
        public DateTime? DtFabricacaoFim { get; set; }

        [DescriptionAttribute("dt_validade_inicio")]
        public DateTime? DtValidadeInicio { get; set; }

        [DescriptionAttribute("dt_validade_fim")]
        public DateTime? DtValidadeFim { get; set; }

        [DescriptionAttribute("cd_empresa_producao")]
        public int CdEmpresaProducao { get; set; }
        
        [DescriptionAttribute("cd_filial_producao")]
        public int CdFilialProducao { get; set; }

        /// <summary>
        /// QtCaixas carries the tag qt_volume, and the two weights carry tags ending in _item,
        /// which their property names lack.
        /// </summary>
        [DescriptionAttribute("qt_volume")]
        public int QtCaixas { get; set; }

        [DescriptionAttribute("qt_peso_liquido_item")]
        public decimal QtPesoLiquido { get; set; }

        [DescriptionAttribute("qt_peso_bruto_item")]
        public decimal QtPesoBruto { get; set; }
    }
}
