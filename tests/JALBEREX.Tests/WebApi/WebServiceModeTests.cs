using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.RegularExpressions;
using JALBEREX.Api.Client;
using JALBEREX.Droid.Host;
using JALBEREX.UI.View;
using Xamarin.Forms;
using Xunit;

namespace JALBEREX.Tests.WebApi
{
    /// <summary>
    /// Web-service mode from the program's start: settings.webservice.xml (branch FILIAL_WEBSERVICE)
    /// points UrlApi at the web API stand-in, which answers the proxies from a data folder.
    /// </summary>
    public class WebServiceModeTests
    {
        private const string Etiqueta = "00178912340000012345";

        [Fact]
        public void SignsInOpensModuleAndShowsScannedPalletIn7409Consulta()
        {
            var data = ExampleData();
            var port = FreePort();
            var settings = Settings(data, port);

            using var api = StartStandIn(port, data);
            var output = new StringWriter();
            var host = StartHost(settings, output);
            try
            {
                SignIn(host, output);

                // The side menu lists the module; tapping it opens the module's menu.
                host.Handle("@menu");
                host.Handle(Regex.Match(output.ToString().Split('\n').Last(l => l.Contains("@menu") && l.Contains("Paletizacao")), @"@menu \d+").Value);
                Until(host, () => DroidHost.CurrentPage is ModuloPage, output);
                Assert.Contains("7409 - Paletizacao Mista", host.Screen());
                Tap(host, "7409", output);
                Until(host, () => DroidHost.CurrentPage is JALBEREX7409, output);
                Tap(host, "Consulta", output);
                Until(host, () => DroidHost.CurrentPage is JALBEREX7409_Consulta, output);

                host.Scan(Etiqueta);
                // The pallet's code in the field, then its boxes (code, pieces, net weight).
                Until(host, () => host.Screen().Contains("90178912340000000012"), output);
                var tela = host.Screen();
                Assert.True(Regex.IsMatch(tela, $@"\[{Etiqueta}\][^\n]*\n(.*\n)*.*90178912340000000011\n.*12\n.*18,40\n.*90178912340000000012\n.*12\n.*18,75"), tela);

                var requests = File.ReadAllLines(Path.Combine(data, "requests.jsonl"))
                    .Select(l => JsonDocument.Parse(l).RootElement)
                    .Select(r => (Rota: r.GetProperty("method").GetString() + " " + r.GetProperty("route").GetString(), Query: r.GetProperty("query").GetString(), Body: r.GetProperty("body").GetString()))
                    .ToList();
                // versao/3 is asked only while a network interface is up (Conectivity).
                Assert.Equal(new[]
                {
                    "POST autenticacao/login", "GET usuario/validacao_usuario", "GET usuario/filial", "GET usuario/modulo", "GET usuario/programa",
                    "GET plataforma", "GET endereco/estocagem", "GET codigobarra/prefixo", "POST acesso",
                    "GET usuario/validacao_ambiente", "GET codigobarra/sequencial", "GET palete",
                }, requests.Select(r => r.Rota).Where(r => r != "GET versao/3"));
                Assert.Contains("\"Username\":\"OPERADOR\"", requests[0].Body);
                Assert.Contains("cdProcessoGerencial=JALBEREX", requests.First(r => r.Rota == "GET usuario/modulo").Query);
                Assert.Contains($"idTipoCB=1&cdSequencia={Etiqueta}", requests.First(r => r.Rota == "GET codigobarra/sequencial").Query);
                Assert.Equal($"cdEmpresa=1&cdFilial=999&cdPalete={Etiqueta}&idCarregarVolumes=true", requests.Last().Query);

                // A route the API does not answer: its error message reaches the operator.
                File.Delete(Path.Combine(data, "GET", "palete.json"));
                host.Scan(Etiqueta);
                Until(host, () => output.ToString().Contains("Sem resposta para GET /palete no stand-in da API."), output);
            }
            finally
            {
                // The app leaves the screen, as when the host's input ends: its scanner receiver goes.
                host.Activity.PerformPause();
                host.Activity.PerformStop();
            }
            Directory.Delete(data, true);
            File.Delete(settings);
        }

