/*
 * Plain vehicle data: a plate, a front plate, an int IdCarreta, a decimal tare and an IdPrateleira
 * kept as a string. Its Description texts repeat the property names.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class Veiculo
    {
        #region Propriedades

        [Description("CdPlacaVeiculo")]
        public string CdPlacaVeiculo { get; set; }
        [Description("CdPlacaDianteira")]
        public string CdPlacaDianteira { get; set; }
        [Description("IdCarreta")]
        public int IdCarreta { get; set; }
        [Description("QtTaraVeiculo")]
        public decimal QtTaraVeiculo { get; set; }
        [Description("IdPrateleira")]
        public string IdPrateleira { get; set; }
        #endregion
    }
}
