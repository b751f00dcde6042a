namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Status of an item of a load order (IdStatusItemCgt), numbered as StatusRecebimentoEnum.
    /// </summary>
    public enum StatusItemCargaEnum
    {
        Devolvido = 6
    }
}
