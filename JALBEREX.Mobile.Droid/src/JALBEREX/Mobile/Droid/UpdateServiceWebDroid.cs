/*
 * Updates the app and its configuration, choosing the source by whether the current branch in
 * JALBEREXContext is Matriz. Matriz devices fetch the APK through IRemoteFileService and the
 * configuration through an authenticated API whose base URL comes from environment variable 7581.
 * Other devices copy both from the network share through IRemoteTextFileService. After a new
 * configuration arrives, it is reloaded and the previously selected branch is looked up again.
 * Finally, the APK is handed to the system installer.
 */
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using AndroidX.Core.Content;
using Plugin.CurrentActivity;
using JALBEREX.Api.Client;
using JALBEREX.Client;
using JALBEREX.Common;
using JALBEREX.Common.XML;
using JALBEREX.Mobile.Droid.Library;
using JALBEREX.Services;

namespace JALBEREX.Mobile.Droid
{
    public class UpdateServiceWebDroid : UpdateService
    {
        private string DevicePath => Environment.ExternalStorageDirectory.AbsolutePath;

        public override async Task DownloadApp()
        {
            var PathDownload = Path.Combine(DevicePath, Environment.DirectoryDownloads);

            var urlDestination = PathDownload + $"/{ApkName}";
            File.Delete(urlDestination);

            // Reads FilialXML without null checks, so a loaded configuration with a selected
            // branch is required here.
            if (JALBEREXContext.Configuration.FilialXML.Matriz)
            {
                await DownloadAppWebMatriz(urlDestination);
            }
            else
            {
                await DownloadAppSmb(urlDestination);
            }
            // Runs only after the chosen download has finished writing the file.
            StartInstall(urlDestination);
        }

        public override async Task DownloadConfig()
        {
            try
            {
                var deviceSysd = Path.Combine(DevicePath, "sysd");
                var pathDestination = deviceSysd + $"/{CfgName}";

                // The Matriz path returns early. Both paths reload the configuration after writing
                // it, and any error is swallowed.
                if (JALBEREXContext.Configuration.FilialXML.Matriz)
                {
                    await DownloadConfigWebMatriz();
                    return;
                }
                await DownloadConfigSmb(pathDestination);
            }
            catch
            {
                // Ignore Errors //
            }
        }

        public override async Task DownloadConfig(string serverName)
        {
            try
            {
                // Builds a share path from the given server name, a fixed "jalberex" folder,
                // AppPath and CfgName.
                var pathCfg = Path.Combine(@"\\", serverName, "jalberex", AppPath, CfgName);
                var deviceSysd = Path.Combine(DevicePath, "sysd");
                var urlDestination = deviceSysd + $"/{CfgName}";

                // Copies only when the branch is not Matriz, treating a missing configuration or
                // branch as not Matriz. Unlike DownloadConfigSmb, it does not reload the
                // configuration.
                if (JALBEREXContext.Configuration?.FilialXML?.Matriz != true)
                {
                    await CopyFile(pathCfg, urlDestination);
                }
            }
            catch
            {
                // Ignore Errors //
            }
        }

