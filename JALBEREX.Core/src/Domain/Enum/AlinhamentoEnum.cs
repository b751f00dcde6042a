/*
 * Alignment options stored in a byte and coded 1 to 3; 0 has no name.
 */
using System;

namespace JALBEREX.Core.Domain.Enum
{
    public enum AlinhamentoEnum
        : byte
    {
        Esquerda = 1,
        Centro = 2,
        Direita = 3,
    }
}
