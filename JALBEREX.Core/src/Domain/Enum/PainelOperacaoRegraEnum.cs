/*
 * Panel operation rules with explicit codes 1 to 9, then a jump to 25 for
 * NotificarSeparacaoCarregamento; 0 has no member.
 */
using System;

namespace JALBEREX.Core.Domain.Enum
{
    public enum PainelOperacaoRegraEnum
    {
        EnderecarPatio = 1
        , EnderecarDoca = 2
        , NotificarFaturamento = 3
        , ValidarAgendamento = 4
        , ValidarPlanejamentoOperacao = 5
        , ReservarPosicaoRecebimento = 6
        , ReservarContainerTerminal = 7
        , ValidarReservaEstoque = 8
        , AlertarMotoristaInterno = 9
        , NotificarSeparacaoCarregamento = 25
    }
}
