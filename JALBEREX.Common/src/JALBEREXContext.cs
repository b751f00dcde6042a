namespace JALBEREX.Common
{
    /// <summary>
    /// Process-wide state: configuration, profile, navigation, reader settings and cache.
    /// </summary>
    public static class JALBEREXContext
    {
        public static XML.Configuration Configuration { get; set; }

        public static IPerfilService Perfil { get; set; }

        public static INavigationService Navigation { get; set; }

        public static IConfiguracaoLeitor ConfiguracaoLeitor { get; set; }

        public static CacheManager CacheManager { get; set; }

        /// <summary>
        /// False: the app opens its own sign-in page (AutenticacaoPage).
        /// </summary>
        public static bool UseAuthenticationService { get; set; }

        /// <summary>
        /// Management process code the user's modules, programs and actions are read under.
        /// </summary>
        public static string ProcessoGerencial { get; set; } = "JALBEREX";

        /// <summary>
        /// True only when the code runs inside the web API; the app itself runs with false.
        /// </summary>
        public static bool Api { get; set; }
    }
}
