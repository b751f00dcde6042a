namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Yes/no flag stored as a number; Sim is 1.
    /// </summary>
    public enum Simnao
    {
        Sim = 1
    }
}
