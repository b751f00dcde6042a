using System;

namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// ConsumoReprocesso = 3 equals Reprocesso | Consumo (1 | 2), although the enum is not marked
    /// [Flags].
    /// </summary>
    public enum PermiteTransferirEnum
    {
        /// <summary>
        /// Não permitir transferencia de SKU
        /// </summary>
        Nenhum = 0,

        /// <summary>
        /// Permitir que o item contido na OP seja transferido para qualquer item com finalidade Reprocessado.
        /// </summary>
        Reprocesso = 1,

        /// <summary>
        /// Permitir que o item contido na OP seja transferido para qualquer item com finalidade Consumo.
        /// </summary>
        Consumo = 2,

        /// <summary>
        /// Permitir que o item OP possa ser transferido para qualquer item com registro permitindo as duas formas.
        /// </summary>
        ConsumoReprocesso = 3
    }
}
