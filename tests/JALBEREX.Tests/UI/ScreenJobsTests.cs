/*
 * Runs screens' view models, and some of their pages, through reads, commands and tab changes.
 * Each test registers the services it needs on one shared Servicos instance, while navigation and
 * dialogs are Falso-built objects that answer by method name. The constructor installs this state
 * on JALBEREXContext and BaseViewModel before each test. Tests then check the calls those objects
 * recorded, the texts collected in mensagens and the view models' properties. Questions are
 * answered in order from respostas, so a test enqueues one answer per question it expects. Tests
 * that build pages call FormsComApp first, and the 7426 proxy test points the client at a local
 * HttpListener.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using JALBEREX.Api.Client;
using JALBEREX.Api.Client.Proxy;
using JALBEREX.Common;
using JALBEREX.Controls;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Mobile;
using JALBEREX.Services;
using JALBEREX.UI.View;
using JALBEREX.UI.ViewModel;
using Microsoft.Extensions.Caching.Memory;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace JALBEREX.Tests.UI
{
    /// <summary>
    /// 7259's trips and RFID tags, 7426's pallet of a returned box and its check, 7443's gain cancelled,
    /// 7450's item and position searches, 7452's dock filter and pallet check, each screen with its view model and its services replaced by
    /// recording fakes (7426's by the proxy web-service mode registers).
    /// </summary>
    public class ScreenJobsTests : EstadoGlobal
    {
        /// <summary>
        /// A 20-character code starting with 00, so it matches the first prefix registered in the
        /// constructor; the 7443 test reads it as the gain pallet and expects it back in
        /// ExcluirPalete.
        /// </summary>
        const string Palete = "00178912340000088002";
        /// <summary>
        /// Registry the view models resolve services from; tests add their own with chained Com
        /// calls before creating the view model.
        /// </summary>
        readonly Servicos servicos = new Servicos();
        /// <summary>
        /// Texts shown through the dialog service, in order; only string texts are added, so
        /// assertions on this list see no null entries.
        /// </summary>
        readonly List<string> mensagens = new List<string>();
        /// <summary>
        /// Answers to four-argument dialog calls, taken in order; a question asked with the queue
        /// empty makes Dequeue throw inside the dialog object.
        /// </summary>
        readonly Queue<bool> respostas = new Queue<bool>();
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the cache in place
        /// before the constructor replaces it, and Dispose puts it back.
        /// </summary>
        readonly CacheManager cache = JALBEREXContext.CacheManager;

        public ScreenJobsTests()
        {
            // Clears the context, so continuations after an await are not posted to xunit's
            // context while the test blocks on Wait() or a command.
            SynchronizationContext.SetSynchronizationContext(null);
            DependencyContainer.DependencyService = servicos;
            // A fresh in-memory cache per test, so the prefixes below and anything the view models
            // cache do not carry over between tests.
            JALBEREXContext.CacheManager = new CacheManager(new MemoryCache(new MemoryCacheOptions()));
            // Pallet codes in these tests start with 00 and box codes with 90, both 20 characters
            // long, so every read matches one of these two entries.
            JALBEREXContext.CacheManager.Set(nameof(PrefixoCodigoBarra), new List<PrefixoCodigoBarra> {
                new PrefixoCodigoBarra { IdPrefixoCb = "00", QtTamanhoCb = 20, IdTipoCb = 1 },
                new PrefixoCodigoBarra { IdPrefixoCb = "90", QtTamanhoCb = 20, IdTipoCb = 2 } });
            // Company 1, branch 10 and user OPER are what the argument assertions expect first,
            // e.g. ValidarPermissaoGanhoPorUsuario(1, 10, 42, "OPER").
            JALBEREXContext.Perfil = Falso.Criar<IPerfilService>((m, a) => m.Name switch
            {
                "get_FilialLogada" => new Filial { CdEmpresa = 1, Codigo = 10 },
                "get_Usuario" => new Usuario { CdUsuario = "OPER" },
                "get_Plataforma" => new Plataforma { Codigo = 3 },
                _ => null
            });
            // One object serves as both navigation services. Pushing the 7426 pallet check returns
            // a Palete with temperature 2.5, which the proxy test expects in the request body. A
            // generic method returns a new instance of its type argument, and anything else
            // returns null.
            JALBEREXContext.Navigation = BaseViewModel.NavigationService = Falso.Criar<INavigationService>((m, a) =>
                m.Name == nameof(INavigationService.PushModalAsync) && a[0] is JALBEREX7426_ConferirPaleteRcbViewModel ? new Palete { QtTemperatura = 2.5m }
                : m.IsGenericMethod ? Activator.CreateInstance(m.GetGenericArguments()[0]) : null);
            // Four-argument calls are the questions and take the next answer from respostas; all
            // other calls return null.
            BaseViewModel.DialogService = Falso.Criar<IDialogService>((m, a) =>
            {
                // Going busy hides the message with a null one.
                if ((m.Name == nameof(IDialogService.DisplayAlert) ? a[1] : a[0]) is string texto)
                    mensagens.Add(texto);
                return a.Length == 4 ? (object)respostas.Dequeue() : null;
            });
            // Built without a handler, so sounds the view models play on reads have no effect
            // here.
            BaseViewModel.AudioService = Falso.Criar<IAudioService>();
        }

        /// <summary>
        /// Restores the cache captured in the field before the base class's own cleanup runs.
        /// </summary>
        public override void Dispose()
        {
            JALBEREXContext.CacheManager = cache;
            base.Dispose();
        }

        /// <summary>Pages are built on the Forms stand-in with the App's resources, as PaginasTests does.</summary>
        void FormsComApp()
        {
            // The main looper is prepared before Forms.Init, and the context is then cleared again
            // so awaits keep running as the constructor set them up.
            Android.OS.Looper.PrepareMainLooper();
            SynchronizationContext.SetSynchronizationContext(null);
            Forms.Init(new Android.App.Activity(), null);
            JALBEREXContext.ConfiguracaoLeitor = new ConfiguracaoLeitor();
            // The environment goes into the same registry as the test's services, which the pages
            // read through DependencyContainer.
            servicos.Com(new JALBEREXEnvironment { ClientVersion = "1.0" });
            // Application.Current is static, so one App is created and later tests reuse it.
            if (!(Application.Current is App))
                Application.Current = new App();
        }

        /// <summary>The entry of the page's first field (an EntryControl).</summary>
        static Entry Campo(Page pagina) =>
            ((IElementController)((IElementController)pagina).Descendants().OfType<EntryControl>().First()).Descendants().OfType<Entry>().Single();

        /// <summary>A read into a focused field: the activity sets its text and sends Done.</summary>
        static void Ler(Entry campo, string texto)
        {
            // Text is set before SendCompleted, so the field's Completed handler sees the value
            // read.
            campo.Text = texto;
            ((IEntryController)campo).SendCompleted();
        }

        /// <summary>
        /// Reading 5502 on the trips page must reach ListarViagemAves as its third argument. Then
        /// two RFID tags read on the association page must each be added to the selected unload,
        /// tagged with the trip.
        /// </summary>
        [Fact]
        public void Viagens7259_lists_the_trip_read_into_its_code_and_its_RFID_field_adds_each_tag_read()
        {
            FormsComApp();
            var viagem = new RecebimentoViagemAves { CodigoEmpresa = 1, CodigoFilial = 10, CodigoViagemTransporte = 5502 };
            var bea = Falso.Criar<IBemEstarAnimalService>((m, a) => m.Name switch
            {
                nameof(IBemEstarAnimalService.ListarViagemAves) => new List<RecebimentoViagemAves> { viagem },
                nameof(IBemEstarAnimalService.ValidaRFID) => (object)true,
                _ => null
            });
            servicos.Com(bea);
            var viagens = new JALBEREX7259_ViagensPage { BindingContext = new JALBEREX7259_ViagensViewModel() };

            // The page's first EntryControl is the trip code; Done on it starts the search.
            Ler(Campo(viagens), "5502");
            Assert.Equal(5502, Falso.De(bea).Chamadas.Single(c => c.Nome == nameof(IBemEstarAnimalService.ListarViagemAves)).Args[2]);

            var vm = new JALBEREX7259_AssociacaoRFIDViewModel { RecebimentoViagemAves = viagem };
            // Waited on so that BeaDescargaSelecionada, the list the tags are added to, exists
            // before the reads.
            vm.CarregarDescargaBea().Wait();
            var pagina = new JALBEREX7259_AssociacaoRFIDPage { BindingContext = vm };
            // The RFID field is the Entry inside the page's only BarCodeFrame, not the first
            // EntryControl that Campo picks.
            var campo = ((IElementController)((IElementController)pagina).Descendants().OfType<BarCodeFrame>().Single()).Descendants().OfType<Entry>().Single();
            Ler(campo, "E28011606000020A4C3F1A01");
            Ler(campo, "E28011606000020A4C3F1A02");

            Assert.Equal(new[] { "E28011606000020A4C3F1A01", "E28011606000020A4C3F1A02" }, vm.BeaDescargaSelecionada.Rfids.Select(r => r.CdRFID));
            // The second tag carries the trip's 5502, the same code as the trip the view model was
            // given.
            Assert.Equal(5502, vm.BeaDescargaSelecionada.Rfids[1].CodigoViagemTransporte);
            Assert.Empty(mensagens);
        }

        /// <summary>
        /// An empty read must not block the next one: after reading "" and then one tag, exactly
        /// that tag is in the list.
        /// </summary>
        [Fact]
        public void AssociacaoRFID7259_a_tag_read_after_an_empty_read_is_added()
        {
            // Only ValidaRFID answers true; every other call returns null.
            servicos.Com(Falso.Criar<IBemEstarAnimalService>((m, a) => m.Name == nameof(IBemEstarAnimalService.ValidaRFID) ? (object)true : null));
            var vm = new JALBEREX7259_AssociacaoRFIDViewModel { RecebimentoViagemAves = new RecebimentoViagemAves { CodigoViagemTransporte = 5502 } };
            vm.CarregarDescargaBea().Wait();
            foreach (var leitura in new[] { "", "E28011606000020A4C3F1A01" })
            {
                vm.CBRfid = leitura;
                vm.ProcessarCodigoBarras().Wait();
            }
            Assert.Equal("E28011606000020A4C3F1A01", vm.BeaDescargaSelecionada.Rfids.Single().CdRFID);
        }

        /// <summary>
        /// Both entry types go through the real RecebimentoProxy, and the HTTP requests it sends
        /// are checked for their routes and bodies.
        /// </summary>
        [Theory]
        [InlineData(TipoEntradaPortariaEnum.DevolucaoClientes, "receber_devolucao")]
        [InlineData(TipoEntradaPortariaEnum.TransferenciaArmazem, "receber_transf_caixas_avulsas")]
        public void PaletizarCaixa7426_creates_the_pallet_of_the_boxes_received_through_the_receiving_proxy(TipoEntradaPortariaEnum entrada, string rota)
        {
            // Port 0 lets the OS choose a free port; stopping this listener releases it so the
            // HttpListener can take the same URL.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)socket.LocalEndpoint).Port}/";
            socket.Stop();
            using var api = new HttpListener();
            api.Prefixes.Add(url);
            api.Start();
            var pedidos = new List<(string Rota, string Corpo)>();
            // Serves requests until the listener stops, keeping each request's path and body in
            // the order they arrive.
            System.Threading.Tasks.Task.Run(async () =>
            {
                while (api.IsListening)
                {
                    HttpListenerContext contexto;
                    // GetContextAsync throws once the listener is disposed at the end of the test,
                    // which ends the loop.
                    try { contexto = await api.GetContextAsync(); } catch { return; }
                    lock (pedidos) pedidos.Add((contexto.Request.Url.AbsolutePath, new StreamReader(contexto.Request.InputStream).ReadToEnd()));
                    // Only the path ending in the tested route gets a pallet with code
                    // 00178912340000061900; /recebimento/validar_csn_recebimento gets JSON null.
                    var resposta = Encoding.UTF8.GetBytes(contexto.Request.Url.AbsolutePath.EndsWith(rota) ? "{\"Codigo\":\"00178912340000061900\",\"IdStatus\":1}" : "null");
                    contexto.Response.OutputStream.Write(resposta, 0, resposta.Length);
                    contexto.Response.Close();
                }
            });
            // The proxy sends to this URL with the token; both are reset in finally so later tests
            // do not reach the closed listener.
            ClientConfig.SetServiceUrl(url);
            ClientConfig.AccessToken = "T";
            try
            {
                // Only receiving is the real proxy; the address service answers every call with
                // position 9021, and the pallet and system services have no handler.
                servicos.Com<IRecebimentoService>(new RecebimentoProxy())
                    .Com(Falso.Criar<IEnderecoService>((m, a) => new Posicao { Codigo = 9021 }))
                    .Com(Falso.Criar<IPaleteService>()).Com(Falso.Criar<ISystemService>());
                var vm = new JALBEREX7426_PaletizarCaixaViewModel
                {
                    OrdemSelecionada = new OrdemCarregamento { CdOrdemCgt = 61200, NrRegistroPortaria = 8801, TipoEntrada = entrada },
                    ItemSelecionado = new ItemOrdemCarregamento { CdItem = 3310 },
                    SKU = new Item { NrSIF = 1234 },
                    Caixas = new List<CaixaOrdemCarregamento>
                    {
                        new CaixaOrdemCarregamento { CdBarraCaixa = "90178912340000061001", CdLocalEstoque = 1, DtValidade = DateTime.Today.AddDays(90) },
                        new CaixaOrdemCarregamento { CdBarraCaixa = "90178912340000061002", CdLocalEstoque = 1, DtValidade = DateTime.Today.AddDays(90) },
                    }
                };
                // Create the pallet: yes; close it: not now.
                respostas.Enqueue(true);
                respostas.Enqueue(false);

                // The command finishes asynchronously, so the test waits below for the closing
                // question instead of asserting at once.
                vm.CriarPaleteCommand.Execute(null);

                // Waits up to 10 seconds for the second question, which comes only after the
                // pallet is created; on a timeout, the texts collected so far are shown.
                Assert.True(SpinWait.SpinUntil(() => mensagens.Contains("Deseja fechar o palete?"), 10000), string.Join("; ", mensagens));
                // Exactly two requests: validation first, then the entry type's own route.
                Assert.Equal(new[] { "/recebimento/validar_csn_recebimento", "/recebimento/" + rota }, pedidos.Select(p => p.Rota));
                var enviado = JObject.Parse(pedidos[1].Corpo);
                Assert.Equal(new[] { "90178912340000061001", "90178912340000061002" }, enviado["listaCaixa"].Select(c => (string)c["CdBarraCaixa"]));
                // 2.5 is what the navigation object returned for the pushed pallet check, carried
                // into the pallet sent.
                Assert.Equal(2.5m, (decimal)enviado["paleteDestino"]["QtTemperatura"]);
                // The code from the HTTP answer is the one the view model keeps as its destination
                // pallet.
                Assert.Equal("00178912340000061900", vm.PaleteDestino.Codigo);
            }
            finally
            {
                ClientConfig.SetServiceUrl(null);
                ClientConfig.AccessToken = null;
            }
        }

        /// <summary>
        /// With permission, the pallet read is deleted from inventory 42; without it, nothing is
        /// deleted and the refusal message is shown.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CancelGanho7443_deletes_the_gain_pallet_read_only_with_permission_on_the_inventory_branch(bool permitido)
        {
            var inventario = Falso.Criar<IInventarioService>((m, a) => m.Name switch
            {
                nameof(IInventarioService.ConsultarDetalhePalete) => new InventarioDetalhe { CdEmpresa = 1, CdFilial = 10, CdInventario = 42, CdBarraPalete = Palete, IdOrigem = (int)InventarioDetalheOrigemEnum.Ganho },
                nameof(IInventarioService.ValidarPermissaoGanhoPorUsuario) => (object)permitido,
                _ => null
            });
            // The barcode service returns its fourth argument, so the read comes back unchanged.
            servicos.Com(inventario).Com(Falso.Criar<ICodigoBarraService>((m, a) => a[3]));
            var vm = new JALBEREX7443_CancelGanhoViewModel { Inventario = new Inventario { CdEmpresa = 1, CdFilial = 10, Codigo = 42 } };
            respostas.Enqueue(true);

            vm.OnReadBarCode(Palete);
            vm.DefaultCommand.Execute(null);

            var chamadas = Falso.De(inventario).Chamadas;
            // In both cases the check uses the inventory's company, branch and code plus the user:
            // 1, 10, 42, OPER.
            Assert.Equal(new object[] { 1, 10, 42, "OPER" }, chamadas.Single(c => c.Nome == nameof(IInventarioService.ValidarPermissaoGanhoPorUsuario)).Args);
            if (!permitido)
            {
                Assert.DoesNotContain(chamadas, c => c.Nome == nameof(IInventarioService.ExcluirPalete));
                Assert.Contains("Usuário sem permissão para cancelar ganho.", mensagens);
                return;
            }
            Assert.Equal(new object[] { 1, 10, 42, Palete }, chamadas.Single(c => c.Nome == nameof(IInventarioService.ExcluirPalete)).Args);
            // After the delete, the pallet read is cleared from the view model.
            Assert.Null(vm.Palete);
        }

        /// <summary>
        /// The pallet's QtCaixaConsisteEmbarque is 2. Typing 2 shows the warning, each box read
        /// raises the count, and the floating button gets Confirmar's command only once both boxes
        /// are read.
        /// </summary>
        [Fact]
        public void PalletCheck7452_shows_the_warning_the_count_and_Confirmar_as_the_boxes_are_read()
        {
            FormsComApp();
            var palete = new Palete
            {
                CdEmpresa = 1, CdFilial = 10, Codigo = "00178912340000073555", CdItem = 5120, IdTipoPalete = (int)TipoPaleteEnum.Completo, QtPecasVolume = 2, QtCaixaConsisteEmbarque = 2,
                Itens = new List<ControleEstoque> { new ControleEstoque { QtPesoLiquido = 20 } }
            };
            // The pallet service answers each box read with stock on this pallet, with the box
            // code as its second argument, so every read belongs to it.
            servicos.Com(Falso.Criar<ICodigoBarraService>((m, a) => a[3]))
                .Com(Falso.Criar<IItemService>((m, a) => new Item { Codigo = 5120 }))
                .Com(Falso.Criar<IRecebimentoService>((m, a) => new List<ControleEstoque>()))
                .Com(Falso.Criar<IPaleteService>((m, a) => new ControleEstoque { CdBarraVolume = (string)a[1], CdBarraPalete = palete.Codigo }));
            var vm = new ValidacaoCaixaPaleteViewModel { Ordem = new OrdemCarregamento { CdOrdemCgt = 73100 }, TipoOrdem = TipoOrdemEnum.Carregamento, Palete = palete };
            var pagina = new ValidacaoCaixaPaletePage { BindingContext = vm };
            // Awaited so that what OnShow loads is in place before the first read.
            vm.OnShow().Wait();
            IEnumerable<string> Textos() => ((IElementController)pagina).Descendants().OfType<Label>().Select(l => l.Text);

            // The typed 2 matches the pallet's count of 2, which gives the "Quantidade correta."
            // text.
            Ler(Campo(pagina), "2");
            Assert.Contains("Quantidade correta." + Environment.NewLine + "Confira todas as caixas.", Textos());

            vm.OnReadBarCode("90178912340000073561");
            Assert.Contains("1", Textos());
            // After one of two boxes, the floating button has no command yet.
            Assert.Null(pagina.Buttons.LastOrDefault()?.Command);
            vm.OnReadBarCode("90178912340000073562");

            Assert.Contains("2", Textos());
            Assert.Empty(mensagens);
            // The float button is Confirmar: it asks to confirm the check.
            respostas.Enqueue(false);
            pagina.Buttons.Last().Command.Execute(null);
            Assert.Equal(new[] { "Confirma a conferência do palete?" }, mensagens);
        }

        /// <summary>
        /// For a receipt order, confirming pops exactly one modal, the check's own.
        /// </summary>
        [Fact]
        public void PalletCheck7426_confirming_a_receipt_check_closes_only_its_own_screen()
        {
            var vm = new ValidacaoCaixaPaleteViewModel { TipoOrdem = TipoOrdemEnum.Recebimento, Palete = new Palete() };
            respostas.Enqueue(true);

            vm.ConfirmarCommand.Execute(null);

            Assert.Single(Falso.De(JALBEREXContext.Navigation).Chamadas, c => c.Nome == nameof(INavigationService.PopModalAsync));
        }

        /// <summary>
        /// A box with status R already on a pallet is refused, with a message naming that pallet,
        /// even though the screen opened with no box selected.
        /// </summary>
        [Fact]
        public void PaletizarCaixa7426_opened_without_a_box_refuses_a_box_the_order_already_received()
        {
            servicos.Com(Falso.Criar<ICodigoBarraService>((m, a) => a[3]))
                .Com(Falso.Criar<IRecebimentoService>((m, a) => m.Name == nameof(IRecebimentoService.ListarCaixa)
                    ? new List<CaixaOrdemCarregamento> { new CaixaOrdemCarregamento { CdBarraCaixa = "90178912340000061001", IdStatus = "R", CdBarraPalete = "00178912340000061900" } } : null));
            var vm = new JALBEREX7426_PaletizarCaixaViewModel { OrdemSelecionada = new OrdemCarregamento { CdOrdemCgt = 61200 } };

            // OnShow calls ListarCaixa, which is where the view model learns the box was already
            // received.
            vm.OnShow().Wait();
            vm.OnReadBarCode("90178912340000061001");

            Assert.Equal(new[] { "Caixa já recebida no palete 00178912340000061900." }, mensagens);
        }

        /// <summary>Runs the main thread's queue (the animations' frames, what is posted) for the time given.</summary>
        static void Rodar(int ms)
        {
            // Runs queued work in slices of up to 10 ms until the time runs out.
            var ate = DateTime.UtcNow.AddMilliseconds(ms);
            while (DateTime.UtcNow < ate)
                Android.OS.Looper.MainLooper.RunNext(TimeSpan.FromMilliseconds(10));
        }

        /// <summary>
        /// The page's button must run the command of the view model it was given, not the one its
        /// XAML built. The saved pallet must therefore carry the temperature set on the given view
        /// model.
        /// </summary>
        [Fact]
        public void PalletCheck7426_floating_button_saves_with_the_view_model_the_page_was_opened_with()
        {
            FormsComApp();
            servicos.Com(Falso.Criar<IPaleteService>());
            // The pallet check is opened as NavigationShell opens a view model: its page, built, is given it.
            var navegacoes = new List<(string Nome, object[] Args)>();
            // Set from the PushModalAsync call, so the test can reach the page that Open pushed.
            JALBEREX7426_ConferirPaleteRcb conferencia = null;
            JALBEREXContext.Navigation = BaseViewModel.NavigationService = Falso.Criar<INavigationService>((m, a) =>
            {
                navegacoes.Add((m.Name, a));
                if (m.Name == nameof(INavigationService.PushModalAsync))
                    conferencia = new JALBEREX7426_ConferirPaleteRcb { ViewModel = (IViewModel)a[0] };
                return m.IsGenericMethod ? Activator.CreateInstance(m.GetGenericArguments()[0]) : null;
            });

            // The page shows its button for the view model its XAML builds and fades it out; while that animation
            // runs, it is given the view model it was opened with, whose command must stay the button's.
            _ = JALBEREX7426_ConferirPaleteRcbViewModel.Open(new OrdemCarregamento { CdOrdemCgt = 61200 }, new Palete());
            // One second lets the fade-out run while the page is given its view model.
            Rodar(1000);
            ((JALBEREX7426_ConferirPaleteRcbViewModel)conferencia.ViewModel).QtTemperatura = -18.5m;
            // Saving pops the modal with the pallet, whose temperature is checked below.
            conferencia.ExecuteDefaultButton();
            Rodar(300);

            Assert.Empty(mensagens);
            // The first argument of the single PopModalAsync call is the pallet the check returns.
            var devolvido = (Palete)navegacoes.Single(n => n.Nome == nameof(INavigationService.PopModalAsync)).Args[0];
            Assert.Equal(-18.5m, devolvido.QtTemperatura);
        }

        [Fact]
        public void StockQuery7450_an_unknown_item_shows_only_its_message()
        {
            servicos.Com(Falso.Criar<IUsuarioService>()).Com(Falso.Criar<IItemService>()).Com(Falso.Criar<IEstoqueService>()).Com(Falso.Criar<IEnderecoService>());
            // The item service has no handler, so item 9999 is not found and only that message may
            // appear.
            var vm = new JALBEREX7450ViewModel { CdItemPesquisa = 9999 };

            vm.ValidarItemCommand.Execute(null);

            Assert.Equal(new[] { "Item não encontrado." }, mensagens);
        }

        [Fact]
        public void StockQuery7450_an_item_is_searched_in_the_item_tabs_own_area()
        {
            var estoque = Falso.Criar<IEstoqueService>();
            servicos.Com(Falso.Criar<IUsuarioService>()).Com(Falso.Criar<IItemService>((m, a) => new Item { Codigo = 5120 })).Com(estoque).Com(Falso.Criar<IEnderecoService>());
            var vm = new JALBEREX7450ViewModel { CdItemPesquisa = 5120, Estocagem = new EstocagemFisica { Codigo = 1 }, EstocagemItem = new EstocagemFisica { Codigo = 2 } };

            vm.ValidarItemCommand.Execute(null);

            // The search passes the item tab's area, 2, not the position tab's 1, after branch
            // values 1, 10 and item 5120.
            Assert.Equal(new object[] { 1, 10, 5120, 2 }, Falso.De(estoque).Chamadas.Single(c => c.Nome == nameof(IEstoqueService.ConsultarPosicaoItem)).Args);
        }

        [Fact]
        public void StockQuery7450_a_position_read_lists_that_slot_and_a_failed_reload_of_it_is_shown()
        {
            // ObterPosicaoCB answers the read, and ObterPosicao answers the reload through
            // recarregada, which is set to null before the second read.
            var posicao = new Posicao { Codigo = 880, CdLocalEstocagem = 1, CdEstocagemRua = 4, CdEstocagemBox = 7, DsSiglaRua = "R04", DsSiglaBox = "B07", DsSigla = "P2" };
            Posicao recarregada = posicao;
            var estoque = Falso.Criar<IEstoqueService>((m, a) => new List<EstoquePosicao>());
            servicos.Com(Falso.Criar<IUsuarioService>()).Com(estoque).Com(Falso.Criar<IEnderecoService>((m, a) => m.Name switch
            {
                nameof(IEnderecoService.ObterPosicaoCB) => posicao,
                nameof(IEnderecoService.ObterPosicao) => recarregada,
                _ => null
            }));
            var vm = new JALBEREX7450ViewModel();

            vm.OnReadBarCode("0880");
            // Read 0880 lists slot 880 at local 1, street 4, box 7, after the branch values 1 and
            // 10.
            Assert.Equal(new object[] { 1, 10, 1, 4, 7, 880 }, Falso.De(estoque).Chamadas.Single(c => c.Nome == nameof(IEstoqueService.ConsultarEstoquePosicao)).Args);
            Assert.Same(posicao, vm.Posicao);

            // The reload now finds nothing, so Posicao is cleared and a message is shown.
            recarregada = null;
            vm.OnReadBarCode("0881");
            Assert.Null(vm.Posicao);
            Assert.NotEmpty(mensagens.Where(m => m != null));
        }

        /// <summary>
        /// After a dock read filters the orders, clearing the dock and searching again passes 0 as
        /// the fifth argument, which lists every dock.
        /// </summary>
        [Fact]
        public void Embarque7452_clearing_the_dock_lists_the_orders_of_every_dock_again()
        {
            var cgt = Falso.Criar<ICarregamentoService>((m, a) => new List<OrdemCarregamento>());
            servicos.Com(cgt).Com(Falso.Criar<IEnderecoService>((m, a) => new Posicao { Codigo = 31 }));
            var vm = new JALBEREX7452ViewModel();

            // The first search is filtered by the position code 31 that the address service
            // returns for the read.
            vm.OnReadBarCode("DOCA31");
            vm.DsDoca = "";
            vm.ConsultarDocaCommand.Execute(null);

            // Two listing calls in order: the fifth argument is 31, then 0.
            Assert.Equal(new object[] { 31, 0 }, Falso.De(cgt).Chamadas.Where(c => c.Nome == nameof(ICarregamentoService.ListarOrdemAberta)).Select(c => c.Args[4]));
        }
    }
}
