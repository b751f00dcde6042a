/*
 * Item position types, with Livre as the default 0, then 1 and 2.
 */
using System;

namespace JALBEREX.Core.Domain.Enum
{
    public enum TipoPosicaoItemEnum
    {
        Livre = 0,
        Exclusivo = 1,
        Preferencial = 2
    }
}
