/*
 * Pallet status codes from 0 to 13, all explicit after Bloqueado.
 */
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
        Bloqueado,
        Armazenado = 7,
        Disponivel = 8,
        ParcialmenteRecebido = 9,
        Recebido = 10,
        Produzido = 11,
        Completo = 12,
        IMPORTADO = 13,
        /// <summary>
        /// The aliases add no codes: ARMAZENADO is 7 and Disponível is 8, while
        /// AguardandoEndereçamento equals Fechado (2).
        /// </summary>
        ARMAZENADO = Armazenado,
        Disponível = Disponivel,
        AguardandoEndereçamento = Fechado
    }
}
