/*
 * Class purposes coded 0 to 4, with Indefinido as the default 0.
 */
using System;

namespace JALBEREX.Core.Domain.Enum
{
    public enum FinalidadeClasseEnum
    {
        Indefinido = 0,
        Proprio = 1,
        Terceiro = 2,
        Copartilhado = 3,
        Faturamento = 4
    }
}
