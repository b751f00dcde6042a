/*
 * These tests drive the offline flows of the 7233 inspection screens and the 7248 evaluation
 * screens. Each test registers a real local service in servicos, then a Falso fake of the remote
 * service that answers by method name. It then runs the view models, and where a field has to
 * reach its view model it builds their pages through Paginas. The constructor installs the shared
 * state the view models read: the dependency container, the profile, navigation and dialogs. Every
 * dialog text ends up in mensagens. Each test checks what was uploaded by reading the calls the
 * remote fake recorded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JALBEREX.Common;
using JALBEREX.Controls;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Data;
using JALBEREX.Services;
using JALBEREX.Tests.ORM;
using JALBEREX.UI.View;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace JALBEREX.Tests.UI
{
    /// <summary>
    /// The offline jobs of 7233 and 7248 through their view models (and pages, where a field must reach its view model)
    /// and the real local service, business and repository on SQLite; the plant's API (the remote services) answers
    /// through recording fakes.
    /// </summary>
    public class OfflineScreensTests : EstadoGlobal
    {
        /// <summary>
        /// This is held as a field rather than inherited, because the test class already derives
        /// from EstadoGlobal and C# allows only one base class.
        /// </summary>
        class BaseLocal : LocalDbTest { }

        readonly BaseLocal baseLocal;
        /// <summary>
        /// Com returns the same Servicos, so calls can be chained, and services added later in a
        /// test are seen through DependencyContainer.
        /// </summary>
        readonly Servicos servicos = new Servicos().Com<ICrypto>(new Crypto());
        /// <summary>
        /// Codes 1 and 999 are the CdEmpresa and CdFilial that the synced rows in the tests carry.
        /// </summary>
        readonly Filial filial = new Filial { CdEmpresa = 1, Codigo = 999, Nome = "FILIAL" };
        /// <summary>
        /// NmUsuario "OPERADOR" is what Aprovacao7248 later expects as NmGestorAprovador. CdUsuario
        /// "OPER" matches the IdUsuarioLcto asserted in AlteraIndividual7248.
        /// </summary>
        readonly Usuario usuario = new Usuario { CdUsuario = "OPER", NmUsuario = "OPERADOR" };
        /// <summary>
        /// This collects the text of every dialog call, so tests can assert on success and
        /// validation messages.
        /// </summary>
        readonly List<string> mensagens = new List<string>();
        readonly INavigationService navegacao;

        public OfflineScreensTests()
        {
            // Made after EstadoGlobal has kept the process-wide state, so both put back the original.
            baseLocal = new BaseLocal();
            // With no synchronization context, awaited continuations in the view models resume on
            // the thread pool. The test thread can then block on .Wait() without a continuation
            // needing that same thread.
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            DependencyContainer.DependencyService = servicos;
            usuario.Filiais = new[] { filial };
            // The profile answers by getter name. get_Usuario gives usuario and get_FilialLogada
            // gives filial; every other member gives null.
            JALBEREXContext.Perfil = Falso.Criar<IPerfilService>((m, a) => m.Name == "get_Usuario" ? usuario : m.Name == "get_FilialLogada" ? filial : null);
            // Generic calls return a new instance of their first type argument, and any other call
            // returns null. The recorded PushModalAsync arguments are what the NNC test reads
            // back.
            navegacao = Falso.Criar<INavigationService>((m, a) => m.IsGenericMethod ? Activator.CreateInstance(m.GetGenericArguments()[0]) : null);
            BaseViewModel.NavigationService = navegacao;
            BaseViewModel.DialogService = Falso.Criar<IDialogService>((m, a) =>
            {
                // For DisplayAlert the text kept is the second argument; for any other dialog
                // method it is the first.
                mensagens.Add((string)(m.Name == nameof(IDialogService.DisplayAlert) ? a[1] : a[0]));
                // A call with four arguments gets true and any other gets null.
                return a.Length == 4 ? (object)true : null;
            });
        }

        public override void Dispose()
        {
            // The local base was made after EstadoGlobal kept its state, so it is disposed first,
            // in reverse order of creation.
            baseLocal.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// This lists the calls recorded on a Falso fake, as method name plus arguments, in the
        /// order they were made.
        /// </summary>
        List<(string Nome, object[] Args)> Chamadas(object falso) => Falso.De(falso).Chamadas;

        [Fact]
        public void Inspecao7233_opens_a_synced_inspection_with_its_criteria_and_uploads_the_samples_saved()
        {
            // The local service is the real one, built over its business and repository; only the
            // remote side is faked.
            servicos.Com<IInspecaoRecebimentoLocalService>(new InspecaoRecebimentoLocalService(null, new InspecaoRecebimentoLocalBusiness(new InspecaoRecebimentoLocalRepository())));
            var dados = new InspecaoListasEntidades();
            // Inspection 5001 syncs with IdInspecaoAprovada 'A'. The test expects 'S' once it is
            // approved.
            dados.Inspecoes.Add(new InspecaoRecebimento { CdEmpresa = 1, CdFilial = 999, NrSeqInspecao = 5001, CdItem = 301, IdIntegracao = 1, CdNegocio = 20, QtItemRcb = 300, IdPnc = "N", IdInspecaoAprovada = 'A' });
            dados.Negocios.Add(new InspecaoNegocio { CdEmpresa = 1, CdFilial = 999, CdNegocio = 20, DsNegocio = "SUINOS" });
            dados.Lotes.Add(new InspecaoRecebimentoLotes { CdEmpresa = 1, CdFilial = 999, NrSeqInspecao = 5001, NrLoteFornecedor = "SL-100", NrSeqLote = 1, QtItemRecebido = 300 });
            // Each criterion gets one result value. Criterion 12's "BRANCA" becomes the result
            // selected later.
            foreach (var (criterio, resultado) in new[] { (11, "CONFORME"), (12, "BRANCA") })
            {
                dados.Criterios.Add(new InspecaoRecebimentoCriterios { CdEmpresa = 1, CdFilial = 999, NrSeqInspecao = 5001, CdItemCriterio = criterio, CdItem = 301 });
                dados.Resultados.Add(new InspecaoCriterioResultado { CdEmpresa = 1, CdFilial = 999, CdItemCriterio = criterio, CdItem = 301, IdRptInspecao = 1, VlRptInspecao = resultado });
            }
            // Only criterion 11 brings a synced sample, "2,4". Criterion 12 starts with none.
            dados.Amostras.Add(new InspecaoItemAmostragem { CdEmpresa = 1, CdFilial = 999, NrSeqInspecao = 5001, CdItemCriterio = 11, CdItem = 301, CdInspecaoAmostra = 1, DsInspecaoAmostra = "2,4" });
            // Only RetornaDadosMatriz answers, with dados. Upload calls return null, so the test
            // can only read them back as recorded calls.
            var remoto = Falso.Criar<IInspecaoRecebimentoService>((m, a) => m.Name == nameof(IInspecaoRecebimentoService.RetornaDadosMatriz) ? dados : null);
            servicos.Com(remoto);
            var lista = new JALBEREX7233ViewModel { FilialSelecionada = filial };
            // The first sync pulls dados into the local store and sets lista.InspecaoRecebimento.
            lista.SincronizarDados().Wait();

            var vm = new JALBEREX7233_InspecaoViewModel { InspecaoRecebimentoSelecionada = lista.InspecaoRecebimento, FilialSelecionada = filial };
            vm.OnShow().Wait();
            // Criteria come back in order 11 then 12. Criterion 11 carries its sample "2,4";
            // criterion 12 has none, so SingleOrDefault gives null.
            Assert.Equal(new[] { (11, "2,4"), (12, null) }, vm.InspRecebimentoCriterios.Select(c => (c.CdItemCriterio, c.Amostras.SingleOrDefault()?.DsInspecaoAmostra)));
            vm.InspRecebimentoCriterios[1].Amostras.Add(new InspecaoItemAmostragem { CdEmpresa = 1, CdFilial = 999, NrSeqInspecao = 5001, CdItemCriterio = 12, CdItem = 301, CdInspecaoAmostra = 1, DsInspecaoAmostra = "BRANCA" });
            // Resultados.Single holds because criterion 12 synced exactly one result, "BRANCA".
            vm.InspRecebimentoCriterios[1].ResultadoSelecionado = vm.InspRecebimentoCriterios[1].Resultados.Single();
            vm.StatusAprovacaoSelecionado = "Aprovado";
            // This save is local only; the success message shows it passed validation.
            vm.AtualizarInspecao().Wait();
            Assert.Contains("Operação realizada com sucesso.", mensagens);

            // The second sync uploads what was saved. Single below requires exactly one
            // AtualizarInspecaoMatriz call.
            lista.SincronizarDados().Wait();
            var enviada = (InspecaoRecebimento)Chamadas(remoto).Single(c => c.Nome == nameof(IInspecaoRecebimentoService.AtualizarInspecaoMatriz)).Args[0];
            Assert.Equal('S', enviada.IdInspecaoAprovada);
            // Criterion 11 has no VlRptInspecao, so null maps to "", and it keeps "2,4". Criterion
            // 12 sends result "BRANCA" and the sample added, "BRANCA". Samples are joined with
            // ";".
            Assert.Equal(new[] { (11, "", "2,4"), (12, "BRANCA", "BRANCA") },
                enviada.Criterios.Select(c => (c.CdItemCriterio, c.VlRptInspecao ?? "", string.Join(";", c.Amostras.Select(a => a.DsInspecaoAmostra)))));
        }

        [Fact]
        public void InspecaoNNC7233_an_old_inspection_shows_its_NNC_button_and_a_new_NNC_is_filled_and_sent()
        {
            servicos.Com<IInspecaoRecebimentoLocalService>(new InspecaoRecebimentoLocalService(null, new InspecaoRecebimentoLocalBusiness(new InspecaoRecebimentoLocalRepository())));
            // The two lots hold 300 and 200 items. The NNC sent is expected to carry 500 and
            // "SL-090;SL-091" once both lots are selected.
            var inspecao = new InspecaoRecebimento
            {
                CdEmpresa = 1, CdFilial = 999, NrSeqInspecao = 4001, CdItem = 301, CdProcesso = 40, CdNegocio = 20, CdFornecedor = 77, CdEstabFornecedor = 1, QtItemRcb = 500, IdInspecaoAprovada = 'N',
                Lotes = new List<InspecaoRecebimentoLotes> { new InspecaoRecebimentoLotes { NrLoteFornecedor = "SL-090", QtItemRecebido = 300 }, new InspecaoRecebimentoLotes { NrLoteFornecedor = "SL-091", QtItemRecebido = 200 } }
            };
            // The remote answers each listing by name. ListarGestores answers with an empty list,
            // and any method not named answers null.
            var remoto = Falso.Criar<IInspecaoRecebimentoService>((m, a) => m.Name switch
            {
                nameof(IInspecaoRecebimentoService.ObterMatriz) => inspecao,
                nameof(IInspecaoRecebimentoService.ListarNegocio) => new List<InspecaoNegocio> { new InspecaoNegocio { CdNegocio = 20 } },
                nameof(IInspecaoRecebimentoService.ListarProcesso) => new List<InspecaoProcesso> { new InspecaoProcesso { CdProcesso = 40 } },
                nameof(IInspecaoRecebimentoService.ListarDisposicoes) => new List<DisposicaoNNC> { new DisposicaoNNC { CdTipoDisposicao = 1 } },
                nameof(IInspecaoRecebimentoService.ListarGestores) => new List<GestorNNC>(),
                nameof(IInspecaoRecebimentoService.ListarProblemas) => new List<ProblemaNNC> { new ProblemaNNC { CdProblema = 7 } },
                nameof(IInspecaoRecebimentoService.ListarContatos) => new List<ContatoNNC> { new ContatoNNC { CdTipoContato = 3, NrSeq = 1 } },
                nameof(IInspecaoRecebimentoService.ObterNNC) => new InspecaoNNC { NrSeqNNC = 610, CdSituacao = 1, ProblemasNNC = new List<ProblemaDesvioNNC>() },
                _ => null
            });
            // Every IRefCodesService call gets the same single RefCodes, LowValue "P".
            servicos.Com(remoto).Com(Falso.Criar<IRefCodesService>((m, a) => new List<RefCodes> { new RefCodes { LowValue = "P" } }));
            // The page is built in this test, so the Forms platform and the App resources must be
            // in place first.
            Paginas();

            // Opened from InspecaoAntiga: the inspection comes from the API, read-only, with NNC enabled.
            var vm = new JALBEREX7233_InspecaoViewModel { HabilitarNNC = true, FilialSelecionada = filial, InspecaoRecebimentoSelecionada = new InspecaoRecebimento { CdEmpresa = 1, CdFilial = 999, NrSeqInspecao = 4001 } };
            // The page is bound before OnShow, so its bindings see the inspection as it loads.
            var pagina = new JALBEREX.UI.View.JALBEREX7233_Inspecao { BindingContext = vm };
            vm.OnShow().Wait();
            var nnc = ((Xamarin.Forms.IElementController)pagina).Descendants().OfType<Xamarin.Forms.Button>().Single(b => b.Text == "NNC");
            // The button must be enabled while the inspection itself cannot be updated.
            Assert.True(nnc.IsEnabled && !vm.PermiteAtualizar);
            // Every visual ancestor must be visible too, or the enabled button would still not be
            // shown.
            for (Xamarin.Forms.Element e = nnc; e != null; e = e.Parent)
                Assert.True(!(e is Xamarin.Forms.VisualElement v) || v.IsVisible);
            // The command pushes the lots view model modally. The navigation fake records that
            // push with its argument.
            nnc.Command.Execute(null);

            // The last modal push made is the lots screen's view model.
            var lotes = (JALBEREX7233_LotesNNCViewModel)Chamadas(navegacao).Last(c => c.Nome == nameof(INavigationService.PushModalAsync)).Args[0];
            // Selecting both lots gives the 500 items and the joined lot numbers asserted below.
            lotes.InspRecebimentoLotes.ForEach(l => l.SelecionaNNC = true);
            lotes.AbrirNNC().Wait();
            // AbrirNNC pushes the NNC view model, which again is the last modal push.
            var tela = (JALBEREX7233_InspecaoNNCViewModel)Chamadas(navegacao).Last(c => c.Nome == nameof(INavigationService.PushModalAsync)).Args[0];
            tela.OnShow().Wait();
            Assert.True(tela.PermiteAtualizar);
            // The first entry of each list is chosen, giving disposition 1 and contact type 3 as
            // the fake listed them.
            tela.DisposicaoSelecionada = tela.ListaDisposicoes[0];
            tela.ContatoSelecionado = tela.Contatos[0];
            tela.ProblemaSelecionado = tela.ListaProblemas[0];
            tela.DesvioSelecionado = new DesvioNNC { CdProblema = 7, CdDesvio = 71 };
            // This adds problem 7 with desvio 71 to ProblemasNNC; that pair is asserted as the
            // only one sent.
            tela.AdicionaProblema().Wait();
            // A photo from the device's camera, added to the attachments, goes with the NNC.
            var foto = System.IO.Path.GetTempFileName();
            var bytes = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0x4E, 0x4E, 0x43 };
            System.IO.File.WriteAllBytes(foto, bytes);
            // With Capture set, MediaPicker reports capture as supported and returns this temp
            // file as the photo.
            Xamarin.Essentials.MediaPicker.Capture = () => foto;
            try
            {
                tela.AbrirCameraCommand.Execute(null);
                tela.AdicionaAnexo().Wait();
            }
            finally
            {
                // Capture is reset so later tests see a device without a camera.
                Xamarin.Essentials.MediaPicker.Capture = null;
                // The attachment already holds the photo's bytes, which are asserted after the
                // file is gone.
                System.IO.File.Delete(foto);
            }
            // Sending calls the remote EnviarInvestigacaoNNC once; Single below depends on that.
            tela.EnviarInvestigacao().Wait();

            var enviada = (InspecaoNNC)Chamadas(remoto).Single(c => c.Nome == nameof(IInspecaoRecebimentoService.EnviarInvestigacaoNNC)).Args[0];
            // Here 500 is 300 + 200 from the two selected lots, and the lot numbers are joined
            // with ";".
            Assert.Equal((1, 1, 3, 500m, "SL-090;SL-091"), (enviada.CdSituacao, enviada.CdDisposicao, enviada.CdTipoContato, enviada.QtItemProblema, enviada.NrLoteRastreab));
            Assert.Equal((7, 71), (enviada.ProblemasNNC.Single().CdProblema, enviada.ProblemasNNC.Single().CdDesvio));
            // The attachment's name begins with the inspection number, 4001.
            Assert.Equal("4001_NNC_1.jpg", enviada.AnexoNNC.Single().DsAnexo);
            Assert.Equal(bytes, enviada.AnexoNNC.Single().ImagemAnexoByte);
            // Once sent, the NNC the API returns can no longer be changed.
            Assert.False(tela.PermiteAtualizar);
        }

        /// <summary>
        /// 7248 on the real local service after its sync of the evaluation given, with its date, family, bone and session
        /// chosen; the plant's API is a recording fake.
        /// </summary>
        internal static JALBEREX7248ViewModel Aprovacao7248(Servicos servicos, Filial filial, AvaliacaoPremioDesossa avaliacao, out IAvaliacaoPremioDesossaService remoto)
        {
            // The local service is the real one, so what Aprovar and Sincronizar upload comes from
            // the local store.
            servicos.Com<IAvaliacaoPremioDesossaLocalService>(new AvaliacaoPremioDesossaLocalService(null, new AvaliacaoPremioDesossaLocalBusiness(new AvaliacaoPremioDesossaLocalRepository())));
            // ConsultaMatricula's "00123" is the approver code expected on the evaluation and its
            // samples. The release for "00123" on session S1 goes with it.
            remoto = Falso.Criar<IAvaliacaoPremioDesossaService>((m, a) => m.Name switch
            {
                nameof(IAvaliacaoPremioDesossaService.ConsultaMatricula) => "00123",
                nameof(IAvaliacaoPremioDesossaService.BuscarParametroPremio) => new ParametroAmbiente { CdPrograma = "JALBEREX7247", QtDiasLimiteAprovacao = 5, QtHorasSincronizacaoMinima = 24 },
                nameof(IAvaliacaoPremioDesossaService.ListarTipoCorte) => new List<TipoCortePremioDesossa> { new TipoCortePremioDesossa { CdEmpresa = 1, CdFilial = 999, IdTipoCorte = 3 } },
                nameof(IAvaliacaoPremioDesossaService.ListarTipoOsso) => new List<TipoOssoPremioDesossa> { new TipoOssoPremioDesossa { CdEmpresa = 1, CdFilial = 999, IdTipoCorte = 3, IdTipoOsso = 8 } },
                nameof(IAvaliacaoPremioDesossaService.ListarSessao) => new List<SessaoPremioDesossa> { new SessaoPremioDesossa { CdEmpresa = 1, CdFilial = 999, IdTipoCorte = 3, IdTipoOsso = 8, IdSessao = "S1" } },
                nameof(IAvaliacaoPremioDesossaService.ListarLiberacaoUsuario) => new List<LiberacaoUsuarioPremioDesossa> { new LiberacaoUsuarioPremioDesossa { CdEmpresa = 1, CdFilial = 999, IdSessao = "S1", CdMtEmpregado = "00123", IdTipoLiberacao = 2 } },
                nameof(IAvaliacaoPremioDesossaService.ListarEmpregados) => new List<AvaliacaoIndividual> { new AvaliacaoIndividual { CdEmpresa = 1, CdFilial = 999, IdTipoCorte = 3, IdTipoOsso = 8, IdSessao = "S1", CdMtEmpregado = "00501", IdEmprestado = false } },
                nameof(IAvaliacaoPremioDesossaService.ListarAvaliacoes) => new List<AvaliacaoPremioDesossa> { avaliacao },
                _ => null
            });
            servicos.Com(remoto);
            var vm = new JALBEREX7248ViewModel { FilialSelecionada = filial };
            // SelecionarFilial syncs and fills LstDatasDisponiveis; Single requires exactly one
            // date.
            vm.SelecionarFilial().Wait();
            vm.DataSelecionada = vm.LstDatasDisponiveis.Single();
            // Each list is loaded only after the choice before it is set: date, cut type 3, bone
            // type 8, then session S1. Each Single requires the fake to have offered exactly one
            // entry.
            vm.ListarTipoCorte().Wait();
            vm.TipoCorteSelecionado = vm.LstTipoCorte.Single();
            vm.ListarTipoOsso().Wait();
            vm.TipoOssoSelecionado = vm.LstTipoOsso.Single();
            vm.ListarSessoes().Wait();
            vm.SessaoSelecionada = vm.LstSessao.Single();
            // ListarAvaliacoes loads the evaluation given to the fake, so the caller can approve
            // or edit it.
            vm.ListarAvaliacoes().Wait();
            return vm;
        }

        [Fact]
        public void Aprovacao7248_approves_the_evaluation_with_its_samples_and_uploads_it()
        {
            // The evaluation is dated yesterday, so LstDatasDisponiveis must offer that day.
            var dia = DateTime.Today.AddDays(-1);
            var avaliacao = new AvaliacaoPremioDesossa { CdEmpresa = 1, CdFilial = 999, IdTipoCorte = 3, IdTipoOsso = 8, IdSessao = "S1", DtAvaliacao = dia, AvaliacaoColetiva = new List<AvaliacaoColetiva> { new AvaliacaoColetiva() } };
            var individual = new AvaliacaoIndividual();
            // The individual sample is at index 0 with 2.4, the quantity expected back unchanged.
            individual.AmostragensIndividuais[0] = new AmostragemIndividual { CdEmpresa = 1, CdFilial = 999, IdTipoCorte = 3, IdTipoOsso = 8, IdSessao = "S1", DtAvaliacao = dia, CdMtEmpregado = "00501", Sequencia = 1, QtAmostra = 2.4m };
            avaliacao.AvaliacaoIndividual = new ObservableCollection<AvaliacaoIndividual> { individual };
            // The collective sample is at index 0 with 2.2.
            avaliacao.AvaliacaoColetiva[0].AmostragensColetivas[0] = new AmostragemColetiva { CdEmpresa = 1, CdFilial = 999, IdTipoCorte = 3, IdTipoOsso = 8, IdSessao = "S1", DtAvaliacao = dia, SequenciaAvaliacao = 1, SeqOsso = 1, QtAmostra = 2.2m };
            var vm = Aprovacao7248(servicos, filial, avaliacao, out var remoto);
            Assert.True(vm.HabilitaBotaoAprovar);

            // Aprovar saves and uploads in one go. AtualizarAvaliacaoPremioDesossa receives a list
            // that must hold exactly one evaluation.
            vm.Aprovar().Wait();
            Assert.Contains("Operação realizada com sucesso.", mensagens);
            var enviada = ((List<AvaliacaoPremioDesossa>)Chamadas(remoto).Single(c => c.Nome == nameof(IAvaliacaoPremioDesossaService.AtualizarAvaliacaoPremioDesossa)).Args[0]).Single();
            // The approver code comes from ConsultaMatricula ("00123") and the name from
            // usuario.NmUsuario ("OPERADOR").
            Assert.Equal((1, "00123", "OPERADOR"), (enviada.IdAprovada, enviada.CdGestorAprovador, enviada.NmGestorAprovador));
            var amostra = enviada.AvaliacaoIndividual.Single().AmostragensIndividuais[0];
            // Samples keep their quantities and are marked approved by the same manager code.
            Assert.Equal((2.4m, 1, "00123"), (amostra.QtAmostra, amostra.IdAprovada, amostra.CdGestorAprovador));
            var coletiva = enviada.AvaliacaoColetiva[0].AmostragensColetivas[0];
            Assert.Equal((2.2m, 1, "00123"), (coletiva.QtAmostra, coletiva.IdAprovada, coletiva.CdGestorAprovador));
        }

        [Fact]
        public void Aprovacao7248_choosing_the_date_again_hides_approval_until_an_evaluation_is_loaded()
        {
            var avaliacao = new AvaliacaoPremioDesossa { CdEmpresa = 1, CdFilial = 999, IdTipoCorte = 3, IdTipoOsso = 8, IdSessao = "S1", DtAvaliacao = DateTime.Today.AddDays(-1), AvaliacaoColetiva = new List<AvaliacaoColetiva> { new AvaliacaoColetiva() } };
            avaliacao.AvaliacaoIndividual = new ObservableCollection<AvaliacaoIndividual> { new AvaliacaoIndividual() };
            var vm = Aprovacao7248(servicos, filial, avaliacao, out _);
            Assert.True(vm.HabilitaBotaoAprovar);

            // Loading the cut types again, as choosing the date again does, must turn approval off
            // until an evaluation is listed again.
            vm.ListarTipoCorte().Wait();
            Assert.False(vm.HabilitaBotaoAprovar);
        }

        /// <summary>
        /// Pages are built on the Forms stand-in with the App's resources, and their fields operated as the device does
        /// (a picker's item, a field's text, a switch).
        /// </summary>
        void Paginas()
        {
            // Forms needs a main looper before Init installs its platform services.
            Android.OS.Looper.PrepareMainLooper();
            // The context is cleared again after the looper is prepared, so view model
            // continuations still resume on the thread pool.
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            // Init sets Device.PlatformServices, Device.Info, the phone idiom and the resource and
            // deserializer services the pages use.
            Forms.Init(new Android.App.Activity(), null);
            // The App supplies the resources the pages' styles look up.
            Application.Current = new JALBEREX.Mobile.App();
            // Pages that navigate through JALBEREXContext also land on the recording navigation
            // fake.
            JALBEREXContext.Navigation = navegacao;
        }

        /// <summary>The control of type T beside the caption shown on the page.</summary>
        static T Campo<T>(Page pagina, string legenda) where T : Element =>
            ((IElementController)((IElementController)pagina).Descendants().OfType<Label>().Single(l => l.Text == legenda).Parent).Descendants().OfType<T>().Single();

        /// <summary>
        /// 7233's page over the inspection given (with its business and one lot), synced into the real local service
        /// from a recording fake of the plant's API, and shown.
        /// </summary>
        JALBEREX7233_Inspecao Inspecao7233(InspecaoListasEntidades dados, out JALBEREX7233ViewModel lista, out IInspecaoRecebimentoService remoto)
        {
            Paginas();
            servicos.Com<IInspecaoRecebimentoLocalService>(new InspecaoRecebimentoLocalService(null, new InspecaoRecebimentoLocalBusiness(new InspecaoRecebimentoLocalRepository())));
            var inspecao = dados.Inspecoes.Single();
            // This adds business 20, matching the CdNegocio the tests give their inspection.
            dados.Negocios.Add(new InspecaoNegocio { CdEmpresa = 1, CdFilial = 999, CdNegocio = 20 });
            // This adds one lot of 200 items named after the inspection, such as "L-7102" for
            // 7102.
            dados.Lotes.Add(new InspecaoRecebimentoLotes { CdEmpresa = 1, CdFilial = 999, NrSeqInspecao = inspecao.NrSeqInspecao, NrLoteFornecedor = "L-" + inspecao.NrSeqInspecao, NrSeqLote = 1, QtItemRecebido = 200 });
            remoto = Falso.Criar<IInspecaoRecebimentoService>((m, a) => m.Name == nameof(IInspecaoRecebimentoService.RetornaDadosMatriz) ? dados : null);
            servicos.Com(remoto);
            lista = new JALBEREX7233ViewModel { FilialSelecionada = filial };
            lista.SincronizarDados().Wait();
            var vm = new JALBEREX7233_InspecaoViewModel { InspecaoRecebimentoSelecionada = lista.InspecaoRecebimento, FilialSelecionada = filial };
            // The page is bound before OnShow, so its pickers and fields are filled from the
            // loaded inspection.
            var pagina = new JALBEREX7233_Inspecao { BindingContext = vm };
            vm.OnShow().Wait();
            return pagina;
        }

        [Fact]
        public void Inspecao7233_a_rejected_inspection_is_saved_once_every_condition_and_the_seal_are_answered_and_uploads_them_with_its_observations_and_PNC()
        {
            var dados = new InspecaoListasEntidades();
            // Synced without IdPnc: PNC is on.
            dados.Inspecoes.Add(new InspecaoRecebimento { CdEmpresa = 1, CdFilial = 999, NrSeqInspecao = 7102, CdItem = 301, IdIntegracao = 1, CdNegocio = 20, QtItemRcb = 200, IdInspecaoAprovada = 'A' });
            var pagina = Inspecao7233(dados, out var lista, out var remoto);
            var vm = (JALBEREX7233_InspecaoViewModel)pagina.BindingContext;

            // Setting the picker's index goes through its binding to the view model, as a tap on
            // that item would.
            Campo<Picker>(pagina, "Status").SelectedIndex = vm.StatusAprovacao.IndexOf("Reprovado");
            // A rejection must enable the PNC switch.
            Assert.True(Campo<Switch>(pagina, "Gerar PNC").IsEnabled);
            // A reply that is not among the items gives IndexOf -1, which leaves the picker with
            // nothing selected.
            void Responder(params (string Legenda, string Resposta)[] respostas)
            {
                foreach (var (legenda, resposta) in respostas)
                {
                    var picker = Campo<Picker>(pagina, legenda);
                    picker.SelectedIndex = picker.Items.IndexOf(resposta);
                }
            }
            // With only the truck's hygiene answered, the rejection is not saved.
            Responder(("Higiene Caminhão", "Não Conforme"));
            // One condition answered is not enough, so the save shows the validation message and
            // stores nothing.
            vm.AtualizarInspecao().Wait();
            Assert.Contains("Uma ou mais condições não foram avalidas", mensagens);
            Assert.DoesNotContain("Operação realizada com sucesso.", mensagens);
            // With all four remaining conditions and the seal answered, validation passes.
            Responder(("Higiene Produto", "Conforme"), ("Integridade Embalagem", "Não Aplica"), ("Integridade Caminhão", "Conforme"), ("Lacre Caminhão", "Conforme"));
            // Typed text goes through the Entry bindings to the view model.
            Campo<Entry>(pagina, "Nº Lacre").Text = "L-99812";
            Campo<Entry>(pagina, "Observações").Text = "CAMINHAO SUJO";
            Campo<Entry>(pagina, "Observação PNC").Text = "DEVOLVER AO FORNECEDOR";
            vm.AtualizarInspecao().Wait();
            Assert.Contains("Operação realizada com sucesso.", mensagens);

            // The sync uploads the saved inspection. Single requires exactly one
            // AtualizarInspecaoMatriz call.
            lista.SincronizarDados().Wait();
            var enviada = (InspecaoRecebimento)Falso.De(remoto).Chamadas.Single(c => c.Nome == nameof(IInspecaoRecebimentoService.AtualizarInspecaoMatriz)).Args[0];
            // "Reprovado" is sent as 'N', and each condition picker's text goes to its own field.
            Assert.Equal(('N', "Não Conforme", "Conforme", "Não Aplica", "Conforme"), (enviada.IdInspecaoAprovada, enviada.IdCondHigCaminhao, enviada.IdCondHigProduto, enviada.IdCondIntegEmbalagem, enviada.IdCondIntegCaminhao));
            // IdPnc goes out as "S" even though the inspection synced without it.
            Assert.Equal(("CAMINHAO SUJO", "S", "DEVOLVER AO FORNECEDOR", "Conforme", "L-99812"), (enviada.DsObservacao, enviada.IdPnc, enviada.DsObservacaoPnc, enviada.IdLacreCaminhao, enviada.NrLacreCaminhao));
        }

        [Fact]
        public void Inspecao7233_an_attachment_rows_pencil_and_trash_edit_and_delete_that_attachment_and_the_sync_uploads_what_is_left()
        {
            var dados = new InspecaoListasEntidades();
            dados.Inspecoes.Add(new InspecaoRecebimento { CdEmpresa = 1, CdFilial = 999, NrSeqInspecao = 7301, CdItem = 301, IdIntegracao = 1, CdNegocio = 20, QtItemRcb = 200, IdPnc = "N", IdInspecaoAprovada = 'A' });
            // The two synced attachments are 'L' "LAUDO FORNECEDOR" and 'I' "FOTO CARGA". The test
            // edits the second and deletes the first.
            dados.Anexos.Add(new InspecaoRecebimentoAnexos { CdEmpresa = 1, CdFilial = 999, NrSeqInspecao = 7301, NrSeqAnexo = 1, IdTipoAnexo = 'L', DsAnexo = "LAUDO FORNECEDOR" });
            dados.Anexos.Add(new InspecaoRecebimentoAnexos { CdEmpresa = 1, CdFilial = 999, NrSeqInspecao = 7301, NrSeqAnexo = 2, IdTipoAnexo = 'I', DsAnexo = "FOTO CARGA" });
            var pagina = Inspecao7233(dados, out var lista, out var remoto);
            var vm = (JALBEREX7233_InspecaoViewModel)pagina.BindingContext;

            // Each row as the list builds it, and the tap on one of its icons.
            void Toca(InspecaoRecebimentoAnexos anexo, string icone)
            {
                // The row is built from the list's ItemTemplate and bound to the attachment, as
                // the list does for each row.
                var linha = (ViewCell)pagina.FindByName<ListView>("lstAnexos").ItemTemplate.CreateContent();
                linha.BindingContext = anexo;
                // The icon label must carry exactly one tap recognizer, whose parameter is bound
                // to the row's own attachment.
                var toque = (TapGestureRecognizer)((IElementController)linha.View).Descendants().OfType<Label>().Single(l => l.Text == icone).GestureRecognizers.Single();
                Assert.Same(anexo, toque.CommandParameter);
                toque.Command.Execute(toque.CommandParameter);
            }
            // The pencil on the second row selects that attachment for editing.
            Toca(vm.InspRecebimentoAnexos[1], IconFA.PencilSquare);
            // This type is expected to go out as 'N'.
            vm.TipoAnexoSelecionado = "Imagem Não Conformidade";
            vm.InspRecebimentoAnexoSelecionado.DsAnexo = "CAIXA AMASSADA";
            vm.AtualizaAnexoCommand.Execute(null);
            // The trash on the first row deletes "LAUDO FORNECEDOR".
            Toca(vm.InspRecebimentoAnexos[0], IconFA.TrashO);
            vm.StatusAprovacaoSelecionado = "Aprovado";
            // The inspection is saved before the sync, which is what makes the sync upload it.
            vm.AtualizarInspecao().Wait();

            lista.SincronizarDados().Wait();
            var enviados = Falso.De(remoto).Chamadas.Where(c => c.Nome == nameof(IInspecaoRecebimentoService.AtualizarInspecaoRecebimentoAnexos)).Select(c => (InspecaoRecebimentoAnexos)c.Args[0]);
            // Only the edited attachment remains, now 'N' "CAIXA AMASSADA". The deleted one is not
            // sent.
            Assert.Equal(new[] { ('N', "CAIXA AMASSADA") }, enviados.Select(a => (a.IdTipoAnexo, a.DsAnexo)));
        }

        [Fact]
        public void AlteraIndividual7248_the_switch_opens_the_sample_field_and_the_managers_value_is_uploaded()
        {
            // The alteration page is built here, so the Forms platform and App resources are set
            // up first.
            Paginas();
            var dia = DateTime.Today.AddDays(-1);
            var individual = new AvaliacaoIndividual { CdEmpresa = 1, CdFilial = 999, IdTipoCorte = 3, IdTipoOsso = 8, IdSessao = "S1", DtAvaliacao = dia, CdMtEmpregado = "00501" };
            // Index 0 holds the first evaluation, 2.4 entered by "OPER"; index 1 is the second
            // one, which the manager fills in.
            individual.AmostragensIndividuais[0] = new AmostragemIndividual { CdEmpresa = 1, CdFilial = 999, IdTipoCorte = 3, IdTipoOsso = 8, IdSessao = "S1", DtAvaliacao = dia, CdMtEmpregado = "00501", Sequencia = 1, QtAmostra = 2.4m, IdUsuarioLcto = "OPER" };
            var avaliacao = new AvaliacaoPremioDesossa { CdEmpresa = 1, CdFilial = 999, IdTipoCorte = 3, IdTipoOsso = 8, IdSessao = "S1", DtAvaliacao = dia, AvaliacaoColetiva = new List<AvaliacaoColetiva> { new AvaliacaoColetiva() }, AvaliacaoIndividual = new ObservableCollection<AvaliacaoIndividual> { individual } };
            var vm = Aprovacao7248(servicos, filial, avaliacao, out var remoto);

            // The view model edits the one individual evaluation loaded by Aprovacao7248.
            var alterar = new JALBEREX7248_AlterarIndividualViewModel { AvaliacaoIndividual = vm.AvaliacoesIndividuais.Single(), DtAvaliacao = vm.Avaliacao.DtAvaliacao };
            var pagina = new JALBEREX7248_AlteraIndividual { BindingContext = alterar };
            var campo = Campo<Entry>(pagina, "2º Aval.");
            // The second evaluation's field starts disabled.
            Assert.False(campo.IsEnabled);
            ((IElementController)((IElementController)pagina).Descendants().OfType<SwitchControl>().Where(s => s.Caption == null).ElementAt(1)).Descendants().OfType<Switch>().Single().IsToggled = true;
            // Toggling the Switch inside the second caption-less SwitchControl must enable the "2º
            // Aval." field.
            Assert.True(campo.IsEnabled);
            campo.Text = "3";
            // The changes are saved locally; Sincronizar uploads them afterwards.
            alterar.SalvarAlteracoes().Wait();

            vm.Sincronizar().Wait();
            var enviada = ((List<AvaliacaoPremioDesossa>)Falso.De(remoto).Chamadas.Single(c => c.Nome == nameof(IAvaliacaoPremioDesossaService.AtualizarAvaliacaoPremioDesossa)).Args[0]).Single();
            // Index 1 is the second evaluation. It must carry 3, IdAlteraGestor true and the
            // launching user "OPER".
            var amostra = enviada.AvaliacaoIndividual.Single().AmostragensIndividuais[1];
            Assert.Equal((3m, true, "OPER"), (amostra.QtAmostra, amostra.IdAlteraGestor, amostra.IdUsuarioLcto));
        }
    }
}
