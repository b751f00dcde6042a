/*
 * Holds an item code and name with sample, weight and average-weight figures, and renders them as
 * display text.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Palete Fisico da OC
    /// </summary>
    public class TipoPaleteFisico
    {
        [Description("cd_item")]
        public int CdItem { get; set; }
        [Description("nm_item")]
        public string NmItem { get; set; }
        [Description("qt_amostra")]
        public decimal QtAmostra { get; set; }
        [Description("qt_peso")]
        public decimal QtPeso { get; set; }
        [Description("qt_peso_medio")]
        public decimal QtPesoMedio { get; set; }

        /// <summary>
        /// Puts the average weight before the name, so 12.5 and Box give "12.5 KG - Box". The
        /// number follows the current culture, so the decimal separator may be a comma.
        /// </summary>
        public override string ToString()
        {
            return QtPesoMedio.ToString() + " KG - " + NmItem;
        }
    }
}
