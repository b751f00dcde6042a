using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Item line of an EDI, with the allowed weight range per box.
    /// </summary>
    public class EdiItem
    {
        /// <summary>
        /// Codigo do item
        /// </summary>
        [Description("cd_item")]
        public string Codigo { get; set; }

        /// <summary>
        /// Nome do item
        /// </summary>
        [Description("nm_item")]
        public string Nome { get; set; }

        /// <summary>
        /// Peso minino de cada caixa
        /// </summary>
        [Description("qt_minimo")]
        public decimal QtPesoMinimo { get; set; }

        /// <summary>
        /// Peso máximo de cada caixa
        /// </summary>
        [Description("qt_maxima")]
        public decimal QtPesoMaximo { get; set; }

        /// <summary>
        /// Codigo do EAN13 para vincular os labels e impressoes sobre o item
        /// </summary>
        [Description("nr_ean13")]
        public string NrEan13 { get; set; }
    }
}
