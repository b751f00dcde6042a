/*
 * Summarises one item's plan with an average weight, plus planned, realized and balance figures by
 * weight as decimals and by volume as ints. The balances are stored values; the class does not
 * compute them as planned minus realized.
 */
using JALBEREX.Common;
namespace JALBEREX.Core.Domain.Entity
{
    public class PlanoProducaoResumo
    {
       [Description("CodigoItem")]
        public int CdItem { get; set; }

       [Description("PesoMedio")]
        public decimal QtPesoMedio { get; set; }

       [Description("PesoPrevisto")]
        public decimal QtPesoPrevisto { get; set; }

       [Description("PesoRealizado")]
        public decimal QtPesoRealizado { get; set; }

       [Description("PesoSaldo")]
        public decimal QtPesoSaldo { get; set; }

       [Description("VolumePrevisto")]
        public int QtVolumePrevisto { get; set; }

       [Description("VolumeRealizado")]
        public int QtVolumeRealizado { get; set; }

       [Description("VolumeSaldo")]
        public int QtVolumeSaldo { get; set; }
    }
}
