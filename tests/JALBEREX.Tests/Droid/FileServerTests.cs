using System;
using System.IO;
using System.Linq;
using JALBEREX.Common;
using JALBEREX.Controls;
using JALBEREX.Droid.Host;
using JALBEREX.Tests.WebApi;
using JALBEREX.UI.View;
using Xamarin.Forms;
using Xunit;
using Looper = Android.OS.Looper;

namespace JALBEREX.Tests.Droid
{
    /// <summary>
    /// The settings download from the plant's file server, from the program's start. Needs the file
    /// server that .ci/run starts (stubs/JALBEREX.FileServer/start: Samba on 127.0.0.1:445, its share
    /// jalberex holding App_Android/settings.xml laid from JALBEREX.Common/settings.xml); without
    /// it the download fails and so does this test.
    /// </summary>
    public class FileServerTests
    {
        [Fact]
        public void StartWithoutSettingsDownloadsThemFromTheServerTheOperatorNames()
        {
            // The device has no readable settings: the file laid is empty.
            var empty = Path.GetTempFileName();
            var shipped = Path.Combine(AppContext.BaseDirectory, "settings.xml");
            Looper.PrepareMainLooper();
            var output = new StringWriter();
            var host = new DroidHost(output, TimeSpan.FromMilliseconds(1000)) { SettingsFile = empty };
            host.Start();
            try
            {
                WebServiceModeTests.Until(host, () => host.Screen().Contains("Informe o servidor da unidade"), output);
                host.Handle("127.0.0.1");
                WebServiceModeTests.Until(host, () => DroidHost.CurrentPage is AutenticacaoPage, output);

                Assert.Equal(File.ReadAllBytes(shipped), File.ReadAllBytes(DroidHost.SettingsPath));
                var branches = ((IElementController)DroidHost.CurrentPage).Descendants().OfType<PickerLink>().Single().ItemsSource;
                Assert.Equal(new[] { "FILIAL LOCAL" }, branches.Cast<object>().Select(b => b.ToString()));
                Assert.Equal("FILIAL LOCAL", JALBEREXContext.Configuration.FilialXML.NmFilial);
            }
            finally
            {
                host.Activity.PerformPause();
                host.Activity.PerformStop();
                File.Delete(empty);
            }
        }
    }
}
