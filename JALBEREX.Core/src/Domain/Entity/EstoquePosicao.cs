/*
 * Holds one stock row of a position, filled from columns whose names equal the property names.
 * DataProducao and DataInicioValidade stay strings as the query sends them, so no date parsing or
 * culture applies here.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// A stock row of a position: pallet, item, dates and quantities, as the stock query names them.
    /// </summary>
    public class EstoquePosicao
    {
        [Description("LocalEstoque")]
        public string LocalEstoque { get; set; }

        [Description("Endereco")]
        public string Endereco { get; set; }

        [Description("DsItem")]
        public string DsItem { get; set; }

        [Description("CodBarraPalete")]
        public string CodBarraPalete { get; set; }

        [Description("CodPaleteAgrupador")]
        public string CodPaleteAgrupador { get; set; }

        [Description("DataProducao")]
        public string DataProducao { get; set; }

        [Description("DataInicioValidade")]
        public string DataInicioValidade { get; set; }

        /// <summary>
        /// Quantities are not nullable: PecasVolume and Turno are int and PesoLiquido is decimal.
        /// </summary>
        [Description("PecasVolume")]
        public int PecasVolume { get; set; }

        [Description("PesoLiquido")]
        public decimal PesoLiquido { get; set; }

        [Description("Turno")]
        public int Turno { get; set; }
    }
}
