namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Situation of a box in the receiving check of a pallet (IdSituacaoConferencia): 0 is a normal
    /// check, Pendente (1) a box flagged for review.
    /// </summary>
    public enum SituacaoPaleteRegistroFatoEnum
    {
        Pendente = 1
    }
}
