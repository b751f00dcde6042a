/*
 * Exercises the settings store behind Configuration by pointing its static file name at a fresh
 * temporary folder for each test and putting the old value back afterwards. Tests write raw bytes
 * through Update or an object through Save, then read the file back with Load. Load can take a
 * branch key that selects FilialXML out of FiliaisXML. CFG_FILE_NAME is process-wide static state,
 * so the constructor and Dispose must always run as a pair, or later tests would read or delete
 * the wrong file.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Common.XML;
using Xunit;

namespace JALBEREX.Tests.Common
{
    public class ConfigurationTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test instance, so repeated or parallel runs never see each other's
        /// settings files; neither it nor its sysd subfolder is created here.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "jbx-cfg-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the name in use
        /// before the constructor replaces it, and Dispose can restore it.
        /// </summary>
        readonly string original = Configuration.CFG_FILE_NAME;

        public ConfigurationTests() => Configuration.CFG_FILE_NAME = Path.Combine(folder, "sysd", "settings.xml");

        public void Dispose()
        {
            Configuration.CFG_FILE_NAME = original;
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        [Theory]
        [InlineData("settings.xml", false)]
        [InlineData("settings.webservice.xml", true)]
        public async Task Shipped_settings_load_one_branch_with_a_readable_connection(string arquivo, bool webService)
        {
            // Update is given the bytes of a sample settings file copied next to the test
            // assembly, so that sample itself is what gets loaded and checked.
            await Configuration.Update(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, arquivo)));

            var cfg = await Configuration.Load();

            var filial = Assert.Single(cfg.FiliaisXML);
            Assert.Equal(webService, filial.CdFilial == ParametroHelper.FILIAL_WEBSERVICE);
            // The connection string is stored encrypted, so the host only shows up after Decrypt.
            Assert.Contains("127.0.0.1", new Crypto().Decrypt(filial.DsConexaoDB));
            Assert.Equal("127.0.0.1", cfg.Dataconnection.Keyprovider.Server);
            // Load with no key selects no branch, even when exactly one branch exists.
            Assert.Null(cfg.FilialXML);
        }

        [Fact]
        public async Task Save_then_Load_keeps_what_the_configuration_screen_edits()
        {
            var cfg = await Configuration.Load("and");
            cfg.Dataconnection.Server = "db01";
            cfg.Dataconnection.Keyprovider.Server = "ad01";
            cfg.Application.PackagePath = @"\\ad01\SYSD\Mobile\Android";
            cfg.FiliaisXML.Add(new FilialXML { NmFilial = "Ândradas", CdEmpresa = 30, CdFilial = 555, DsServerAplicacao = "and01" });
            await Configuration.Save(cfg);

            var loaded = await Configuration.Load();
            Assert.Equal("db01", loaded.Dataconnection.Server);
            Assert.Equal("ad01", loaded.Dataconnection.Keyprovider.Server);
            Assert.Equal(@"\\ad01\SYSD\Mobile\Android", loaded.Application.PackagePath);
            // The single saved branch comes back flagged as Matriz.
            Assert.True(Assert.Single(loaded.FiliaisXML).Matriz);
            Assert.Equal("Ândradas", loaded.FiliaisXML[0].NmFilial);
            Assert.Equal("https://jalberex-and.plant.example/api/", loaded.FiliaisXML[0].UrlApi);
            // The saved key matches whatever its case: "AND" still finds branch 555, while an
            // unknown key leaves FilialXML null.
            Assert.Equal(555, (await Configuration.Load("AND")).FilialXML.CdFilial);
            Assert.Null((await Configuration.Load("XYZ")).FilialXML);
        }

        [Fact]
        public async Task Load_without_a_settings_file_throws_so_startup_asks_for_the_server()
        {
            // The fresh folder holds no file, so Load must throw an IOException or a subtype of
            // it, such as FileNotFoundException.
            await Assert.ThrowsAnyAsync<IOException>(() => Configuration.Load());
        }
    }
}
