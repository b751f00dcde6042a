/*
 * Holds one criterion of a receiving inspection: properties tagged with Description column names,
 * two read-only display strings derived from them, and the lists of results and samples attached
 * to the criterion.
 */
using JALBEREX.Common;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DescriptionAttribute = JALBEREX.Common.DescriptionAttribute;

namespace JALBEREX.Core.Domain.Entity
{
    public class InspecaoRecebimentoCriterios
    {
        /// <summary>
        /// Description resolves to JALBEREX.Common.DescriptionAttribute through the using alias,
        /// not the System.ComponentModel one.
        /// </summary>
        [Description("CD_EMPRESA")]
        public int CdEmpresa { get; set; }

        [Description("CD_FILIAL")]
        public int CdFilial { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the calling member's name, supplied through CallerMemberName
        /// when no name is passed; nothing happens if no handler is attached.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        [Description("NR_SEQ_INSPECAO")]
        public int NrSeqInspecao { get; set; }

        [Description("CD_ITEM_CRITERIO")]
        public int CdItemCriterio { get; set; }

        [Description("DS_ITEM_CRITERIO")]
        public string DsItemCriterio { get; set; }
        /// <summary>
        /// Built on each read: CdItemCriterio 7 and DsItemCriterio "Cor" give "7 - Cor", and a null
        /// DsItemCriterio leaves "7 - ".
        /// </summary>
        public string DsItemDescricao { get { return CdItemCriterio.ToString() + " - " + DsItemCriterio; } }

        [Description("CD_ITEM")]
        public int CdItem { get; set; }

        [Description("ID_RPT_INSPECAO")]
        public int IdRptInspecao { get; set; }

        [Description("VL_RPT_INSPECAO")]
        public string VlRptInspecao { get; set; }

        [Description("VL_RESULTADO")]
        public string VlResultado { get; set; }

        [Description("NM_APRESENTACAO")]
        public string NmApresentacao { get; set; }

        public string DsAmostras
        {
            get
            {
                // Null and empty lists both fall through to the no-sample text; three samples give
                // "3 Amostras informadas".
                if (Amostras != null && Amostras?.Count != 0)
                    return Amostras.Count.ToString() + " Amostras informadas";

                return "Nenhuma Amostra Informada";
            }
        }

        public bool WasDataUpdated { get; set; }
        public List<InspecaoCriterioResultado> Resultados { get; set; }
        public List<InspecaoItemAmostragem> Amostras { get; set; }
        public InspecaoCriterioResultado ResultadoSelecionado { get; set; }
    }
}
