/*
 * Two-state status, Inativo 0 by default and Ativo 1, with JALBEREX.Common descriptions.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Enum
{
    public enum StatusEnum
    {
        [Description("Inativo")]
        Inativo = 0,

        [Description("Ativo")]
        Ativo = 1
    }
}
