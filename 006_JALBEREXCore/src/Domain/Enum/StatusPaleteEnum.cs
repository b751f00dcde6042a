using System;

namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Fechado = 2 through Bloqueado = 6 are implicit.
    /// </summary>
    public enum StatusPaleteEnum
    {
        NaoInformado = 0,
        Aberto = 1,
        Fechado,
        Baixado,
        Cancelado,
        Carregado,
        Bloqueado
    }
}
