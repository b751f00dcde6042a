namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// NaoDefinido = 0 is the default.
    /// </summary>
    public enum TipoPaleteEnum
    {
        NaoDefinido = 0,
        Caixa = 1,
        Volume = 2
    }
}
