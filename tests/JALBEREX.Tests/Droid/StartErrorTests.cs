/*
 * Starts a host whose settings file holds plain text that cannot be read as settings, then walks
 * the user's way out: cancel the server prompt, see the XML error on the error page, open setup,
 * enter a code and three fields by scan, save, dismiss the restart alert, and return to sign-in.
 * Tap and Until come from WebServiceModeTests through the static import and are given the output.
 * The activity is paused and stopped, and the temporary file deleted, even when a step fails.
 */
using System;
using System.IO;
using Android.OS;
using JALBEREX.Droid.Host;
using JALBEREX.UI.View;
using Xunit;
using static JALBEREX.Tests.WebApi.WebServiceModeTests;

namespace JALBEREX.Tests.Droid
{
    public class StartErrorTests
    {
        [Fact]
        public void UnreadableSettingsOpenTheErrorPageWhoseSetupSavesTheSettingsAndReturnsToSignIn()
        {
            var settings = Path.GetTempFileName();
            File.WriteAllText(settings, "not a settings file");
            // A new process has no configuration loaded: other tests may have left theirs.
            JALBEREX.Common.JALBEREXContext.Configuration = null;
            Looper.PrepareMainLooper();
            var output = new StringWriter();
            var host = new DroidHost(output, TimeSpan.FromMilliseconds(1000)) { SettingsFile = settings };
            host.Start();
            try
            {
                // No server given at the prompt: the error that stopped the start is shown.
                Tap(host, "Cancelar", output);
                Until(host, () => DroidHost.CurrentPage is ErroPage && host.Screen().Contains("There is an error in XML document"), output);

                Tap(host, "Configurações", output);
                Until(host, () => DroidHost.CurrentPage is ConfiguracaoPage && host.Screen().Contains("Informe a sigla"), output);
                host.Scan("AND");
                Until(host, () => !host.Screen().Contains("Informe a sigla"), output);
                // "@1" to "@3" each select a field that the next scan fills; settling after each
                // lets the next selection start from a quiet screen.
                foreach (var (field, value) in new[] { ("@1", "db01"), ("@2", "PSCF"), ("@3", "ad01") })
                {
                    host.Handle(field);
                    host.Scan(value);
                    host.Settle();
                }
                Tap(host, "OK", output);
                Until(host, () => Android.App.AlertDialog.Current?.Message == "A aplicação precisa ser reiniciada!", output);
                host.Handle("Cancelar");
                // The saved settings are read from the host's SettingsPath and must hold the
                // server and catalog just entered.
                var saved = File.ReadAllText(DroidHost.SettingsPath);
                Assert.Contains("<server>db01</server>", saved);
                Assert.Contains("<catalog>PSCF</catalog>", saved);

                Tap(host, "Cancelar", output);
                Until(host, () => DroidHost.CurrentPage is AutenticacaoPage, output);
            }
            finally
            {
                // Pause before stop, in the order an activity leaves the screen.
                host.Activity.PerformPause();
                host.Activity.PerformStop();
                File.Delete(settings);
            }
        }
    }
}