        /// <summary>
        /// Home's "Últimos acessos" lists both modules of the user's; each row opens its module's menu, one after the
        /// other and the last one again, the menu's first item going home in between.
        /// </summary>
        [Fact]
        public void TwoRecentModulesOpenFromHomeOneAfterTheOther()
        {
            var data = ExampleData();
            File.WriteAllText(Path.Combine(data, "GET", "usuario", "modulo.json"), @"[
                {""CdProcessoGerencial"": ""JALBEREX"", ""Codigo"": 2, ""Descricao"": ""PALETIZACAO"", ""CdModuloPai"": 0},
                {""CdProcessoGerencial"": ""JALBEREX"", ""Codigo"": 4, ""Descricao"": ""RECEBIMENTO"", ""CdModuloPai"": 0}]");
            File.WriteAllText(Path.Combine(data, "GET", "usuario", "programa.json"), @"[
                {""CdModulo"": 2, ""Codigo"": ""JALBEREX7409"", ""Descricao"": ""COL-PALETIZACAO MISTA""},
                {""CdModulo"": 4, ""Codigo"": ""JALBEREX7450"", ""Descricao"": ""COL-CONSULTA ESTOQUE""}]");
            var port = FreePort();
            var settings = Settings(data, port);
            // The recent list is kept in the app's private files: a fresh folder, as on a new device.
            var appData = Environment.GetEnvironmentVariable("JALBEREX_APPDATA");
            Environment.SetEnvironmentVariable("JALBEREX_APPDATA", data + "-app");

            using var api = StartStandIn(port, data);
            var output = new StringWriter();
            var host = StartHost(settings, output);
            try
            {
                SignIn(host, output);
                foreach (var (modulo, programa) in new[] { ("Paletizacao", "7409 - Paletizacao Mista"), ("Recebimento", "7450 - Consulta Estoque"), ("Recebimento", "7450 - Consulta Estoque") })
                {
                    host.Handle(Regex.Match(host.Screen(), $@"@\d+(?= {modulo}\n)").Value);
                    Until(host, () => DroidHost.CurrentPage is ModuloPage && DroidHost.CurrentPage.Title == modulo, output);
                    Assert.Contains(programa, host.Screen());
                    host.Handle("@menu 1");
                    Until(host, () => DroidHost.CurrentPage is Welcome, output);
                }
            }
            finally
            {
                host.Activity.PerformPause();
                host.Activity.PerformStop();
                ClientConfig.AccessToken = null;
                ClientConfig.SetServiceUrl(null);
                Environment.SetEnvironmentVariable("JALBEREX_APPDATA", appData);
            }
            Directory.Delete(data, true);
            Directory.Delete(data + "-app", true);
            File.Delete(settings);
        }

        /// <summary>
        /// 7203's photo page, run as the user runs the host: a photo from its camera on one item and one from its file
        /// picker on another (each the path typed after the host's prompt) is registered (inserir_foto) and its copy sent
        /// to the file server through the API (remotefile/UploadFile, into the page's folder Dados\EmbLib).
        /// </summary>
        [Fact]
        public void InspecaoFoto7203_registers_and_uploads_a_photo_from_the_hosts_camera_and_one_from_its_file_picker()
        {
            var data = Dados7203(
                ("GET/embarqueliberado/listar_itens_inspecao", @"[{""CdEmpresa"": 1, ""CdFilial"": 999, ""CdOrdemCgt"": 900, ""CdFluxo"": 12, ""CdItem"": 1, ""IdTipoInspecao"": 1},
                    {""CdEmpresa"": 1, ""CdFilial"": 999, ""CdOrdemCgt"": 900, ""CdFluxo"": 12, ""CdItem"": 2, ""IdTipoInspecao"": 1}]"),
                ("GET/embarqueliberado/listar_fotos", "[]"),
                ("POST/embarqueliberado/inserir_foto@cdItem=1", @"""900_1.jpg"""),
                ("POST/embarqueliberado/inserir_foto@cdItem=2", @"""900_2.jpg"""));
            var fotos = new[] { data + "-camera.jpg", data + "-arquivo.jpg" };
            var bytes = new[] { 8, 9 }.Select(w => { using var bitmap = new SkiaSharp.SKBitmap(w, 6); return bitmap.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 90).ToArray(); }).ToArray();
            File.WriteAllBytes(fotos[0], bytes[0]);
            File.WriteAllBytes(fotos[1], bytes[1]);

