using System.Threading.Tasks;

namespace JALBEREX.Common
{
    /// <summary>
    /// Serviço para Automatizar Atualizações
    /// </summary>
    public interface IUpdateService
    {
        /// <summary>
        /// Le a versão instalada no Android
        /// </summary>
        /// <returns></returns>
        Task<string> ObterVersaoInstalada();

        /// <summary>
        /// Le a versão no servidor de Aplicação
        /// </summary>
        /// <returns></returns>
        Task<string> ObterVersaoDisponivel();

        /// <summary>
        /// Compara se as duas versões são iguais.
        /// </summary>
        /// <returns></returns>
        Task<bool> VerificaVersao();
        /// <summary>
        /// Downloads the app package; DownloadConfig can target a named server.
        /// </summary>
        Task DownloadApp();
        Task DownloadConfig();
        Task DownloadConfig(string serverName);
    }
}
