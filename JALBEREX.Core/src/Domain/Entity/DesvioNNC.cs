/*
 * Holds one deviation: its nullable problem and deviation codes and its text, shown as "code -
 * text".
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class DesvioNNC
    {
        [Description("CD_PROBLEMA")]
        public int? CdProblema { get; set; }

        [Description("CD_DESVIO")]
        public int? CdDesvio { get; set; }

        [Description("DS_DESVIO")]
        public string DsDesvio { get; set; }

        public override string ToString()
        {
            // A null CdDesvio gives an empty string, so 12 with "Umidade" yields "12 - Umidade",
            // and null yields " - Umidade".
            return CdDesvio.ToString() + " - " + DsDesvio;
        }
    }
}
