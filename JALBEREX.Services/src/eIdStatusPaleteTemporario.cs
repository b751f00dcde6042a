namespace JALBEREX.Services
{
    /// <summary>
    /// Situação do palete temporário. Producao = 2 é a situação gravada ao fechar o palete da
    /// automação e lida pela paletização (AutomacaoBusiness).
    /// </summary>
    public enum eIdStatusPaleteTemporario
    {
        Producao = 2
    }
}
