namespace JALBEREX.Services
{
    /// <summary>
    /// Tipo do movimento da ordem de carregamento; Embarque = 1, como a tela de cancelamento
    /// consulta o subitem do palete embarcado.
    /// </summary>
    public enum eIdTipoMovimento
    {
        Embarque = 1
    }
}
