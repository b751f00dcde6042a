/*
 * Inventory states with JALBEREX.Common descriptions; only NaoIniciado = 0 is explicit, so the
 * rest follow declaration order, Aberto 1 through Efetivado 7, and reordering them changes their
 * values.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Enum
{
    public enum StatusInventarioEnum
    {
        [Description("Não iniciado")]
        NaoIniciado = 0,

        [Description("Aberto")]
        Aberto,

        [Description("Iniciado")]
        Iniciado,

        [Description("Finalizado")]
        Finalizado,

        [Description("Cancelado")]
        Cancelado,

        [Description("Aprovado")]
        Aprovado,

        [Description("Reprovado")]
        Reprovado,

        [Description("Efetivado")]
        Efetivado
    }
}
