/*
 * Holds the net, gross and production weights of one item, keyed by company, branch and item code.
 * Each weight is a decimal with a Description name.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Core.Domain.Entity
{
    public class ItemPeso
    {
        #region "Properties"

        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }

        [Description("cd_filial")]
        public int CdFilial { get; set; }

        [Description("cd_item")]
        public int CdItem { get; set; }

        [Description("qt_peso_liquido")]
        public decimal QtPesoLiquido { get; set; }

        [Description("qt_peso_bruto")]
        public decimal QtPesoBruto { get; set; }

        [Description("qt_peso_producao")]
        public decimal QtPesoProducao { get; set; }

        #endregion
    }
}
