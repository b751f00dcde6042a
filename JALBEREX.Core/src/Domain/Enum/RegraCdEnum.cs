/*
 * Int-backed rule choice with Padrao as the default 0, then 1 and 2.
 */
using System;

namespace JALBEREX.Core.Domain.Enum
{
    public enum RegraCdEnum
        : int
    {
        Padrao = 0,
        MercadoInterno = 1,
        MercadoExterno = 2
    }
}
