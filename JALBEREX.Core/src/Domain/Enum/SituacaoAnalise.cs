/*
 * Analysis states using the same codes and descriptions as SituacaoAmostra; no member is 0.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Enum
{
    public enum SituacaoAnalise
    {
        [Description("Rejeitada")]
        Rejeitada = 82,
        
        [Description("Liberada")]
        Liberada = 76,
        
        [Description("Enviada")]
        Enviada = 69
    }
}
