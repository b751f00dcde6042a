/*
 * Base class for app updates that compares the running assembly's version with the version the
 * server reports. On a mismatch it triggers a download implemented by a platform subclass.
 * VerificaVersao drives the flow, calling ObterVersaoDisponivel and ObterVersaoInstalada, and
 * returns false once DownloadApp has run so the caller can close the app. PackagePath reads the
 * configured package location and throws JALBEREXException when it is not set.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System.Reflection;
using System.Threading.Tasks;
using Unity;

namespace JALBEREX.Mobile
{
    public abstract class UpdateService : IUpdateService
    {
        /// <summary>
        /// _package path
        /// </summary>
        public string PackagePath
        {
            get
            {
                string _package = JALBEREXContext.Configuration.FilialXML?.PackagePath;

                if (_package is null)
                    throw new JALBEREXException("PackagePath não configurado no settings.");

                return _package ?? string.Empty;
            }
        }

        /// <summary>
        /// ApkName.
        /// </summary>
        public readonly string ApkName = "JALBEREX.Mobile.Android.apk";

        /// <summary>
        /// CfgName.
        /// </summary>
        public readonly string CfgName = "settings.xml";

        /// <summary>
        /// Download Dir.
        /// </summary>
        public readonly string AppPath = "App_Android";

        /// <summary>
        /// Abstract download.
        /// </summary>
        /// <returns></returns>
        public abstract Task DownloadApp();

        /// <summary>
        /// Abstract download.
        /// </summary>
        /// <returns></returns>
        public abstract Task DownloadConfig();

        /// <summary>
        /// Abstract download.
        /// </summary>
        /// <returns></returns>
        public abstract Task DownloadConfig(string serverName);

        /// <summary>
        /// Retorna a versão.
        /// </summary>
        /// <returns></returns>
        public Task<string> ObterVersaoInstalada()
        {
            // Wraps the executing assembly's version string in Versao and returns its
            // VersionNumber text.
            return Task.FromResult(new Versao(Assembly.GetExecutingAssembly().GetName().Version.ToString()).VersionNumber);
        }

        /// <summary>
        /// Retorna a versão.
        /// </summary>
        /// <returns></returns>
        public virtual async Task<string> ObterVersaoDisponivel()
        {
            UnityDependencyService depService = (UnityDependencyService)DependencyContainer.DependencyService;

            // The version service is resolved from a short-lived child container, which is
            // disposed once the server version has been read.
            using (var child = ((IUnityContainer)depService.unityContainer).CreateChildContainer())
            {
                var versaoService = child.Resolve<IVersaoService>();

                var versaoServer = await versaoService.ObterVersaoAtual(IdTipoVersao);

                return versaoServer.VersionNumber;
            }
        }

        /// <summary>
        /// Id do tipo de versão Mobile.
        /// </summary>
        public const int IdTipoVersao = 3;

        /// <summary>
        /// Verifica a versão.
        /// </summary>
        /// <returns></returns>
        public virtual async Task<bool> VerificaVersao()
        {
            var serverVersion = await ObterVersaoDisponivel();

            // An empty answer, "1" or Versao.MascaraVersao are all treated as up to date, so no
            // download starts.
            if (string.IsNullOrEmpty(serverVersion) || serverVersion.Equals("1") || serverVersion.Equals(Versao.MascaraVersao))
                return true;

            // Any textual difference triggers the download, whether the server version is higher
            // or lower than the installed one.
            if (string.Compare(await ObterVersaoInstalada(), serverVersion) != 0)
            {
                await this.DownloadApp();
                // False tells TimerVersaoService to alert the user and close the app.
                return false;
            }

            return true;
        }
    }
}
