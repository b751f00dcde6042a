/*
 * Position states 0 to 2; Armazenado aliases Ocupado's value 2.
 */
using System;

namespace JALBEREX.Core.Domain.Enum
{
    public enum SituacaoPosicaoEnum
    {
        Inativo = 0,
        Liberado = 1,
        Ocupado = 2,
        Armazenado = Ocupado
    }
}