            // Sign in, 7203, order 900, Inspecionar; item 1's photos, the camera; back, item 2's, the file picker.
            var requests = Run7203(data, "@2", "@1", fotos[0], "@back", "@4", "@2", fotos[1]);
            Assert.Equal(new[] { "autenticacao/login", "embarqueliberado/inserir_foto", "remotefile/UploadFile", "embarqueliberado/inserir_foto", "remotefile/UploadFile" }, requests.Select(r => r.Rota));
            for (var i = 1; i <= 2; i++)
            {
                Assert.Equal($"cdEmpresa=1&cdFilial=999&cdOrdemCgt=900&cdFluxo=12&cdItem={i}&cdUsuario=OPERADOR&ext=.jpg", requests[2 * i - 1].Query);
                // The stand-in records the body as UTF-8 text: the photo's bytes, read the same way, and its path.
                Assert.Contains(System.Text.Encoding.UTF8.GetString(bytes[i - 1]), requests[2 * i].Body);
                Assert.Contains($@"Dados\EmbLib\900_{i}.jpg", requests[2 * i].Body);
                File.Delete(Path.Combine(Xamarin.Essentials.FileSystem.CacheDirectory, $"900_{i}.jpg"));
            }
            Directory.Delete(data, true);
        }

        /// <summary>
        /// 7203's photo page: a photo the file server lacks shows the upload icon; one tap sends it again and the icon
        /// goes away, so a second tap on the same place is the photo's trash: its question is answered no, and nothing more is sent.
        /// </summary>
        [Fact]
        public void InspecaoFoto7203_a_photo_missing_on_the_file_server_is_sent_again_once_and_loses_its_upload_icon()
        {
            var data = Dados7203(
                ("GET/embarqueliberado/listar_itens_inspecao", @"[{""CdEmpresa"": 1, ""CdFilial"": 999, ""CdOrdemCgt"": 900, ""CdFluxo"": 12, ""CdItem"": 1, ""IdTipoInspecao"": 1}]"),
                ("GET/embarqueliberado/listar_fotos", @"[{""CdOrdemCgt"": 900, ""CdItem"": 1, ""Sequencia"": 1, ""CdFoto"": ""900_1_1.jpg""}]"),
                ("GET/remotefile", @""""""));
            File.WriteAllText(Path.Combine(Xamarin.Essentials.FileSystem.CacheDirectory, "900_1_1.jpg"), "foto-local");

            // Sign in, 7203, order 900, Inspecionar; item 1's photos; the row's upload icon (@2), then @2 again, "Não".
            var requests = Run7203(data, "@2", "@2", "@2", "Não");
            Assert.Null(Android.App.AlertDialog.Current);
            Assert.Equal(new[] { "autenticacao/login", "remotefile/UploadFile" }, requests.Select(r => r.Rota));
            Assert.Contains(@"Dados\EmbLib\900_1_1.jpg", requests[1].Body);
            Assert.Contains("foto-local", requests[1].Body);
            File.Delete(Path.Combine(Xamarin.Essentials.FileSystem.CacheDirectory, "900_1_1.jpg"));
            Directory.Delete(data, true);
        }

