using System;

namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Tipo de estoque. 
    /// Não unificado ou unificado. 
    /// Utilizado para informar que tipo de estoque deve processar a 
    /// </summary>
    public enum TipoEstoque
    {
        /// <summary> Não unificado </summary>
        NãoUnificado = 0,

        /// <summary> Unificado </summary>
        Unificado
    }
}
