/*
 * Temporary pallet states, implicit 0 to 4 in order, with SemUso as the default.
 */
namespace JALBEREX.Core.Domain.Enum
{
    public enum StatusPaleteTemporarioEnum
    {
        SemUso,
        Paletizando,
        Liberado,
        Fechado,
        Erro
    }
}