        /// <summary>A data folder for 7203 on order 900 (flow 12), with the answers given and an upload that succeeds.</summary>
        private static string Dados7203(params (string Rota, string Json)[] respostas)
        {
            var data = ExampleData();
            foreach (var (route, json) in new[]
            {
                ("GET/usuario/programa", @"[{""CdModulo"": 2, ""Codigo"": ""JALBEREX7203"", ""Descricao"": ""COL-EMBARQUE LIBERADO""}]"),
                ("GET/embarqueliberado/listar_fluxo_inspecao", @"[{""Codigo"": 12, ""IdStatus"": 1}]"),
                ("GET/embarqueliberado/listar_dados_inspecao", @"[{""CdOrdemCgt"": 900, ""IdStatus"": 1}]"),
                ("POST/remotefile/UploadFile", "null"),
            }.Concat(respostas))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(data, route)));
                File.WriteAllText(Path.Combine(data, route + ".json"), json);
            }
            return data;
        }

        /// <summary>
        /// Runs the host on the data given up to order 900's items in 7203 (sign in, the module, 7203, the order,
        /// Inspecionar), then the lines given; the POSTs it made after its access record.
        /// </summary>
        private static System.Collections.Generic.List<(string Rota, string Query, string Body)> Run7203(string data, params string[] linhas)
        {
            var port = FreePort();
            var settings = Settings(data, port);
            using var api = StartStandIn(port, data);
            ClientConfig.AccessToken = null;
            ClientConfig.SetServiceUrl(null);
            try
            {
                new DroidHost(new StringWriter(), TimeSpan.FromMilliseconds(1000)) { SettingsFile = settings }
                    .Run(new StringReader(string.Join("\n", new[] { "@1", "OPERADOR", "1", "@menu 2", "@1", "@1 900", "@4" }.Concat(linhas))), false);
            }
            finally
            {
                Xamarin.Essentials.MediaPicker.Capture = null;
                Xamarin.Essentials.FilePicker.Choose = null;
                ClientConfig.AccessToken = null;
                ClientConfig.SetServiceUrl(null);
                File.Delete(settings);
            }
            return File.ReadAllLines(Path.Combine(data, "requests.jsonl")).Select(l => JsonDocument.Parse(l).RootElement)
                .Where(r => r.GetProperty("method").GetString() == "POST" && r.GetProperty("route").GetString() != "acesso")
                .Select(r => (Rota: r.GetProperty("route").GetString(), Query: r.GetProperty("query").GetString(), Body: r.GetProperty("body").GetString()))
                .ToList();
        }

        /// <summary>The device host on the settings given, started with no token or address another test left (they are process-wide).</summary>
        private static DroidHost StartHost(string settings, StringWriter output)
        {
            ClientConfig.AccessToken = null;
            ClientConfig.SetServiceUrl(null);
            var host = new DroidHost(output, TimeSpan.FromMilliseconds(1000)) { SettingsFile = settings };
            host.Start();
            return host;
        }

        /// <summary>A data folder for the stand-in, holding the example's answers.</summary>
        private static string ExampleData()
        {
            var data = Directory.CreateTempSubdirectory("jbx-api-").FullName;
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "example"), "*.json", SearchOption.AllDirectories))
            {
                var target = Path.Combine(data, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "example"), file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            return data;
        }

        /// <summary>settings.webservice.xml, beside the data folder, pointed at the stand-in's port.</summary>
        private static string Settings(string data, int port)
        {
            var settings = Path.Combine(Path.GetDirectoryName(data), Path.GetFileName(data) + "-settings.xml");
            File.WriteAllText(settings, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.webservice.xml"))
                .Replace("http://127.0.0.1:5080/", $"http://127.0.0.1:{port}/"));
            return settings;
        }

        /// <summary>From the start: the password is typed; the user is read into its field, whose completion signs in; platform 1 is scanned.</summary>
        private static void SignIn(DroidHost host, StringWriter output)
        {
            Until(host, () => DroidHost.CurrentPage is AutenticacaoPage, output);
            var fields = ((IElementController)DroidHost.CurrentPage).Descendants().OfType<Entry>().ToList();
            fields[1].Text = "SEGREDO";
            Assert.True(fields[0].Focus());
            host.Scan("operador");
            Until(host, () => DroidHost.CurrentPage is Welcome, output);

            host.Scan("1");
            Until(host, () => JALBEREX.Common.JALBEREXContext.Perfil.Plataforma?.Codigo == 1, output);
        }

        internal static void Until(DroidHost host, Func<bool> condition, StringWriter output)
        {
            var i = 0;
            do
            {
                host.Settle();
            }
            while (!condition() && ++i < 30);
            Assert.True(condition(), output.ToString());
        }

        /// <summary>Taps the page's button whose text holds the given text, as the host's "@N" does.</summary>
        internal static void Tap(DroidHost host, string text, StringWriter output)
        {
            var line = host.Screen().Split('\n').FirstOrDefault(l => l.TrimStart().StartsWith("@") && l.Contains("<") && l.Contains(text));
            Assert.True(line != null, output.ToString());
            host.Handle(line.Trim().Split(' ')[0]);
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>The stand-in, as the README starts it: its own process, on the port and data folder given.</summary>
        private static StandIn StartStandIn(int port, string data)
        {
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "JALBEREX.WebApi.Stub.dll"));
            start.ArgumentList.Add(port.ToString());
            start.ArgumentList.Add(data);
            var process = Process.Start(start);
            Assert.StartsWith("Listening on", process.StandardOutput.ReadLine());
            return new StandIn(process);
        }

        private sealed class StandIn : IDisposable
        {
            private readonly Process process;

            public StandIn(Process process)
            {
                this.process = process;
            }

            public void Dispose()
            {
                process.Kill();
                process.WaitForExit();
            }
        }
    }
}
