namespace JALBEREX.Services
{
    /// <summary>
    /// Tipo do cancelamento de embarque. Total = 1 cancela o embarque do palete inteiro, o mesmo
    /// modo que a tela de cancelamento usa para um palete.
    /// </summary>
    public enum eIdTipoCancelamento
    {
        Total = 1
    }
}
