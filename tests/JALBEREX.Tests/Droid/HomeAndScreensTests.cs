using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using JALBEREX.Api.Client;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Droid.Host;
using JALBEREX.Mobile;
using JALBEREX.Services;
using JALBEREX.Tests.UI;
using JALBEREX.Tests.WebApi;
using JALBEREX.UI.View;
using JALBEREX.UI.ViewModel;
using Looper = Android.OS.Looper;
using Xamarin.Forms;
using Xunit;

namespace JALBEREX.Tests.Droid
{
    /// <summary>Home's recent modules, from the program's start in web-service mode.</summary>
    public class HomeTests
    {
        [Fact]
        public void Two_recent_modules_open_from_home_one_after_the_other()
        {
            var data = Directory.CreateTempSubdirectory("jbx-api-").FullName;
            var exemplo = Path.Combine(AppContext.BaseDirectory, "example");
            foreach (var file in Directory.GetFiles(exemplo, "*.json", SearchOption.AllDirectories))
            {
                var target = Path.Combine(data, Path.GetRelativePath(exemplo, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            File.WriteAllText(Path.Combine(data, "GET", "usuario", "modulo.json"), @"[
                {""CdProcessoGerencial"": ""JALBEREX"", ""Codigo"": 2, ""Descricao"": ""PALETIZACAO"", ""CdModuloPai"": 0},
                {""CdProcessoGerencial"": ""JALBEREX"", ""Codigo"": 4, ""Descricao"": ""RECEBIMENTO"", ""CdModuloPai"": 0}]");
            File.WriteAllText(Path.Combine(data, "GET", "usuario", "programa.json"), @"[
                {""CdModulo"": 2, ""Codigo"": ""JALBEREX7409"", ""Descricao"": ""COL-PALETIZACAO MISTA""},
                {""CdModulo"": 4, ""Codigo"": ""JALBEREX7450"", ""Descricao"": ""COL-CONSULTA ESTOQUE""}]");
            var port = WebServiceModeTests.FreePort();
            var settings = data + "-settings.xml";
            File.WriteAllText(settings, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.webservice.xml"))
                .Replace("http://127.0.0.1:5080/", $"http://127.0.0.1:{port}/"));
            // The recent list is kept in the app's private files: a fresh folder, as on a new device.
            var appData = System.Environment.GetEnvironmentVariable("JALBEREX_APPDATA");
            System.Environment.SetEnvironmentVariable("JALBEREX_APPDATA", data + "-app");

            using var api = WebServiceModeTests.StartStandIn(port, data);
            ClientConfig.AccessToken = null;
            ClientConfig.SetServiceUrl(null);
            Looper.PrepareMainLooper();
            var output = new StringWriter();
            var host = new DroidHost(output, TimeSpan.FromMilliseconds(1000)) { SettingsFile = settings };
            host.Start();
            try
            {
                WebServiceModeTests.Until(host, () => DroidHost.CurrentPage is AutenticacaoPage, output);
                var fields = ((IElementController)DroidHost.CurrentPage).Descendants().OfType<Entry>().ToList();
                Assert.True(fields[0].Focus());
                host.Scan("operador");
                WebServiceModeTests.Until(host, () => DroidHost.CurrentPage is Welcome, output);
                host.Scan("1");
                WebServiceModeTests.Until(host, () => JALBEREXContext.Perfil.Plataforma?.Codigo == 1, output);

                // "Últimos acessos" lists both modules; each row opens its module's menu, and the menu's first item
                // goes home again.
                foreach (var (modulo, programa) in new[] { ("Paletizacao", "7409 - Paletizacao Mista"), ("Recebimento", "7450 - Consulta Estoque") })
                {
                    host.Handle(Regex.Match(host.Screen(), $@"@\d+(?= {modulo}\n)").Value);
                    WebServiceModeTests.Until(host, () => DroidHost.CurrentPage is ModuloPage && DroidHost.CurrentPage.Title == modulo, output);
                    Assert.Contains(programa, host.Screen());
                    host.Handle("@menu 1");
                    WebServiceModeTests.Until(host, () => DroidHost.CurrentPage is Welcome, output);
                }
            }
            finally
            {
                host.Activity.PerformPause();
                host.Activity.PerformStop();
                ClientConfig.AccessToken = null;
                ClientConfig.SetServiceUrl(null);
                System.Environment.SetEnvironmentVariable("JALBEREX_APPDATA", appData);
            }
            Directory.Delete(data, true);
            Directory.Delete(data + "-app", true);
            File.Delete(settings);
        }
    }

    /// <summary>
    /// 7426's pallet check saved by its floating button and 7450's unknown item, each screen with its view model
    /// and its services replaced by recording fakes.
    /// </summary>
    public class PalletCheckAndStockQueryTests : EstadoGlobal
    {
        readonly Servicos servicos = new Servicos();
        readonly List<string> mensagens = new List<string>();
        readonly List<(string Nome, object[] Args)> navegacoes = new List<(string, object[])>();
        JALBEREX7426_ConferirPaleteRcb conferencia;

        public PalletCheckAndStockQueryTests()
        {
            DependencyContainer.DependencyService = servicos;
            JALBEREXContext.Perfil = Falso.Criar<IPerfilService>((m, a) => m.Name switch
            {
                "get_FilialLogada" => new Filial { CdEmpresa = 1, Codigo = 10 },
                "get_Usuario" => new Usuario { CdUsuario = "OPER" },
                "get_Plataforma" => new Plataforma { Codigo = 3 },
                _ => null
            });
            // The pallet check is opened as NavigationShell opens a view model: its page, built, is given it.
            JALBEREXContext.Navigation = BaseViewModel.NavigationService = Falso.Criar<INavigationService>((m, a) =>
            {
                navegacoes.Add((m.Name, a));
                if (m.Name == nameof(INavigationService.PushModalAsync))
                    conferencia = new JALBEREX7426_ConferirPaleteRcb { ViewModel = (IViewModel)a[0] };
                return m.IsGenericMethod ? Activator.CreateInstance(m.GetGenericArguments()[0]) : null;
            });
            BaseViewModel.DialogService = Falso.Criar<IDialogService>((m, a) =>
            {
                if ((m.Name == nameof(IDialogService.DisplayAlert) ? a[1] : a[0]) is string texto)
                    mensagens.Add(texto);
                return null;
            });
            BaseViewModel.AudioService = Falso.Criar<IAudioService>();
        }

        /// <summary>Runs the main thread's queue (the animations' frames, what is posted) for the time given.</summary>
        static void Rodar(int ms)
        {
            var ate = DateTime.UtcNow.AddMilliseconds(ms);
            while (DateTime.UtcNow < ate)
                Looper.MainLooper.RunNext(TimeSpan.FromMilliseconds(10));
        }

        [Fact]
        public void PalletCheck7426_floating_button_saves_with_the_view_model_the_page_was_opened_with()
        {
            Looper.PrepareMainLooper();
            Forms.Init(new Android.App.Activity(), null);
            JALBEREXContext.ConfiguracaoLeitor = new ConfiguracaoLeitor();
            servicos.Com(new JALBEREXEnvironment { ClientVersion = "1.0" }).Com(Falso.Criar<IPaleteService>());
            if (!(Application.Current is App))
                Application.Current = new App();

            // The page shows its button for the view model its XAML builds and fades it out; while that animation
            // runs, it is given the view model it was opened with, whose command must stay the button's.
            _ = JALBEREX7426_ConferirPaleteRcbViewModel.Open(new OrdemCarregamento { CdOrdemCgt = 61200 }, new Palete());
            Rodar(1000);
            ((JALBEREX7426_ConferirPaleteRcbViewModel)conferencia.ViewModel).QtTemperatura = -18.5m;
            conferencia.ExecuteDefaultButton();
            Rodar(300);

            Assert.Empty(mensagens);
            var devolvido = (Palete)navegacoes.Single(n => n.Nome == nameof(INavigationService.PopModalAsync)).Args[0];
            Assert.Equal(-18.5m, devolvido.QtTemperatura);
        }

        [Fact]
        public void StockQuery7450_an_unknown_item_shows_only_its_message()
        {
            servicos.Com(Falso.Criar<IUsuarioService>()).Com(Falso.Criar<IItemService>()).Com(Falso.Criar<IEstoqueService>()).Com(Falso.Criar<IEnderecoService>());
            var vm = new JALBEREX7450ViewModel { CdItemPesquisa = 9999 };

            vm.ValidarItemCommand.Execute(null);

            Assert.Equal(new[] { "Item não encontrado." }, mensagens);
        }
    }
}
