/*
 * Approval states with System.ComponentModel descriptions; Reprovado is 0, so an unset value reads
 * as rejected.
 */
using System.ComponentModel;

namespace JALBEREX.Core.Domain.Enum
{
    public enum AprovacaoPremioDesossa
    {
        [Description("Aprovado")]
        Aprovado = 1,

        [Description("Reprovado")]
        Reprovado = 0,

        [Description("Aguardando")]
        Aguardando = 2
    }
}
