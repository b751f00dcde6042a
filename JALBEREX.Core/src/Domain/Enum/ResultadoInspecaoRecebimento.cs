/*
 * Results coded by character, e.g. Aprovado = 'S' = 83; the letter and English names below are
 * aliases of these four values.
 */
using System;

namespace JALBEREX.Core.Domain.Enum
{
    public enum ResultadoInspecaoRecebimento
        : int
    {
        Aprovado = 'S',
        Reprovado = 'N',
        Cancelado = 'C',
        Aguardando = 'A',
        A = Aguardando,
        S = Aprovado,
        N = Reprovado,
        C = Cancelado,
        Approved = Aprovado,
        Reject = Reprovado,
        Conditioned = Cancelado,
        InspectionInProgress = Aguardando
    }
}
