using JALBEREX.Common;
using System;
using System.Collections.Generic;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Inspection item of a load order in a release flow, with the value entered and, for selection
    /// items, the values to choose from.
    /// </summary>
    public class ItemInspecaoOC
    {
        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }

        [Description("cd_filial")]
        public int CdFilial { get; set; }

        [Description("cd_ordem_cgt")]
        public int CdOrdemCgt { get; set; }

        [Description("cd_fluxo")]
        public int CdFluxo { get; set; }

        [Description("cd_item")]
        public int CdItem { get; set; }

        [Description("ds_item")]
        public string DsItem { get; set; }

        [Description("id_tipo_inspecao")]
        public int IdTipoInspecao { get; set; }

        [Description("id_selecao")]
        public int IdSelecao { get; set; }

        [Description("id_obrigatorio")]
        public int IdObrigatorio { get; set; }

        [Description("ds_valor")]
        public string DsValor { get; set; }

        [Description("dt_informada")]
        public DateTime? DtInformada { get; set; }

        /// <summary>
        /// Caption of the item on the inspection screen (7203): its code, marked when an answer is required.
        /// </summary>
        public string DsLabelSeq => IdObrigatorio == 1 ? CdItem + " *" : CdItem.ToString();

        /// <summary>
        /// Text of the item on the inspection screen (7203).
        /// </summary>
        public string DsLabelItem => DsItem;

        public EmbarqueLiberadoItemValor ItemValorSelecionado { get; set; }

        public List<EmbarqueLiberadoItemValor> lstItemValor { get; set; }
    }
}
