/*
 * Exercises the screen view models against recording fakes, asserting the service calls each
 * command makes, what it shows in dialogs and where it navigates. The constructor installs the
 * shared fakes: a profile, a navigation fake whose PushModalAsync result comes from retornoModal,
 * and a dialog fake that records every message and answers confirmations with confirmar. Each test
 * sets any fields it needs and registers its service fakes in servicos. Then it drives commands in
 * the order a user would and reads back the recorded calls through Chamadas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using JALBEREX.UI.ViewModel;
using Xunit;

namespace JALBEREX.Tests.UI
{
    /// <summary>
    /// The rules of the screens' view models written for JALBEREX.UI, each with its services replaced by recording fakes.
    /// </summary>
    public class ViewModelsTests : EstadoGlobal
    {
        /// <summary>
        /// Registry that view models resolve their services from; each test adds its own fakes with
        /// Com before building a view model.
        /// </summary>
        readonly Servicos servicos = new Servicos();
        /// <summary>
        /// Every message passed to the dialog fake, in order, so tests can assert which errors were
        /// shown.
        /// </summary>
        readonly List<string> mensagens = new List<string>();
        /// <summary>
        /// Value the navigation fake returns for PushModalAsync, which lets a test decide what a
        /// modal hands back to the screen that opened it.
        /// </summary>
        object retornoModal;
        /// <summary>
        /// Answer given to four-argument dialog calls; true unless a test sets it to false.
        /// </summary>
        bool confirmar = true;
        /// <summary>
        /// Kept so tests can read its recorded calls after a view model has navigated.
        /// </summary>
        INavigationService navegacao;

        public ViewModelsTests()
        {
            // With no synchronization context, awaits inside commands resume on the thread pool,
            // so blocking on Result or Wait in a test does not deadlock.
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            DependencyContainer.DependencyService = servicos;
            // The profile fake answers only the three property getters below and returns null for
            // anything else. Its NrSIF of 55 and Plataforma of 3 reappear later in the asserted
            // service arguments.
            JALBEREXContext.Perfil = Falso.Criar<IPerfilService>((m, a) => m.Name switch
            {
                "get_FilialLogada" => new Filial { CdEmpresa = 1, Codigo = 10, NrSIF = 55 },
                "get_Usuario" => new Usuario { CdUsuario = "OPER" },
                "get_Plataforma" => new Plataforma { Codigo = 3 },
                _ => null
            });
            // Generic methods such as GetViewModel return a new instance of their type argument,
            // so pushes have a page object to work with; every other call returns null.
            navegacao = Falso.Criar<INavigationService>((m, a) =>
                m.Name == nameof(INavigationService.PushModalAsync) ? retornoModal
                : m.IsGenericMethod ? Activator.CreateInstance(m.GetGenericArguments()[0]) : null);
            BaseViewModel.NavigationService = navegacao;
            BaseViewModel.DialogService = Falso.Criar<IDialogService>((m, a) =>
            {
                // For DisplayAlert the message is the second argument; for the other dialog
                // methods it is the first.
                mensagens.Add((string)(m.Name == nameof(IDialogService.DisplayAlert) ? a[1] : a[0]));
                // A four-argument call is answered with confirmar; all others return null.
                return a.Length == 4 ? (object)confirmar : null;
            });
            BaseViewModel.AudioService = Falso.Criar<IAudioService>();
        }

        /// <summary>
        /// Returns the name and arguments of every call made on the given fake, in call order.
        /// </summary>
        List<(string Nome, object[] Args)> Chamadas(object falso) => Falso.De(falso).Chamadas;

        [Theory]
        [InlineData(true, true)]
        [InlineData(null, false)]
        public void MensagemEmbarque_answers_true_only_when_the_operator_confirms(bool? resposta, bool esperado)
        {
            // Null stands for a modal closed without an answer, which Open must turn into false.
            retornoModal = resposta;
            var palete = new Palete { Itens = new List<ControleEstoque> { new ControleEstoque { QtPecasVolume = 4 }, new ControleEstoque { QtPecasVolume = 6 } } };

            // Open resolves with whatever PushModalAsync returned, so the result mirrors
            // retornoModal.
            Assert.Equal(esperado, MensagemEmbarqueViewModel.Open(palete, "Confirma?").Result);
            // The view model handed to PushModalAsync is the modal itself; the test takes it to
            // inspect what it displays.
            var vm = (MensagemEmbarqueViewModel)Chamadas(navegacao).Single(c => c.Nome == nameof(INavigationService.PushModalAsync)).Args[0];
            // TotalCaixas sums QtPecasVolume over the pallet items: 4 + 6 = 10.
            Assert.Equal((10, "Confirma?"), (vm.TotalCaixas, vm.Mensagem));

            vm.DefaultCommand.Execute(null);
            // The confirm command closes the modal and passes true to PopModalAsync.
            Assert.Equal(true, Chamadas(navegacao).Last(c => c.Nome == nameof(INavigationService.PopModalAsync)).Args[0]);
        }

        [Fact]
        public void Inspecao7203_saves_each_answer_by_its_kind_and_returns_the_choice_to_finalize()
        {
            var servico = Falso.Criar<IEmbarqueLiberadoService>();
            servicos.Com(servico);
            // The finishing question is answered no, so the modal is expected to close with false.
            confirmar = false;
            var vm = new JALBEREX7203_InspecaoViewModel
            {
                CdOrdemCgt = 900, CdEmpresa = 1, CdFilial = 10, Fluxo = new EmbarqueLiberadoFluxo { Codigo = 2 },
                ItensInspecaoOC = new List<ItemInspecaoOC>
                {
                    new ItemInspecaoOC { CdItem = 7, IdSelecao = 0, DsValor = "-18" },
                    new ItemInspecaoOC { CdItem = 8, IdSelecao = 1, ItemValorSelecionado = new EmbarqueLiberadoItemValor { Descricao = "OK" } },
                    new ItemInspecaoOC { CdItem = 9, IdSelecao = 2, DtInformada = new DateTime(2026, 3, 5) },
                }
            };

            // The save button shows for the items the caller handed.
            vm.OnShow().Wait();
            // Items passed in by the caller count as unsaved data as soon as the page shows.
            Assert.True(vm.HasDataUpdated);
            vm.DefaultCommand.Execute(null);

            // Arguments 4 to 6 of SalvarItem are the item code, the answer text and the answer
            // kind.
            var salvos = Chamadas(servico).Where(c => c.Nome == nameof(IEmbarqueLiberadoService.SalvarItem)).Select(c => (c.Args[4], c.Args[5], c.Args[6])).ToList();
            // The kind is IdSelecao plus one: 0, 1 and 2 become 1, 2 and 3. The text comes from
            // DsValor, from the chosen option's Descricao, or from the date written
            // day/month/year.
            Assert.Equal(new[] { ((object)7, (object)"-18", (object)1), (8, "OK", 2), (9, "05/03/2026", 3) }, salvos);
            Assert.False(vm.HasDataUpdated);
            // The "no" answer from confirmar is what PopModalAsync receives.
            Assert.Equal(false, Chamadas(navegacao).Single(c => c.Nome == nameof(INavigationService.PopModalAsync)).Args[0]);
        }

        [Fact]
        public void Inspecao7203_loads_the_options_of_its_selection_items_with_the_saved_answer_chosen()
        {
            var opcoes = new List<EmbarqueLiberadoItemValor> { new EmbarqueLiberadoItemValor { Descricao = "OK" }, new EmbarqueLiberadoItemValor { Descricao = "NAO OK" } };
            // ListarValorItens returns options only for item 8, so only that selection item should
            // get a list.
            servicos.Com(Falso.Criar<IEmbarqueLiberadoService>((m, a) => m.Name switch
            {
                nameof(IEmbarqueLiberadoService.ListarItensInspecao) => new List<ItemInspecaoOC> { new ItemInspecaoOC { CdItem = 7 }, new ItemInspecaoOC { CdItem = 8, IdSelecao = 1, DsValor = "NAO OK" } },
                nameof(IEmbarqueLiberadoService.ListarValorItens) => (int)a[0] == 8 ? opcoes : null,
                _ => null
            }));
            // No items are set here, so OnShow has to load them from ListarItensInspecao.
            var vm = new JALBEREX7203_InspecaoViewModel { CdOrdemCgt = 900, Fluxo = new EmbarqueLiberadoFluxo { Codigo = 12 } };

            vm.OnShow().Wait();

            // The chosen option is matched to the saved DsValor "NAO OK", which picks the second
            // option.
            Assert.Equal((opcoes, opcoes[1]), (vm.ItensInspecaoOC[1].lstItemValor, vm.ItensInspecaoOC[1].ItemValorSelecionado));
        }

        [Fact]
        public void Principal7203_keeps_its_flow_while_the_inspection_page_it_opened_closes_over_it()
        {
            JALBEREX7203ViewModel vm = null;
            // Both flows have IdStatus 1, and the inspection data found for the order also has
            // status 1.
            var servico = Falso.Criar<IEmbarqueLiberadoService>((m, a) => m.Name switch
            {
                nameof(IEmbarqueLiberadoService.ListarFluxoInspecao) => new List<EmbarqueLiberadoFluxo> { new EmbarqueLiberadoFluxo { Codigo = 11, IdStatus = 1 }, new EmbarqueLiberadoFluxo { Codigo = 12, IdStatus = 1 } },
                nameof(IEmbarqueLiberadoService.ListarDadosInspecao) => new List<DadosInspecao> { new DadosInspecao { IdStatus = 1 } },
                _ => null
            });
            servicos.Com(servico);
            // The page appears again as the inspection page closes, and BaseContentPage asks for its OnShow.
            BaseViewModel.NavigationService = Falso.Criar<INavigationService>((m, a) =>
            {
                // Runs OnShow again while the modal opens, simulating the page reappearing when
                // the inspection page closes.
                if (m.Name == nameof(INavigationService.PushModalAsync)) vm.ExecuteOnShowCommand.Execute(null);
                return m.IsGenericMethod ? Activator.CreateInstance(m.GetGenericArguments()[0]) : null;
            });
            // Built after the navigation fake is in place, because the fake above refers to it.
            vm = new JALBEREX7203ViewModel();
            vm.ExecuteOnShowCommand.Execute(null);
            // The second flow is chosen, so a reload on reappearing would be caught by the count
            // below.
            vm.FluxoSelecionado = vm.FluxosEmbarqueLiberado[1];
            vm.CdOrdemCgt = 900;
            vm.ProcessoPesquisaCommand.Execute(null);

            vm.IniciarInspecaoCommand.Execute(null);

            // One call means the second OnShow did not reload the flows and so kept the selected
            // one.
            Assert.Single(Chamadas(servico), c => c.Nome == nameof(IEmbarqueLiberadoService.ListarFluxoInspecao));
            // Any dialog that appeared carried no message, so no error was reported along the way.
            Assert.All(mensagens, Assert.Null);
        }

        /// <summary>
        /// Drives the gain screen up to a ready entry: local 20/2 chosen, item validated,
        /// production date 10 January, shift 1 and 5 volumes.
        /// </summary>
        JALBEREX7443_GanhoViewModel Ganho(IInventarioService inventario, Item item)
        {
            // The item fake answers every IItemService call with the same item.
            servicos.Com(inventario).Com(Falso.Criar<IItemService>((m, a) => item));
            var vm = new JALBEREX7443_GanhoViewModel { Inventario = new Inventario { CdEmpresa = 1, CdFilial = 10, Codigo = 4 } };
            vm.LocalEstoque = new LocalEstoque { Codigo = 20, CdSublocalEstoque = 2 };
            vm.SelecionarLocalEstoqueCommand.Execute(null);
            vm.CdItem = item.Codigo;
            vm.ValidarItemCommand.Execute(null);
            vm.DtProducao = new DateTime(2026, 1, 10);
            vm.CdTurno = 1;
            vm.QtVolume = 5;
            return vm;
        }

        [Fact]
        public void Ganho_adds_volumes_of_a_fixed_weight_item_with_the_minimum_weight_and_sends_them_as_one_gain()
        {
            // InserirGanho succeeds; every other inventory call returns null.
            var inventario = Falso.Criar<IInventarioService>((m, a) => m.Name == nameof(IInventarioService.InserirGanho) ? new SuccessResult<string>("Ganho registrado com sucesso.", AcaoRetornoEnum.Nenhuma, "P1") : null);
            var vm = Ganho(inventario, new Item { Codigo = 300, TipoPeso = TipoPesoEnum.Fixo, QtMinimo = 10 });
            // A fixed-weight item takes its weight from QtMinimo, so the weight field is disabled.
            Assert.False(vm.IsPesoEnabled);

            vm.AdicionarCommand.Execute(null);
            vm.DtAbate = new DateTime(2026, 1, 8);
            vm.QtVolume = 2;
            vm.AdicionarCommand.Execute(null);

            // Weight is volumes times QtMinimo: 5 × 10 = 50 and 2 × 10 = 20. The validity start is
            // the slaughter date when one is given, otherwise the production date.
            Assert.Equal(new[] { (5, 50m, new DateTime(2026, 1, 10)), (2, 20m, new DateTime(2026, 1, 8)) },
                vm.ListaResumo.Select(d => (d.QtPecasVolumeInicial, d.QtPesoLiquidoInicial, d.DtInicioValidade)));
            // Every entry carries company, branch and inventory codes from Inventario, plus the
            // item code and the local and sublocal codes.
            Assert.All(vm.ListaResumo, d => Assert.Equal((1, 10, 4, 300, 20, 2), (d.CdEmpresa, d.CdFilial, d.CdInventario, d.CdItem, d.CdLocalEstoque, d.CdSubLocalEstoque)));

            var enviados = vm.ListaResumo;
            vm.DefaultCommand.Execute(null);
            var chamada = Chamadas(inventario).Single(c => c.Nome == nameof(IInventarioService.InserirGanho));
            // The whole summary list goes to the service in one call, followed by the profile's
            // user and platform.
            Assert.Equal((object)enviados, chamada.Args[0]);
            Assert.Equal(("OPER", 3), ((string)chamada.Args[1], (int)chamada.Args[2]));
            // The list is cleared only after the service reports success.
            Assert.Empty(vm.ListaResumo);
        }

        [Fact]
        public void Ganho_keeps_the_volumes_when_the_gain_is_refused_and_rejects_an_entry_missing_its_weight()
        {
            // The service refuses the gain, so nothing sent may be dropped.
            var inventario = Falso.Criar<IInventarioService>((m, a) => m.Name == nameof(IInventarioService.InserirGanho) ? new ErrorResult<string>("Usuário sem permissão para registrar ganho.") : null);
            var vm = Ganho(inventario, new Item { Codigo = 300, TipoPeso = TipoPesoEnum.Variavel });

            // A variable-weight item with no QtPeso is rejected before it reaches the list.
            vm.AdicionarCommand.Execute(null);
            Assert.Empty(vm.ListaResumo);
            Assert.Contains("Peso Liquido inválido.", mensagens);

            vm.QtPeso = 12.5m;
            vm.AdicionarCommand.Execute(null);
            vm.DefaultCommand.Execute(null);
            // The refused entry stays in the list so it can be sent again.
            Assert.Single(vm.ListaResumo);
            Assert.Contains("Usuário sem permissão para registrar ganho.", mensagens);
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(100, false)]
        [InlineData(99, true)]
        public void ProducaoPaletizacao7160_sends_the_production_date_for_items_without_slaughter_date_and_checks_the_lot(int lote, bool produz)
        {
            var palete = Falso.Criar<IPaleteService>();
            servicos.Com(palete).Com(Falso.Criar<IItemService>((m, a) => new Item { Codigo = 300, IdControleCB = 1, TipoPeso = TipoPesoEnum.Fixo, QtMinimo = 2 }));
            var vm = new JALBEREX7160ViewModel { CdItem = 300 };
            vm.ValidarItemCommand.Execute(null);
            vm.DtProducao = new DateTime(2026, 2, 1);
            vm.CdTurno = 2;
            vm.QtVolume = 3;
            // Lots 0 and 100 are rejected with a message while 99 goes through.
            vm.NrLoteProducao = lote;

            vm.ExecutarCommand.Execute(null);

            var chamada = Chamadas(palete).SingleOrDefault(c => c.Nome == nameof(IPaleteService.ProduzirPaletizarVolume));
            // SingleOrDefault yields a default tuple with null Args when no production call was
            // made.
            Assert.Equal(produz, chamada.Args != null);
            if (produz)
                Assert.Equal(((object)new DateTime(2026, 2, 1), (object)6m, (object)"JALBEREX7160", (object)55, (object)99), (chamada.Args[3], chamada.Args[7], chamada.Args[11], chamada.Args[13], chamada.Args[15]));
            else
                Assert.Contains("Lote de produção inválido.", mensagens);
        }

        [Fact]
        public void ProducaoUnitaria7120_takes_the_slaughter_date_from_the_hammer_and_counts_each_unit_produced()
        {
            // ObterDataAbateMartelo supplies the slaughter date, and ProduzirUnitario returns a
            // barcode for item 300.
            var producao = Falso.Criar<IProducaoService>((m, a) => m.Name switch
            {
                nameof(IProducaoService.ObterDataAbateMartelo) => (DateTime?)new DateTime(2026, 1, 2),
                nameof(IProducaoService.ProduzirUnitario) => new CodigoBarra { CdItem = 300 },
                _ => null
            });
            servicos.Com(producao).Com(Falso.Criar<IItemService>((m, a) => new Item { Codigo = 300 }));
            var vm = new JALBEREX7120ViewModel { NrMartelo = "M1", DtProducao = new DateTime(2026, 1, 3), CdTurno = 1 };

            vm.ValidarMarteloCommand.Execute(null);
            // The slaughter date read from the hammer also locks the field against editing.
            Assert.Equal((new DateTime(2026, 1, 2), false), (vm.DtAbate.Value, vm.isDtAbateEnabled));

            vm.OnReadBarCode("17891000100103");
            vm.OnReadBarCode("7891000100103");
            // Each read that produces a unit adds one to the counter.
            Assert.Equal(2, vm.QtProduzida);
            // The code read is passed unchanged as the third argument of ProduzirUnitario.
            Assert.Equal(new object[] { "17891000100103", "7891000100103" },
                Chamadas(producao).Where(c => c.Nome == nameof(IProducaoService.ProduzirUnitario)).Select(c => c.Args[2]));
            Assert.Equal(300, vm.ItemBipado.Codigo);

            // Resetting the counter does not affect the units already produced.
            vm.ZerarContadorCommand.Execute(null);
            Assert.Equal(0, vm.QtProduzida);
        }

        [Fact]
        public void Baixa7158_a_pallet_refused_for_its_status_is_not_written_off()
        {
            var producao = Falso.Criar<IProducaoService>();
            // Every pallet lookup returns a pallet with status Fechado.
            servicos.Com(producao).Com(Falso.Criar<IPaleteService>((m, a) => new Palete { Status = StatusPaleteEnum.Fechado }));
            var vm = new JALBEREX7158ViewModel { MotivoSelecionado = new MotivoMovimento { Codigo = 4 }, DsObservacao = "Avaria" };

            vm.OnReadBarCode("00178912340000088002");
            vm.BaixarPaleteCommand.Execute(null);
            // The status check stops the write-off before GerarBaixaEstoque is reached.
            Assert.DoesNotContain(Chamadas(producao), c => c.Nome == nameof(IProducaoService.GerarBaixaEstoque));
        }

        [Fact]
        public void ConferenciaEmbalagem7271_a_code_that_is_not_a_box_leaves_the_field_free_for_the_next_read()
        {
            // RetornarCbSequencial echoes back the code it was given, which does not resolve to a
            // box.
            var cb = Falso.Criar<ICodigoBarraService>((m, a) => a[3]);
            servicos.Com(cb);
            var vm = new JALBEREX7271ViewModel();

            vm.OnReadBarCode("ABC");
            vm.OnReadBarCode("XYZ");

            // Both codes reach the service, so the first failed read did not leave the field
            // blocked.
            Assert.Equal(new object[] { "ABC", "XYZ" }, Chamadas(cb).Where(c => c.Nome == nameof(ICodigoBarraService.RetornarCbSequencial)).Select(c => c.Args[3]));
        }

        [Fact]
        public void Menu7259_lists_the_welfare_screens_and_opens_the_one_tapped()
        {
            var vm = new JALBEREX7259ViewModel();
            // The menu holds a single module, and its Valor names a view model class.
            var modulo = Assert.Single(vm.ModulosBea);
            Assert.Equal("JALBEREX7259_ViagensViewModel", modulo.Valor);

            vm.AbrirModuloCommand.Execute(modulo.Valor);
            // The full type name is the view model namespace joined to the module's Valor, passed
            // to the two-argument GetViewModel.
            Assert.Equal("JALBEREX.UI.ViewModel.JALBEREX7259_ViagensViewModel",
                Chamadas(navegacao).Single(c => c.Nome == nameof(INavigationService.GetViewModel) && c.Args.Length == 2).Args[0]);
            Assert.Contains(Chamadas(navegacao), c => c.Nome == nameof(INavigationService.PushAsync));
        }
    }
}
