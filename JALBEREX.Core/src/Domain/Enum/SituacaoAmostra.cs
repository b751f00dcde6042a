/*
 * Sample states with explicit non-sequential codes and JALBEREX.Common descriptions; no member is
 * 0.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Enum
{
    public enum SituacaoAmostra
    {
        [Description("Rejeitada")]
        Rejeitada = 82,

        [Description("Liberada")]
        Liberada = 76,

        [Description("Enviada")]
        Enviada = 69
    }
}
