/*
 * Describes one weight band of an item, keyed by company, branch, item code and band number, with
 * a minimum, maximum and standard weight. InventarioDetalhe holds one of these in its ItemFaixa
 * property.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Core.Domain.Entity
{
    public class ItemFaixa
    {
        #region "Properties"

        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }

        [Description("cd_filial")]
        public int CdFilial { get; set; }

        [Description("cd_item")]
        public int CdItem { get; set; }

        [Description("id_faixa")]
        public int IdFaixa { get; set; }

        /// <summary>
        /// The three weights are stored as given, and nothing here keeps the standard between the
        /// minimum and the maximum.
        /// </summary>
        [Description("qt_peso_minimo_faixa")]
        public decimal QtPesoMinimo { get; set; }

        [Description("qt_peso_maximo_faixa")]
        public decimal QtPesoMaximo { get; set; }

        [Description("qt_peso_padrao_faixa")]
        public decimal QtPesoPadrao { get; set; }

        #endregion
    }
}
