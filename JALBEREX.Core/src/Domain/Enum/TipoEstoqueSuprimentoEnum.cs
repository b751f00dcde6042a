/*
 * Supply stock types coded by character, e.g. Suprimento = 'S' = 83; Nenhum uses 'X'.
 */
namespace JALBEREX.Core.Domain.Enum
{
    public enum TipoEstoqueSuprimentoEnum
    {
        Nenhum = 'X',
        Suprimento = 'S',
        LinhaProducao = 'L',
        SuprimentoGrao = 'G',
        SuprimentoGraoEmprestimo = 'E',
        Bloqueado = 'B'
    }
}
