using System;
using System.Collections.Generic;
using System.Linq;
using JALBEREX.Common;
using JALBEREX.Controls;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Mobile;
using JALBEREX.UI.View;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace JALBEREX.Tests.UI
{
    /// <summary>
    /// Every page NavigationShell opens (its static pages, and the program pages it finds by name) is built with its
    /// view model on the Forms stand-in with the App's resources, and every list's row template builds.
    /// </summary>
    public class PaginasTests : EstadoGlobal
    {
        public PaginasTests()
        {
            // The test's thread is the UI thread; what is posted to it is not run, and xunit keeps its own context.
            var contexto = System.Threading.SynchronizationContext.Current;
            Android.OS.Looper.PrepareMainLooper();
            System.Threading.SynchronizationContext.SetSynchronizationContext(contexto);
            Xamarin.Forms.Forms.Init(new Android.App.Activity(), null);
            JALBEREXContext.ConfiguracaoLeitor = new ConfiguracaoLeitor();
            DependencyContainer.DependencyService = new Servicos().Com(new JALBEREXEnvironment { ClientVersion = "1.0" });
            // A signed-in operator, as every page but sign-in is opened after it.
            JALBEREXContext.Perfil = Falso.Criar<IPerfilService>((m, a) => m.Name switch
            {
                "get_FilialLogada" => new Filial { CdEmpresa = 1, Codigo = 10 },
                "get_Usuario" => new Usuario { CdUsuario = "OPER", NmUsuario = "Operador" },
                "get_Plataforma" => new Plataforma { Codigo = 3 },
                _ => null
            });
            if (!(Application.Current is App))
                Application.Current = new App();
            var navegacao = new NavigationShell();
            navegacao._allPagesItems = navegacao.GetStaticPagesItems().Result;
            JALBEREXContext.Navigation = navegacao;
        }

        public static IEnumerable<object[]> Paginas()
        {
            var estaticas = new NavigationShell().GetStaticPagesItems().Result
                .Select(i => (View: Type.GetType(i.ViewTypeName), ViewModel: Type.GetType(i.ViewModelName)));
            var programas = typeof(Welcome).Assembly.GetTypes()
                .Where(t => t.Namespace == typeof(Welcome).Namespace && typeof(Page).IsAssignableFrom(t))
                .Select(t => (View: t, ViewModel: typeof(WelcomeViewModel).Assembly.GetType(typeof(WelcomeViewModel).Namespace + "." + t.Name + "ViewModel")))
                .Where(p => p.ViewModel != null);
            return estaticas.Concat(programas).Distinct().Select(p => new object[] { p.View.Name, p.View, p.ViewModel });
        }

        static IEnumerable<Element> Arvore(Element raiz) =>
            new[] { raiz }.Concat(((IElementController)raiz).LogicalChildren.SelectMany(Arvore));

        /// <summary>
        /// Where the pages' async void handlers run: what they post runs at once, and what they throw is kept. Unlike
        /// xunit's context, it does not wait for the ones waiting on the main loop, which nothing runs here.
        /// </summary>
        class Contexto : System.Threading.SynchronizationContext
        {
            public List<Exception> Erros { get; } = new List<Exception>();

            public override void Post(System.Threading.SendOrPostCallback d, object state)
            {
                try { d(state); }
                catch (Exception e) { lock (Erros) Erros.Add(e); }
            }
        }

        readonly Contexto contexto = new Contexto();

        Page Abrir(Type view, Type viewModel)
        {
            System.Threading.SynchronizationContext.SetSynchronizationContext(contexto);
            var pagina = (Page)Activator.CreateInstance(view);
            var vm = (IViewModel)Activator.CreateInstance(viewModel);
            // What the screen's Open hands it before pushing it.
            if (vm is TipoConferenciaEmbarqueViewModel tipoConferencia)
                tipoConferencia.Ordem = new OrdemCarregamento();
            pagina.BindingContext = vm;
            return pagina;
        }

        [Theory]
        [MemberData(nameof(Paginas))]
        public void Page_opens_with_its_view_model_and_its_lists_build_their_rows(string nome, Type view, Type viewModel)
        {
            var pagina = Abrir(view, viewModel);

            Assert.IsType(viewModel, pagina.BindingContext);
            foreach (var lista in Arvore(pagina).OfType<ListView>().Where(l => l.ItemTemplate != null))
                Assert.IsAssignableFrom<Cell>(lista.ItemTemplate.CreateContent());
            Assert.True(contexto.Erros.Count == 0, nome + ": " + string.Join("; ", contexto.Erros));
        }

        [Fact]
        public void Consulta7152_open_pallet_row_shows_the_pallet_and_a_tap_selects_it()
        {
            var pagina = (JALBEREX7152)Abrir(typeof(JALBEREX7152), typeof(JALBEREX7152ViewModel));
            var lista = Arvore(pagina.Children[2]).OfType<ListView>().Single();
            var linha = (ViewCell)lista.ItemTemplate.CreateContent();
            linha.Parent = lista;
            linha.BindingContext = new Palete { Codigo = "00012345678901234567", DtCriacao = new DateTime(2026, 4, 2) };

            var textos = Arvore(linha.View).OfType<Label>().Select(l => l.Text).ToList();
            Assert.Contains("02/04/2026", textos);
            var toque = linha.View.GestureRecognizers.OfType<TapGestureRecognizer>().Single();
            Assert.NotNull(toque.Command);
            Assert.Equal("00012345678901234567", toque.CommandParameter);
        }

        [Fact]
        public void ConsultaPosicao7450_each_tab_marks_only_its_own_search_and_keeps_its_own_area()
        {
            var pagina = (JALBEREX7450)Abrir(typeof(JALBEREX7450), typeof(JALBEREX7450ViewModel));
            var vm = (JALBEREX7450ViewModel)pagina.BindingContext;

            pagina.CurrentPage = pagina.Children[1];
            Assert.Equal((false, true), (vm.TabPosicao, vm.TabItem));
            pagina.CurrentPage = pagina.Children[0];
            Assert.Equal((true, false), (vm.TabPosicao, vm.TabItem));

            vm.Estocagens = vm.EstocagensItem = new List<IEstocagemFisica> { new EstocagemFisica { Codigo = 1 }, new EstocagemFisica { Codigo = 2 } };
            Arvore(pagina.Children[1]).OfType<Picker>().Single().SelectedIndex = 1;
            Assert.Equal((null, 2), (vm.Estocagem?.Codigo, vm.EstocagemItem?.Codigo));
        }
    }
}
