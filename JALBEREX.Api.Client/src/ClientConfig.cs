using JALBEREX.Common;

namespace JALBEREX.Api.Client
{
    /// <summary>
    /// Configuração comum dos proxies: endereço da API, token de acesso e login do usuário.
    /// </summary>
    public static class ClientConfig
    {
        private static string _serviceUrl;

        /// <summary>
        /// Endereço dado por SetServiceUrl; sem ele, o UrlApi da filial escolhida no settings.xml.
        /// </summary>
        public static string BASEURL
        {
            get { return _serviceUrl ?? JALBEREXContext.Configuration?.FilialXML?.UrlApi; }
        }

        /// <summary>
        /// Null volta ao UrlApi da filial escolhida.
        /// </summary>
        public static void SetServiceUrl(string url)
        {
            _serviceUrl = url;
        }

        /// <summary>
        /// Token enviado pelos proxies que usam token; obtido com Login na primeira chamada.
        /// </summary>
        public static string AccessToken { get; set; }

        /// <summary>
        /// True: a mensagem de erro traz o detalhe interno que o servidor devolve.
        /// </summary>
        public static bool ExibeErroInterno { get; set; }

        /// <summary>
        /// Login do usuário para o serviço (PerfilService.ConfigurarLoginServico).
        /// </summary>
        public static object Login
        {
            get { return JALBEREXContext.Perfil?.Login; }
        }
    }
}
