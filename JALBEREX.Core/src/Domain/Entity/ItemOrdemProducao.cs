/*
 * Carries one item line of a production order, keyed by the long NrOrdem and SqOrdem, with item
 * code and name, production date, decimal real, planned and remaining quantities, unit of measure
 * and group, subgroup and class codes. The last five properties hold an optional consumption
 * entry: a nullable quantity, deposit and reason code, plus deposit description and user text. The
 * class does not derive QtSaldoProduzir from QtPlanejada and QtReal; each value is stored as
 * given.
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class ItemOrdemProducao
    {
        [Description("NumeroOrdem")]
        public long NrOrdem { get; set; }

        [Description("SeqOrdem")]
        public int SqOrdem { get; set; }

        [Description("CodigoItem")]
        public int CdItem { get; set; }

        [Description("NomeItem")]
        public string NmItem { get; set; }

        [Description("DataProducao")]
        public DateTime DtProducao { get; set; }

        [Description("QuantidadeReal")]
        public decimal QtReal { get; set; }

        [Description("SaldoProduzir")]
        public decimal QtSaldoProduzir { get; set; }

        [Description("QuantidadePlanejada")]
        public decimal QtPlanejada { get; set; }

        [Description("UnidadeMedida")]
        public string CdUnidadeMedida { get; set; }

        [Description("ControleCB")]
        public int IdControleCB { get; set; }

        [Description("GrupoItem")]
        public int CdGrupoItem { get; set; }

        [Description("SubGrupoItem")]
        public int CdSubGrupoItem { get; set; }

        [Description("ClasseItem")]
        public int CdClasseItem { get; set; }

        [Description("QuantidadeConsumo")]
        public decimal? QtConsumo { get; set; }

        [Description("codigoDeposito")]
        public int? CdDeposito { get; set; }

        [Description("DescDeposito")]
        public string DsDeposito { get; set; }

        [Description("codigoMotivo")]
        public int? CdMotivo { get; set; }

        [Description("codigoUsuario")]
        public string CdUsuario { get; set; }
    }
}
