namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Movement reason with which a received pallet is addressed (JALBEREX7401); the receiving screen (7426_Receber)
    /// opens addressing with the same reason, 9.
    /// </summary>
    public enum TipoEnderecamentoPaleteEnum
    {
        Reestocagem = 9
    }
}
