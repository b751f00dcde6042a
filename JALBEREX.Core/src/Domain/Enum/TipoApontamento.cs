/*
 * Recording code types 1 to 4, with NaoConfigurado as the default 0.
 */
namespace JALBEREX.Core.Domain.Enum
{
    public enum TipoApontamento
    {
        NaoConfigurado = 0,
        Dum14 = 1,
        Ean13 = 2,
        CB = 3,
        SKU = 4
    }
}
