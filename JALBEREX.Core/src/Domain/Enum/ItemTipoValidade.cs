/*
 * Unit for item validity: Dia is 0 and therefore the default, and Mes is 1.
 */
using System;

namespace JALBEREX.Core.Domain.Enum
{
    public enum ItemTipoValidade
    {
        Dia = 0,

        Mes = 1
    }
}
