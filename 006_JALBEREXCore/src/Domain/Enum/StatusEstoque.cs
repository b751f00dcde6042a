using System;

namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Implicit values run from 0 (NaoProcessado) to 5 (Carregado).
    /// </summary>
    public enum StatusEstoque
    {
        NaoProcessado = 0,
        Liberado,
        Bloqueado,
        Baixado,
        Cancelado,
        Carregado
    }
}
