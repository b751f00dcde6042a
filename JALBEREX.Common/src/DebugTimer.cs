namespace JALBEREX.Common
{
    /// <summary>
    /// Kept by ORMOracle for timing; it holds nothing.
    /// </summary>
    public class DebugTimer
    {
    }
}
