/*
 * Two production-date sources coded 1 and 2; the default 0 has no member.
 */
namespace JALBEREX.Core.Domain.Enum
{
    public enum DataProducaoEnum
    {
        Etiqueta = 1,
        Terminal = 2
    }
}
