/*
 * Stock location types with fixed codes 3 and 10 and JALBEREX.Common descriptions.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Enum
{
    public enum TipoLocalEstoqueEnum
    {
        [Description("Terceiro Externo")]
        Terceiro_Externo = 3,

        [Description("Armazém Próprio")]
        Armazem_Proprio = 10
    }
}
