/*
 * Cancelado 1 through Concluido 4 follow in order, then PrevistoExecucao is 5.
 */
namespace JALBEREX.Core.Domain.Enum
{
    public enum StatusMovimentacaoEstocagemEnum
    {
        Cancelado = 1,
        Previsto,
        EmExecucao,
        Concluido,
        PrevistoExecucao = 5
    }
}
