/*
 * Version types Coletor 1, Desktop 2 and Android 3; 0 matches none.
 */
using System;

namespace JALBEREX.Core.Domain.Enum
{
    public enum TipoVersaoEnum
    {
        Coletor = 1,
        Desktop = 2,
        Android = 3
    }
}
