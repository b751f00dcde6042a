/*
 * Inventory approval states; Pendente is the default 0, then 1 and 2.
 */
namespace JALBEREX.Core.Domain.Enum
{
    public enum StatusAprovacaoInventarioEnum
    {
        Pendente = 0,
        Aprovado = 1,
        Reprovado = 2
    }
}
