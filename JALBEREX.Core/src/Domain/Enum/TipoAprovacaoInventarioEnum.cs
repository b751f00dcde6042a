/*
 * Approval types Inventario 1 and Contabil 2; 0 matches neither.
 */
using System;

namespace JALBEREX.Core.Domain.Enum
{
    public enum TipoAprovacaoInventarioEnum
    {
        Inventario = 1,
        Contabil = 2
    }
}
