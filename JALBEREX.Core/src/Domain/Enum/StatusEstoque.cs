/*
 * Stock status codes from 0 to 10. The trailing aliases add no values.
 */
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
        Carregado,
        Devolvido = 6,
        Recebimento = 7,
        Recebido = 8,
        RESERVADO = 9,
        EMB_NVE = 10,
        /// <summary>
        /// Saida is 3 and Disponivel is 1, while EMB and Expedido are both 5.
        /// </summary>
        Saida = Baixado,
        Disponivel = Liberado,
        EMB = Carregado,
        Expedido = Carregado
    }
}