        /// <summary>
        /// Inicia a instalação do aplicativo
        /// </summary>
        /// <param name="fileName"></param>
        private void StartInstall(string fileName)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            var file = new Java.IO.File(fileName);
            Uri uri;
            // Same URI choice as the share-based updater: a file URI up to API 23, otherwise a
            // FileProvider content URI.
            if (Build.VERSION.SdkInt <= BuildVersionCodes.M)
            {
                uri = Uri.FromFile(file);
            }
            else
            {
                uri = FileProvider.GetUriForFile(activity, activity.ApplicationContext.PackageName + ".provider", file);

            }
            var promptInstall = new Intent(Intent.ActionView);
            promptInstall.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop | ActivityFlags.GrantReadUriPermission);
            promptInstall.SetDataAndType(uri, "application/vnd.android.package-archive");
            BaseActivity.Instance.StartActivity(promptInstall);
        }

        private async Task DownloadAppSmb(string urlDestination)
        {
            var pathApp = Path.Combine(PackagePath, AppPath, ApkName);

            await CopyFile(pathApp, urlDestination);
        }

        private async Task CopyFile(string sourceFile, string destinationFile)
        {
            await Task.Run(() =>
            {
                var service = DependencyContainer.Get<IRemoteTextFileService>();
                service.Copy(sourceFile, destinationFile);
            });
        }
        private async Task DownloadAppWebFilial(string urlDestination)
        {
            var service = DependencyContainer.Get<IRemoteFileService>();
            var versao = await service.GetFile("Versao\\" + ApkName);
            File.WriteAllBytes(urlDestination, versao);
        }

        private async Task DownloadAppWebMatriz(string urlDestination)
        {
            var service = DependencyContainer.Get<IRemoteFileService>();
            // Fetches the APK bytes from the Versao folder and overwrites the destination in a
            // single write.
            var versao = await service.GetFile("Versao\\" + ApkName);
            File.WriteAllBytes(urlDestination, versao);
        }

        private async Task<string> ConsultarUrlApiMatriz()
        {
            var cadastroService = DependencyContainer.Get<ICadastroService>();

            // Throws JALBEREXException when the variable or its DsVariavel is missing, and
            // DownloadConfig then swallows it.
            var variavelAmbiente = await cadastroService.ConsultarVariavelAmbiente(7581L);

            if (variavelAmbiente?.DsVariavel == null)
            {
                throw new JALBEREXException("Endereço da API não configurado (7581).");
            }

            return variavelAmbiente.DsVariavel;
        }

        private IClientBase GetClientBase(string baseUrl)
        {
            var clientBase = DependencyContainer.Get<IClientBase>();
            clientBase.UseToken = true;
            // The base URL is concatenated directly, so it must end with '/': "X/" becomes
            // "X/Autenticacao/Login".
            clientBase.TokenUrl = baseUrl + "Autenticacao/Login";
            clientBase.TokenLogin = ClientConfig.Login;

            // The token settings are assigned before Initialize receives the base URL.
            clientBase.Initialize(baseUrl);
            return clientBase;
        }

        private async Task DownloadConfigSmb(string urlDestination)
        {
            var pathCfg = Path.Combine(PackagePath, AppPath, CfgName);
            await CopyFile(pathCfg, urlDestination);
            await LoadConfiguration();
        }

        private async Task DownloadConfigWebMatriz()
        {
            var urlApi = await ConsultarUrlApiMatriz();
            var clientBase = GetClientBase(urlApi);
            // The bytes are stored through Configuration.Update, then LoadConfiguration rebuilds
            // the context from Configuration.Load.
            var arrByte = await clientBase.GetAsync<byte[]>("remotefile", "GetFile", "Versao\\" + CfgName);
            
            await UpdateConfiguration(arrByte);
            await LoadConfiguration();
        }

        private async Task UpdateConfiguration(byte[] arrByte)
        {
            await Configuration.Update(arrByte);
        }

        private async Task LoadConfiguration()
        {
            // The current branch is captured before the context's configuration is replaced,
            // because the reloaded object carries its own branch list.
            var filial = JALBEREXContext.Configuration.FilialXML;
            var Config = await Configuration.Load();

            JALBEREXContext.Configuration = Config;
            if (filial != null)
            {
                // Re-selects the branch that matches both CdFilial and DsServerAplicacao; with no
                // match, Find returns null. When no branch was selected before, the loaded
                // FilialXML is kept.
                JALBEREXContext.Configuration.FilialXML = JALBEREXContext.Configuration.FiliaisXML.Find(x => 
                                                        x.CdFilial == filial.CdFilial && 
                                                        x.DsServerAplicacao == filial.DsServerAplicacao);
            }
        }
    }
}
