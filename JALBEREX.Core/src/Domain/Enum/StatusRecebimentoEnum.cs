/*
 * Receipt status codes, with gaps from 10 to 51 and from 55 to 96.
 */
using System;

namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Pendente = 1 through NotaFiscalRedigitada = 9 are implicit. The later codes are explicit.
    /// </summary>
    public enum StatusRecebimentoEnum
    {
        NaoEncontrado = 0,
        Pendente,
        EmProcessoDeRecebimento,
        RecebimentoConcluido,
        NotaFiscalEmitida,
        EmProcessoDeDevolução,
        Devolvido,
        Integrado,
        NotaFiscalEstornada,
        NotaFiscalRedigitada,
        /// <summary>
        /// The codes 52 to 54 and 97 to 99 are the numbers StatusCarregamentoEnum uses for its
        /// conference and cancellation stages. AguardandoConferencia is another name for 52.
        /// </summary>
        LiberadoConferencia = 52,
        ConferenciaIniciada = 53,
        ConferenciaFinalizada = 54,
        EmProcessoDeCancelamento = 97,
        Interrompido = 98,
        Cancelado = 99,
        AguardandoConferencia = LiberadoConferencia
    }
}
