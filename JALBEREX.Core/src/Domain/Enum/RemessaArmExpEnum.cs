namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Kind of warehouse/export shipment held in IdRemessaArmExp.
    /// </summary>
    public enum RemessaArmExpEnum
    {
        ArmazenagemExterna = 1
    }
}
