/*
 * Pallet type codes 0 to 5.
 */
namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// NaoDefinido = 0 is the default.
    /// </summary>
    public enum TipoPaleteEnum
    {
        NaoDefinido = 0,
        Caixa = 1,
        Volume = 2,
        Normal = 3,
        Completo = 4,
        Quantidade = 5,
        /// <summary>
        /// Palete is 3 (Normal) and MISTO is 2 (Volume).
        /// </summary>
        Palete = Normal,
        MISTO = Volume
    }
}
