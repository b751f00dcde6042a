/*
 * Updates the app from a shared network location. It copies the APK into the device's Downloads
 * folder, copies the configuration file into a sysd folder on external storage, then opens the
 * system package installer on the APK. All copies go through IRemoteTextFileService on a
 * background thread. Configuration failures are swallowed, while APK copy failures propagate to
 * the caller.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using AndroidX.Core.Content;
using Plugin.CurrentActivity;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Mobile.Droid.Library;

namespace JALBEREX.Mobile.Droid
{
    public class UpdateServiceSmbDroid : UpdateService
    {
        private string DevicePath => Environment.ExternalStorageDirectory.AbsolutePath;

        public override async Task DownloadApp()
        {
            var pathApp = Path.Combine(PackagePath, AppPath, ApkName);
            var PathDownload = Path.Combine(DevicePath, Environment.DirectoryDownloads);

            var urlDestination = PathDownload + $"/{ApkName}";
            // Any old APK is deleted first; File.Delete does not throw when the file is missing.
            File.Delete(urlDestination);

            // Each step is awaited, so the installer starts only after the APK copy has finished.
            await CopyFile(pathApp, urlDestination);
            await DownloadConfig();
            StartInstall(urlDestination);
        }

        public override async Task DownloadConfig()
        {
            try
            {
                var pathCfg = Path.Combine(PackagePath, AppPath, CfgName);
                var deviceSysd = Path.Combine(DevicePath, "sysd");
                // The target is the external storage root plus sysd and CfgName. Any failure,
                // including a missing source, is ignored.
                var urlDestination = deviceSysd + $"/{CfgName}";

                await CopyFile(pathCfg, urlDestination);
            }
            catch { }
        }

        public override async Task DownloadConfig(string serverName)
        {
            try
            {
                // Accepts a server name but does nothing with it here.
                await Task.CompletedTask;
            }
            catch
            {
            }
        }

        public override async Task<string> ObterVersaoDisponivel()
        {
            string versaoLocal = await base.ObterVersaoDisponivel();

            return versaoLocal;
        }

        private string ObterVersaoAtual()
        {
            var service = DependencyContainer.Get<IRemoteTextFileService>();
            var versaoFinal = "";

            List<string> directories = service.List(PackagePath);
            int intVersao = 0;
            // Keeps only entries whose text after the last dot parses as an integer; the parsed
            // value itself is discarded.
            directories.RemoveAll(x => !int.TryParse(x.Substring(x.LastIndexOf(".") + 1), out intVersao));
            // Entries are ordered by string, and the last non-empty '/'-separated segment of the
            // top entry is returned. For example, "/apps/1.2.3" and "/apps/1.2.4" yield "1.2.4".
            string versao = directories.OrderByDescending(f => f).Take(1).FirstOrDefault();
            string[] arrVersao = versao.Split('/');

            versaoFinal = arrVersao.Last(f => !string.IsNullOrEmpty(f));

            return (versaoFinal != null ? versaoFinal : Versao.MascaraVersao);
        }

        private async Task CopyFile(string sourceFile, string destinationFile)
        {
            // The synchronous remote copy runs on the thread pool so the awaiting caller's thread
            // is not blocked. Its exceptions surface at the await.
            await Task.Run(() =>
            {
                var service = DependencyContainer.Get<IRemoteTextFileService>();
                service.Copy(sourceFile, destinationFile);
            });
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
            // Up to API 23 a file URI is passed. Newer versions throw when a file URI is exposed
            // to another app, so they use a FileProvider content URI whose authority is the
            // package name plus ".provider". That authority must match a provider declared in the
            // manifest.
            if (Build.VERSION.SdkInt <= BuildVersionCodes.M)
            {
                uri = Uri.FromFile(file);
            }
            else
            {
                uri = FileProvider.GetUriForFile(activity, activity.ApplicationContext.PackageName + ".provider", file);

            }
            var promptInstall = new Intent(Intent.ActionView);
            // GrantReadUriPermission lets the installer read the content URI.
            promptInstall.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop | ActivityFlags.GrantReadUriPermission);
            promptInstall.SetDataAndType(uri, "application/vnd.android.package-archive");
            // The URI is built from the current activity, but the intent is started through
            // BaseActivity.Instance, so some BaseActivity must already have been created.
            BaseActivity.Instance.StartActivity(promptInstall);
        }
    }
}
