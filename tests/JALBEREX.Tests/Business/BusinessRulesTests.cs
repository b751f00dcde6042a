/*
 * Checks rules held by the business classes against hand-written in-memory fakes, one case per
 * branch the business code can take. Each test fills a fake repository with just the rows the case
 * needs, builds a business class passing null for collaborators the tested path must never touch,
 * then asserts on the returned result's Success, Message, Type and Action, or on the thrown
 * exception. Fake members a case is not meant to reach throw NotImplementedException, so an
 * unexpected repository call fails the test instead of passing silently. One test replaces the
 * static DependencyContainer.DependencyService, and Dispose restores it; xUnit builds a new class
 * instance per test and disposes it afterwards, so every test starts with the container it found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.RepositoryContract;
using Xunit;

namespace JALBEREX.Tests.Business
{
    /// <summary>
    /// Rules held by the business classes of JALBEREX.Core (not their plain hand-overs to the repositories),
    /// run over hand-written fake repositories.
    /// </summary>
    public class BusinessRulesTests : IDisposable
    {
        /// <summary>
        /// Captured when the instance is constructed, which happens before any test body can
        /// replace the static container.
        /// </summary>
        readonly IDependencyService original = DependencyContainer.DependencyService;

        /// <summary>
        /// The container is process-wide static state, so a fake left in place would be resolved by
        /// every later test that asks it for a dependency.
        /// </summary>
        public void Dispose() => DependencyContainer.DependencyService = original;

        /// <summary>
        /// Cases run in the order the checks must hold: an unknown user, then a deactivated user
        /// refused even with the right password, then a wrong password, then success. Stored
        /// passwords are "senha" reversed, which is what CryptoInvertido produces in either
        /// direction, so only the input "senha" matches.
        /// </summary>
        [Theory]
        [InlineData("NINGUEM", "x", "Usuário não encontrado.")]
        [InlineData("INATIVO", "senha", "Usuário desativado.")]
        [InlineData("ATIVO", "errada", "Senha inválida.")]
        [InlineData("ATIVO", "senha", null)]
        public async Task ValidarUsuario_RecusaComoFaulty_OuDevolveOUsuario(string cdUsuario, string senha, string erro)
        {
            // ValidarUsuario reaches the crypto through the static container rather than its
            // constructor, so the container must be swapped before the call; Dependencias resolves
            // ICrypto and returns null for everything else.
            DependencyContainer.DependencyService = new Dependencias();
            var repo = new FakeUsuarioRepository();
            repo.Usuarios["ATIVO"] = new Usuario { CdUsuario = "ATIVO", DsSenhaIndustria = "ahnes" };
            // The password here is the correct one, so the "Usuário desativado." refusal can only
            // come from DtDesativacao being set.
            repo.Usuarios["INATIVO"] = new Usuario { CdUsuario = "INATIVO", DsSenhaIndustria = "ahnes", DtDesativacao = DateTime.Today };

            var result = await new UsuarioBusiness(repo).ValidarUsuario(cdUsuario, senha);

            // A null expected error stands for the success case: Success true, Message null and
            // Type Success.
            Assert.Equal(erro == null, result.Success);
            Assert.Equal(erro, result.Message);
            // Refusals are reported as Faulty, not Error, which callers can use to tell a rejected
            // login from another failure.
            Assert.Equal(erro == null ? ResultTypeEnum.Success : ResultTypeEnum.Faulty, result.Type);
            if (erro == null) Assert.Equal("ATIVO", result.Data.CdUsuario);
        }

        /// <summary>
        /// Pallet P1 against loading order 1. First, a reservation for order 2 refuses outright.
        /// Second, no reservation while the order does have reservations asks to confirm, naming
        /// order 1. Third, 2 of the pallet's 3 boxes reserved sends the user to picking, with both
        /// counts in the message. Fourth, all 3 reserved passes with no action.
        /// </summary>
        [Theory]
        [InlineData(2, 10, false, 3, "Palete reservado para outra ordem.", AcaoRetornoEnum.Nenhuma)]
        [InlineData(0, 0, true, 3, "Palete sem reserva para a ordem 1. Confirma o embarque?", AcaoRetornoEnum.ConfirmacaoOrdemCarregamento)]
        [InlineData(1, 2, true, 3, "Palete com 2 de 3 volumes reservados para a ordem.", AcaoRetornoEnum.PickingPorOrdemCarregamento)]
        [InlineData(1, 3, true, 3, null, AcaoRetornoEnum.Nenhuma)]
        public async Task ValidarReserva_EscolheErroConfirmacaoOuPicking(int cdOrdemReserva, int qtReservada, bool ordemComReserva, int qtCaixas, string erro, AcaoRetornoEnum acao)
        {
            var reservas = new FakeReservaRepository();
            // A qtReservada of 0 adds no reservation row at all, so the confirmation case runs
            // against an empty reservation list.
            if (qtReservada > 0) reservas.Reservas.Add(new Reserva { CdOrdemCgt = cdOrdemReserva, CdBarraPalete = "P1", QtVolume = qtReservada });
            // The box count compared with the reservation comes from the number of items: qtCaixas
            // 3 gives three empty ControleEstoque, and with QtVolume 2 that yields "2 de 3".
            var palete = new Palete { Codigo = "P1", CdEstocagemPosicao = 5, Itens = Enumerable.Range(0, qtCaixas).Select(i => new ControleEstoque()).ToList() };

            // Only the reservation repository is supplied. The fake's Listar filters by pallet
            // code alone and ignores the order arguments, so telling order 2 from order 1 is left
            // to the business code.
            var result = await new CarregamentoBusiness(null, null, reservas, null, null, null).ValidarReserva(palete, 1, null, null, ordemComReserva, true);

            Assert.Equal(erro == null, result.Success);
            Assert.Equal(erro, result.Message);
            Assert.Equal(acao, result.Action);
        }

        [Fact]
        public async Task ValidacoesDaProducao_LevantamAMensagemDoBanco()
        {
            // Production validations receive a message string from the repository, where null
            // means valid; one shared Mensagem drives every validation method of the fake.
            var repo = new FakeProducaoRepository { Mensagem = "Data de abate inválida." };
            var business = new ProducaoBusiness(repo, null, null, null, null, null, null, null, null, null, null);

            // A non-null message is turned into a JALBEREXException that carries exactly the
            // repository's text.
            var ex = await Assert.ThrowsAsync<JALBEREXException>(() => business.ValidarDataAbate(1, 1, DateTime.Today));
            Assert.Equal("Data de abate inválida.", ex.Message);

            // With the message cleared, ValidarTurno must simply complete; reaching the end of the
            // test without an exception is the assertion.
            repo.Mensagem = null;
            await business.ValidarTurno(1);
        }

        /// <summary>
        /// Each case is a scanned code found in a different place. CXTEMP exists only as a
        /// temporary barcode and asks about recording production; CXLIVRE is a stocked box with no
        /// pallet and asks about creating a physical pallet; PDIN is a pallet-type code with an
        /// existing dynamic pallet and asks about completing it; CXPALETIZADA already sits on
        /// pallet P9 and is an error; NADA is unknown everywhere and is also an error.
        /// </summary>
        [Theory]
        [InlineData("CXTEMP", ResultTypeEnum.Question, AcaoRetornoEnum.ApontarProducao)]
        [InlineData("CXLIVRE", ResultTypeEnum.Question, AcaoRetornoEnum.CriarPaleteFisico)]
        [InlineData("PDIN", ResultTypeEnum.Question, AcaoRetornoEnum.CompletarPalete)]
        [InlineData("CXPALETIZADA", ResultTypeEnum.Error, AcaoRetornoEnum.Nenhuma)]
        [InlineData("NADA", ResultTypeEnum.Error, AcaoRetornoEnum.Nenhuma)]
        public async Task ProcessarPaleteDinamico_PerguntaOQueFazerComOCodigoLido(string cdBarra, ResultTypeEnum tipo, AcaoRetornoEnum acao)
        {
            var dinamicos = new FakePaleteDinamicoRepository();
            dinamicos.Paletes["PDIN"] = new PaleteDinamico { CdBarraPalete = "PDIN" };
            var estoque = new FakeEstoqueRepository();
            estoque.Caixas["CXLIVRE"] = new ControleEstoque { CdBarraVolume = "CXLIVRE", CdItem = 7 };
            // Setting CdBarraPalete is what marks this box as already palletized, unlike CXLIVRE.
            estoque.Caixas["CXPALETIZADA"] = new ControleEstoque { CdBarraVolume = "CXPALETIZADA", CdBarraPalete = "P9" };
            var cbs = new FakeCodigoBarraRepository();
            cbs.Temporarios["CXTEMP"] = new CodigoBarra { CdBarraVolume = "CXTEMP", CdItem = 7 };
            // The fake reports every code missing from Tipos as Caixa, so only PDIN is treated as
            // a pallet code.
            cbs.Tipos["PDIN"] = TipoCodigoBarraEnum.Palete;

            // The third and fourth collaborators are null, so none of these branches may use them.
            var result = await new PaleteDinamicoBusiness(dinamicos, estoque, null, null, cbs).ProcessarPaleteDinamico(1, 1, cdBarra, 3, "U", "JALBEREX7409", 0);

            // Success is false even for the Question cases; callers tell a question from an error
            // only by Type and Action.
            Assert.False(result.Success);
            Assert.Equal(tipo, result.Type);
            Assert.Equal(acao, result.Action);
            if (acao == AcaoRetornoEnum.ApontarProducao || acao == AcaoRetornoEnum.CriarPaleteFisico)
            {
                // The follow-up call (production or new pallet) needs the box read.
                Assert.Equal(cdBarra, result.Data.CdBarraVolume);
            }
        }

        /// <summary>
        /// Cases: the pallet does not exist, which fails with no action; it exists but has no
        /// inventory detail, which asks for a destination stock location; its detail has location
        /// 0, which asks the user to enter one; its detail has location 12, which succeeds. A
        /// location of 0 is therefore handled like a missing one.
        /// </summary>
        [Theory]
        [InlineData(false, false, 0, false, AcaoRetornoEnum.Nenhuma)]
        [InlineData(true, false, 0, false, AcaoRetornoEnum.LocalEstoqueDestinoPalete)]
        [InlineData(true, true, 0, false, AcaoRetornoEnum.LocalEstoqueInformarParaPalete)]
        [InlineData(true, true, 12, true, AcaoRetornoEnum.Nenhuma)]
        public async Task ObterDetalhePalete_PedeOLocalDeEstoqueQuandoFalta(bool existePalete, bool noInventario, int cdLocalEstoque, bool sucesso, AcaoRetornoEnum acao)
        {
            // The fake returns these fixed objects whatever inventory or pallet code is asked for,
            // so the request's CdInventario 4 plays no part in the outcome.
            var repo = new FakeInventarioRepository
            {
                Palete = existePalete ? new Palete { Codigo = "P1" } : null,
                Detalhe = noInventario ? new InventarioDetalhe { CdBarraPalete = "P1", CdLocalEstoque = cdLocalEstoque } : null
            };

            var result = await new InventarioBusiness(repo, null, null).ObterDetalhePalete(new InventarioDetalhe { CdInventario = 4, CdBarraPalete = "P1" });

            Assert.Equal(sucesso, result.Success);
            Assert.Equal(acao, result.Action);
        }

        [Fact]
        public async Task ValidarTransferenciaPaleteSequestro_SemCaixaApontaMistura_ComCaixaApontaCompatibilidade()
        {
            var business = new MotivoSequestroBusiness(null);
            // The destination pallet is held under reason 5 and holds 2 items, so every comparison
            // below is made against reason 5.
            var destino = new Palete { CdMotivoSequestro = 5, QtItens = 2 };
            var bloqueadas = new List<CaixaOrdemCarregamento> { new CaixaOrdemCarregamento { CdMotivoBloqueioCgt = 5 } };
            // Same blocking reason as above plus a redirection reason, which is the only
            // difference between the two box lists.
            var redirecionada = new List<CaixaOrdemCarregamento> { new CaixaOrdemCarregamento { CdMotivoBloqueioCgt = 5, CdMotivoRedirecionamentoCgt = 8 } };

            // With no single box given, the result depends on the load's boxes: a box only blocked
            // under 5 is refused, while the same box redirected under 8 is accepted.
            Assert.False(await business.ValidarTransferenciaPaleteSequestro(null, destino, bloqueadas, null));
            Assert.True(await business.ValidarTransferenciaPaleteSequestro(null, destino, redirecionada, null));
            // With a box given, its own reason decides: a box matching 5 is accepted even
            // alongside the refused list, and a box with no reason is refused.
            Assert.True(await business.ValidarTransferenciaPaleteSequestro(null, destino, bloqueadas, new ControleEstoque { CdMotivoSequestro = 5 }));
            Assert.False(await business.ValidarTransferenciaPaleteSequestro(null, destino, bloqueadas, new ControleEstoque { CdMotivoSequestro = null }));

            // The two-argument overload reports a reason mismatch (5 in the list, 6 on the target)
            // by throwing rather than by returning false.
            await Assert.ThrowsAsync<JALBEREXException>(() => business.ValidarTransferenciaPaleteSequestro(
                new List<ControleEstoque> { new ControleEstoque { CdMotivoSequestro = 5 } }, new ControleEstoque { CdMotivoSequestro = 6 }));
        }

        /// <summary>
        /// Closing the check of a pallet takes two calls. Pallet P1 holds C1 and C2 but only C1 was
        /// checked. The first call only asks RemoverExcedenteOC and deletes nothing; the second,
        /// made with that action listed as confirmed, removes the excess.
        /// </summary>
        [Fact]
        public async Task FinalizarValidacaoCaixasPalete_PerguntaAntesDeRemoverAsCaixasNaoConferidas()
        {
            var repo = new FakePaleteRepository();
            repo.Paletes["P1"] = new Palete { Codigo = "P1", IdStatus = (int)StatusPaleteEnum.Fechado, Itens = new List<ControleEstoque> { new ControleEstoque { CdBarraVolume = "C1" }, new ControleEstoque { CdBarraVolume = "C2" } } };
            var business = new PaleteBusiness(repo, null, null, null, null, null, null, null, null);
            var conferidas = new List<ControleEstoque> { new ControleEstoque { CdBarraVolume = "C1" } };
            // The list holds the actions the user has already confirmed; the business class reads
            // it to decide whether to ask or to act.
            var acoes = new List<AcaoRetornoEnum>();

            var pergunta = await business.FinalizarValidacaoCaixasPalete(1, 1, "P1", conferidas, 3, "U", "JALBEREX7452", acoes);
            Assert.Equal(AcaoRetornoEnum.RemoverExcedenteOC, pergunta.Action);
            Assert.Empty(repo.Removidos);

            // Adding the returned action stands for the user answering yes to the question.
            acoes.Add(pergunta.Action);
            var result = await business.FinalizarValidacaoCaixasPalete(1, 1, "P1", conferidas, 3, "U", "JALBEREX7452", acoes);
            Assert.True(result.Success);
            // The count 1 is the boxes not checked: 2 on the pallet minus the 1 confirmed. It is
            // recorded through the overload that takes a volume count.
            Assert.Equal(new[] { ("P1", 1) }, repo.Removidos);
        }

        [Fact]
        public void ValidacoesDeMontagemDoPalete()
        {
            // Every repository is null, so these validations must decide from their arguments
            // alone.
            var business = new PaleteBusiness(null, null, null, null, null, null, null, null, null);

            // Boxes outside any warehouse/export shipment are not compared.
            business.ValidarTransferenciaRemessaArmExp(1, 1, 0, null, null, 2, 3, 0, 9, "A");
            // Both sides carry 7 in the same position but differ in the value after it (10 against
            // 11), and that must raise the exception; the earlier call, with 0 in those positions,
            // returns normally.
            Assert.Throws<JALBEREXException>(() => business.ValidarTransferenciaRemessaArmExp(1, 1, 7, 10, "A", 1, 1, 7, 11, "A"));
            // A cancelled pallet is rejected by an exception rather than through a result object.
            Assert.Throws<JALBEREXException>(() => business.ValidarPalete(new Palete { IdStatus = (int)StatusPaleteEnum.Cancelado }));

            // The box's validity starts at 10:00 on the same day as the first assembly date
            // tested.
            var caixas = new List<ControleEstoque> { new ControleEstoque { DtInicioValidade = new DateTime(2026, 1, 2, 10, 0, 0) } };
            // The same day passes although the assembly date is at midnight, earlier than the
            // box's 10:00; the following day fails.
            Assert.True(business.ValidarDataMontagemPalete(null, caixas, new DateTime(2026, 1, 2)).Success);
            Assert.False(business.ValidarDataMontagemPalete(null, caixas, new DateTime(2026, 1, 3)).Success);
        }

        /// <summary>
        /// Resolves only ICrypto; Register is ignored and every other lookup returns null, so
        /// business code resolving anything else gets null.
        /// </summary>
        class Dependencias : IDependencyService
        {
            public object Get(string typeName) => null;
            public void Register<T, TImpl>(InstanceType instanceType = InstanceType.NewInstance) where T : class where TImpl : class, T { }
            public T Get<T>() where T : class => typeof(T) == typeof(ICrypto) ? (T)(object)new CryptoInvertido() : null;
        }

        /// <summary>
        /// Reverses the text. Decrypt reuses Encrypt because reversing twice gives back the input,
        /// which makes stored values easy to write by hand.
        /// </summary>
        class CryptoInvertido : ICrypto
        {
            public string Encrypt(string data) => new string(data.Reverse().ToArray());
            public string Decrypt(string data) => Encrypt(data);
        }

        class FakeUsuarioRepository : IUsuarioRepository
        {
            public readonly Dictionary<string, Usuario> Usuarios = new Dictionary<string, Usuario>();
            /// <summary>
            /// A missing key returns null, which is how the unknown-user case is produced.
            /// </summary>
            public Task<IUsuario> ObterUsuario(string cdUsuario) => Task.FromResult<IUsuario>(Usuarios.GetValueOrDefault(cdUsuario));
            public Task<IUsuario> ObterUsuario(int a) => throw new NotImplementedException();
            public Task<IEnumerable<IPrograma>> ObterProgramaUsuario(int a, int b, string c, string d, int e) => throw new NotImplementedException();
            public Task<IEnumerable<IModuloProcessoGerencial>> ObterModulos(string a) => throw new NotImplementedException();
            public Task InserirAcesso(string a, string b) => throw new NotImplementedException();
            public Task<bool> VerificarPermissaoAcao(int a, int b, string c, string d, string e, string f) => throw new NotImplementedException();
            public Task ValidarPermissaoInventario(int a, int b, string c, string d, string e, string f) => throw new NotImplementedException();
            public Task<ValidaAmbiente> ObterValidacaoAmbiente(int a, int b, string c, string d) => throw new NotImplementedException();
            public Task<IEnumerable<IFilial>> ListarFilial(string a, string b, int c) => throw new NotImplementedException();
        }

        class FakeReservaRepository : IReservaRepository
        {
            public readonly List<Reserva> Reservas = new List<Reserva>();
            /// <summary>
            /// Filters only by pallet code; the order and order-item arguments are ignored.
            /// </summary>
            public Task<List<Reserva>> Listar(int? cdOrdemCgt, int? cdItemOrdemCgt, string cdBarraPalete) => Task.FromResult(Reservas.FindAll(x => x.CdBarraPalete == cdBarraPalete));
            public Task<List<EstoqueReserva>> ListarEstoque(int a, int b, string c) => throw new NotImplementedException();
            public Task<bool> VerificarControleMensalReserva(int a, int b, string c) => throw new NotImplementedException();
            public Task Inserir(int a, int b, string c, DateTime d, long e, string f) => throw new NotImplementedException();
            public Task Excluir(int a, int b, string c, DateTime? d, long e, string f) => throw new NotImplementedException();
            public Task Subtrair(int a, int b, string c, DateTime? d, int e, long f, int g, string h) => throw new NotImplementedException();
            public Task AlterarData(int a, int b, string c, DateTime d, int e, int f, int g, string h, string i) => throw new NotImplementedException();
            public Task TransferirReservas(int a, int b, string c, string d, DateTime e, int f, string g, int? h, int? i, int? j) => throw new NotImplementedException();
            public Task SubstituirReservas(int a, int b, string c, string d, string e) => throw new NotImplementedException();
        }

        class FakeProducaoRepository : IProducaoRepository
        {
            public string Mensagem;
            public Task<DateTime?> ObterDataAbateMartelo(int a, int b, string c) => throw new NotImplementedException();
            public Task<PlanoProducaoResumo> ObterResumoPlanoProducao(int a, int b, int c, DateTime d) => throw new NotImplementedException();
            public Task<string> GerarLoteInterno(int a, int b, DateTime c, DateTime d, int e, int f, string g, long? h, int? i, int? j) => throw new NotImplementedException();
            public Task<string> ValidarDataProducao(int a, int b, DateTime c, int? d = null) => Task.FromResult(Mensagem);
            public Task<string> ValidarTurno(int a, int b, DateTime c, int d) => Task.FromResult(Mensagem);
            public Task<string> ValidarTurno(int a) => Task.FromResult(Mensagem);
            public Task<string> ValidarDataAbate(int a, int b, DateTime c) => Task.FromResult(Mensagem);
        }

        class FakePaleteDinamicoRepository : IPaleteDinamicoRepository
        {
            public readonly Dictionary<string, PaleteDinamico> Paletes = new Dictionary<string, PaleteDinamico>();
            public Task<PaleteDinamico> Obter(int a, int b, string cdBarra, int c) => Task.FromResult(Paletes.GetValueOrDefault(cdBarra));
            /// <summary>
            /// Always null, so in these tests no open dynamic pallet exists for any item.
            /// </summary>
            public Task<PaleteDinamico> ObterPaleteAbertoPorItem(int a, int b, int c, int d, decimal e) => Task.FromResult<PaleteDinamico>(null);
            public Task<List<PaleteDinamico>> Listar(int a, int b, int c) => throw new NotImplementedException();
            public Task Criar(PaleteDinamico a) => throw new NotImplementedException();
            public Task Excluir(PaleteDinamico a) => throw new NotImplementedException();
            public Task TransferirPlataforma(int a, int b, int c, int d, string e) => throw new NotImplementedException();
        }

        class FakeEstoqueRepository : IEstoqueRepository
        {
            public readonly Dictionary<string, ControleEstoque> Caixas = new Dictionary<string, ControleEstoque>();
            /// <summary>
            /// Unknown codes return null, which lets CXTEMP and NADA fall through to the other
            /// repositories.
            /// </summary>
            public Task<ControleEstoque> ObterEstoqueCaixa(int a, int b, string cdBarraCaixa) => Task.FromResult(Caixas.GetValueOrDefault(cdBarraCaixa));
            public Task<ControleEstoque> ObterEstoqueCaixaMatriz(int a, int b, string c) => throw new NotImplementedException();
            public Task<List<ControleEstoque>> ListarEstoqueVolume(int a, int b, int c) => throw new NotImplementedException();
            public Task<List<LocalEstoque>> ListarLocalEstoque(int a, int b) => throw new NotImplementedException();
            public Task<List<ControleEstoque>> ListarEstoqueConsolidado(int a, int b, int? c, int d, int? e, int f) => throw new NotImplementedException();
            public Task<List<ControleEstoque>> ListarEstoqueDisponivelOrdemProducao(int a, int b, int? c, int? d, string e, string f, DateTime? g, DateTime? h, int? i, int? j) => throw new NotImplementedException();
            public Task<bool> VerificarEstoqueUnificado(int a, int b) => throw new NotImplementedException();
            public Task RecuperarEstoqueMatriz(int a, int b, string c, int d, int e) => throw new NotImplementedException();
            public Task<List<EstoquePosicao>> ConsultarEstoquePosicao(int a, int b, int c, int? d, int? e, int? f) => throw new NotImplementedException();
            public Task<List<EstoquePosicao>> ConsultarPosicaoItem(int a, int b, int? c, int? d) => throw new NotImplementedException();
            public Task<int> RetornaLocalEtqBloqCaixa(int a, int b, string c) => throw new NotImplementedException();
        }

        class FakeCodigoBarraRepository : ICodigoBarraRepository
        {
            public readonly Dictionary<string, CodigoBarra> Temporarios = new Dictionary<string, CodigoBarra>();
            public readonly Dictionary<string, TipoCodigoBarraEnum> Tipos = new Dictionary<string, TipoCodigoBarraEnum>();
            /// <summary>
            /// Caixa is the default type for any code not listed in Tipos.
            /// </summary>
            public Task<TipoCodigoBarraEnum> ValidarTipoCodigoBarra(string cdBarra) => Task.FromResult(Tipos.TryGetValue(cdBarra, out var t) ? t : TipoCodigoBarraEnum.Caixa);
            public Task<CodigoBarra> ObterCBTemporario(int a, int b, string cdBarraVolume) => Task.FromResult(Temporarios.GetValueOrDefault(cdBarraVolume));
            public Task<string> RetornarCbSequencial(int a, int b, TipoCodigoBarraEnum c, string d) => throw new NotImplementedException();
            public Task<IEnumerable<PrefixoCodigoBarra>> ListarPrefixoCodigoBarra(int a) => throw new NotImplementedException();
            public Task<string> GerarCBTemporario(int a, int b, int c, int d, int e, int? f) => throw new NotImplementedException();
            public Task<string> RetornaQtdePrevisaoCbTemporario(int a, int b, DateTime c, int d) => throw new NotImplementedException();
            public Task AtualizaCbTemporio(int a, int b, int c, string d, DateTime e, string f) => throw new NotImplementedException();
            public Task InserirCBTemporario(CodigoBarra a) => throw new NotImplementedException();
        }

        class FakeInventarioRepository : IInventarioRepository
        {
            public Palete Palete;
            public InventarioDetalhe Detalhe;
            public Task<Palete> ObterPalete(int a, int b, string c) => Task.FromResult(Palete);
            public Task<InventarioDetalhe> ObterDetalhePalete(int a, int b, int c, string d) => Task.FromResult(Detalhe);
            public Task<List<Inventario>> Listar(int a, int b) => throw new NotImplementedException();
            public Task<List<EstocagemFisica>> ListarCamaras(int a, int b, int c) => throw new NotImplementedException();
            public Task<InventarioDetalhe> ObterDetalheCaixa(int a, int b, int c, string d) => throw new NotImplementedException();
            public Task<List<InventarioDetalhe>> ListarCaixasPalete(int a, string b) => throw new NotImplementedException();
            public Task<List<InventarioDetalheVolume>> ObterDatasPaleteVolume(int a, int b, int c, string d) => throw new NotImplementedException();
            public Task InserirPalete(int a, int b, int c, string d, string e, int? f, int? g) => throw new NotImplementedException();
            public Task ExcluirPalete(int a, int b, int c, string d) => throw new NotImplementedException();
            public Task<string> GerarPalete(int a, int b, int c, string d, string e) => throw new NotImplementedException();
            public Task<string> ValidarQuantidadePaletePosicao(int a, int b, int c, int d, string e) => throw new NotImplementedException();
            public Task AtualizarEstocagemPosicao(int a, int b, int c, string d, int e, string f) => throw new NotImplementedException();
            public Task AtualizarContagem(InventarioDetalhe a, bool b) => throw new NotImplementedException();
            public Task AtualizarContagemZero(InventarioDetalhe a) => throw new NotImplementedException();
            public Task InserirVolume(InventarioDetalhe a) => throw new NotImplementedException();
            public Task InserirCaixa(InventarioDetalhe a) => throw new NotImplementedException();
            public Task<List<LocalEstoque>> ListarLocalEstoqueDestino(int a, int b) => throw new NotImplementedException();
            public Task AtualizarLocalEstoquePalete(int a, int b, int c, string d, string e, int f, int g) => throw new NotImplementedException();
            public Task<bool> ValidarPermissaoGanhoPorUsuario(int a, int b, int c, string d) => throw new NotImplementedException();
            public Task InserirGanho(InventarioDetalhe a) => throw new NotImplementedException();
            public Task AtualizarEnderecoPaleteInventarioAtivo(int a, int b, string c, int d, string e) => throw new NotImplementedException();
        }

        class FakePaleteRepository : IPaleteRepository
        {
            public readonly Dictionary<string, Palete> Paletes = new Dictionary<string, Palete>();
            /// <summary>
            /// Records each removal as pallet code and volume count, in call order, so the test can
            /// check that nothing was removed after the first call.
            /// </summary>
            public readonly List<(string, int)> Removidos = new List<(string, int)>();
            public Task<Palete> ObterPalete(int a, int b, string cdPalete, bool c) => Task.FromResult(Paletes.GetValueOrDefault(cdPalete));
            public Task ExcluirPaletizacaoOrdemProducao(int a, int b, string cdBarraPalete, int qtVolumes) { Removidos.Add((cdBarraPalete, qtVolumes)); return Task.CompletedTask; }
            /// <summary>
            /// This overload throws, so a removal recorded in Removidos proves the counted overload
            /// was the one used.
            /// </summary>
            public Task ExcluirPaletizacaoOrdemProducao(int a, int b, string c) => throw new NotImplementedException();
            public Task Inserir(Palete a) => throw new NotImplementedException();
            public Task Alterar(Palete a) => throw new NotImplementedException();
            public Task AtualizarPosicaoFisica(int a, int b, string c, int? d, int? e, int? f, int g, string h) => throw new NotImplementedException();
            public Task AtualizaObservacao(int a, int b, string c, string d, string e) => throw new NotImplementedException();
            public Task AgruparPaletePosicao(int a, int b, string c, int d, string e) => throw new NotImplementedException();
            public Task InserirLogTransferenciaPalete(int a, int b, DateTime c, int d, string e, string f, string g, string h, int i) => throw new NotImplementedException();
            public Task TransferirPaleteSubitemRecebimento(int a, int b, int c, int d, string e, string f, string g) => throw new NotImplementedException();
            public Task PaletizarCaixa(int a, int b, string c, string d, int e) => throw new NotImplementedException();
            public Task GravarLogReimpressaoCB(ControleEstoque a, string b, int? c, string d) => throw new NotImplementedException();
            public Task<List<PaleteIncompleto>> ObterPaleteIncompleto(int a, int b, int? c, int? d, string e) => throw new NotImplementedException();
            public Task<List<Palete>> Listar(int a, int b, int c, int? d = null) => throw new NotImplementedException();
            public Task<PaleteAgrupador> ObterPaleteAgrupador(int a, int b, string c) => throw new NotImplementedException();
            public Task<string> EncontraLocalEstoque(int a, string b) => throw new NotImplementedException();
        }
    }
}
