/*
 * Tests AutomacaoBusiness as it produces and palletizes the pending boxes of a third-party pallet,
 * writes print-control files for pallets, and restages a pallet's boxes. Every collaborator is a
 * Fake created with one shared log list. This lets a test check both the arguments a service
 * received and the order of calls across different services. The constructor sets
 * JALBEREXContext.Configuration with a temporary PackagePath, because ImprimirPalete writes its
 * file under that folder. Dispose deletes the folder and clears the static configuration, so no
 * state carries over to the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Common.XML;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Tests.Services;
using Xunit;

namespace JALBEREX.Tests.Core
{
    public class AutomacaoBusinessTests : IDisposable
    {
        /// <summary>
        /// Collects the names of calls made on every fake created with it, in the order they
        /// happen, across all services.
        /// </summary>
        readonly List<string> log = new List<string>();
        readonly Fake<ICodigoBarraBusiness> cdBarra;
        readonly Fake<IEstoqueBusiness> estoque;
        readonly Fake<IItemBusiness> itens;
        readonly Fake<ILogBusiness> logs;
        readonly Fake<IPaleteBusiness> paletes;
        readonly Fake<IPaleteTemporarioBusiness> temporarios;
        readonly Fake<IEquipamentoBusiness> equipamentos;
        readonly AutomacaoBusiness automacao;
        readonly string pasta = Path.Combine(Path.GetTempPath(), "jbx-automacao-" + Guid.NewGuid().ToString("N"));

        public AutomacaoBusinessTests()
        {
            cdBarra = Fake<ICodigoBarraBusiness>.Create(log);
            estoque = Fake<IEstoqueBusiness>.Create(log);
            itens = Fake<IItemBusiness>.Create(log);
            logs = Fake<ILogBusiness>.Create(log);
            paletes = Fake<IPaleteBusiness>.Create(log);
            temporarios = Fake<IPaleteTemporarioBusiness>.Create(log);
            equipamentos = Fake<IEquipamentoBusiness>.Create(log);
            // The Impressao and Producao fakes are created without the log, so their calls never
            // appear in the order assertions.
            automacao = new AutomacaoBusiness(cdBarra.Object, estoque.Object, Fake<IImpressaoBusiness>.Create().Object, itens.Object, logs.Object,
                paletes.Object, Fake<IProducaoBusiness>.Create().Object, temporarios.Object, equipamentos.Object);
            JALBEREXContext.Configuration = new Configuration { FilialXML = new FilialXML { PackagePath = pasta } };
        }

        public void Dispose()
        {
            if (Directory.Exists(pasta)) Directory.Delete(pasta, true);
            JALBEREXContext.Configuration = null;
        }

        /// <summary>
        /// Every box belongs to company 1, branch 2 and third-party pallet T1, the same values the
        /// tests pass to ProduzirPaletizar.
        /// </summary>
        static PaleteTemporario Caixa(string cb) => new PaleteTemporario { CdEmpresa = 1, CdFilial = 2, CdBarraVolume = cb, CdPaleteTerceiro = "T1" };

        /// <summary>
        /// Box A is in stock with item 7; box B is known only by its temporary barcode, whose item,
        /// validity and barcode control the case decides.
        /// </summary>
        void Caixas(int itemB = 7, bool bEmEstoque = false, bool bTemporaria = true, int diasValidade = 1, int controleCB = 1)
        {
            temporarios.Setup("Listar", a => new List<PaleteTemporario> { Caixa("A"), Caixa("B") });
            // Argument 2 is the box barcode: A always returns stock with item 7, and B returns
            // stock only when bEmEstoque, carrying itemB, so any value other than 7 makes the
            // pallet mixed.
            estoque.Setup("ObterEstoqueCaixa", a => (string)a[2] == "A" || bEmEstoque
                ? new ControleEstoque { CdEmpresa = 1, CdFilial = 2, CdItem = (string)a[2] == "A" ? 7 : itemB, CdBarraVolume = (string)a[2] }
                : null);
            // With bTemporaria false the temporary barcode lookup returns null; diasValidade moves
            // the validity date that many days from today.
            cdBarra.Setup("ObterCBTemporario", a => bTemporaria
                ? new CodigoBarra { CdEmpresa = 1, CdFilial = 2, CdItem = itemB, CdBarraVolume = "B", DtValidade = DateTime.Today.AddDays(diasValidade) }
                : null);
            // Every item lookup gives code 7; controleCB 0 marks the item as not controlled by
            // barcode.
            itens.Setup("Obter", a => new Item { Codigo = 7, IdControleCB = controleCB });
        }

        [Fact]
        public async Task ProduzirPaletizar_ProducesTheNewBoxesPalletizesTheStockedOnesAndClosesThePallet()
        {
            Caixas();
            var palete = new Palete { Status = StatusPaleteEnum.Aberto };
            // ProduzirPaletizarCaixa returns the open pallet and PaletizarCaixa hands back its
            // first argument, so the result should be that same object.
            paletes.Setup("ProduzirPaletizarCaixa", a => palete).Setup("PaletizarCaixa", a => a[0]);

            // Box B has no stock and so has to be produced; box A is in stock and is only
            // palletized.
            var result = await automacao.ProduzirPaletizar(1, 2, "T1", null, "U1");

            Assert.True(result.Success);
            Assert.Same(palete, result.Data);
            Assert.Equal(StatusPaleteEnum.Fechado, palete.Status);
            // The first Listar call must get 2 as its sixth argument; the boxes are later moved to
            // 3 through AlterarSituacao.
            Assert.Equal(2, temporarios.Calls.First(c => c.Name == "Listar").Args[5]);
            var cb = (CodigoBarra)paletes.Args("ProduzirPaletizarCaixa")[1];
            // The barcode built for production carries platform -1, a fixed program code and the
            // user passed in.
            Assert.Equal(((int?)-1, "JALBEREX7182", "U1"), (cb.CdPlataforma, cb.CdPrograma, cb.CdUsuario));
            Assert.Same(palete, paletes.Args("PaletizarCaixa")[0]);
            // AlterarSituacao gets company, branch, pallet, situation 3 and user, followed by two
            // nulls.
            Assert.Equal(new object[] { 1, 2, "T1", 3, "U1", null, null }, temporarios.Args("AlterarSituacao"));
            // From the first production call on, the order must be produce, palletize, Alterar,
            // then AlterarSituacao; item lookups through Obter may come in between and are left
            // out.
            Assert.Equal(new[] { "ProduzirPaletizarCaixa", "PaletizarCaixa", "Alterar", "AlterarSituacao" },
                log.SkipWhile(n => n != "ProduzirPaletizarCaixa").Where(n => n != "Obter"));
        }

        [Theory]
        [InlineData("itens", "Caixa B : Palete T1 com itens diferentes.")]
        [InlineData("semCB", "Caixa B : Código de barras não encontrado.")]
        [InlineData("vencida", "Caixa B : Caixa com validade vencida.")]
        [InlineData("semControle", "Caixa B : Item não é controlado por código de barras.")]
        [InlineData("vazio", "Palete T1 sem caixas pendentes.")]
        public async Task ProduzirPaletizar_ABadBoxReturnsAnErrorBeforeAnythingIsWritten(string caso, string mensagem)
        {
            // Each case breaks one rule for box B: itens puts B in stock with item 8, semCB loses
            // its temporary barcode, vencida sets its validity to yesterday, and semControle turns
            // off barcode control. Elsewhere diasValidade is 0, so a validity that ends today
            // still passes.
            Caixas(itemB: caso == "itens" ? 8 : 7, bEmEstoque: caso == "itens", bTemporaria: caso != "semCB",
                diasValidade: caso == "vencida" ? -1 : 0, controleCB: caso == "semControle" ? 0 : 1);
            // vazio replaces Listar with an empty list, so the pallet has no pending boxes at all.
            if (caso == "vazio") temporarios.Setup("Listar", a => new List<PaleteTemporario>());

            var result = await automacao.ProduzirPaletizar(1, 2, "T1", "P", "U");

            Assert.False(result.Success);
            Assert.Equal(ResultTypeEnum.Error, result.Type);
            Assert.Equal(mensagem, result.Message);
            // Every box is checked before anything is written, so an error leaves no write call in
            // the log.
            Assert.DoesNotContain(log, n => n == "ProduzirPaletizarCaixa" || n == "PaletizarCaixa" || n == "Alterar" || n == "AlterarSituacao");
        }

        [Fact]
        public async Task ImprimirPalete_DropsAControlFileForThePalletsPlatform()
        {
            // The sequential barcode 000123 names the control file and is also its only content.
            cdBarra.Setup("RetornarCbSequencial", a => "000123");
            paletes.Setup("ObterPalete", a => new Palete { CdBarraTerceiro = "ABCDEFGHXYZ" });
            // Two devices are listed; the expected file name ends in _4, the platform of the
            // second device, not the first.
            equipamentos.Setup("Listar", a => new List<Equipamento> { new Equipamento { DsStringConexao = "W", CdPlataforma = 3 }, new Equipamento { DsStringConexao = "X", CdPlataforma = 4 } });

            await automacao.ImprimirPalete(new PaleteAutomacao { CdEmpresa = 1, CdFilial = 2, NrPalete = "123" });

            // The file is written to PackagePath/Dados/Automacao_Impressao and named ImpPalete,
            // then the barcode, then _ and the platform.
            Assert.Equal("000123", File.ReadAllText(Path.Combine(pasta, "Dados", "Automacao_Impressao", "ImpPalete000123_4.txt")));
            Assert.Equal(8, equipamentos.Args("Listar")[2]);
            // A successful print is also logged through Inserir, under the "Imprimir Palete: "
            // prefix.
            Assert.StartsWith("Imprimir Palete: {", ((Log)logs.Args("Inserir")[0]).DsLog);
        }

        [Theory]
        [InlineData("semPasta", "Diretório base não definido para a criação do arquivo.")]
        [InlineData("semPalete", "Palete não informado.")]
        [InlineData("caixaForaDeEstoque", "Caixa não encontrada. CX1")]
        [InlineData("paleteNaoProduzido", "Caixa rejeitada na pesagem")]
        [InlineData("semEquipamento", "Equipamento / plataforma não encontrada.")]
        public async Task ImprimirPalete_LogsAndRethrowsWhyThePalletCannotBePrinted(string caso, string mensagem)
        {
            // semPasta clears PackagePath on the configuration the constructor set up.
            if (caso == "semPasta") JALBEREXContext.Configuration.FilialXML.PackagePath = null;
            // A null sequential barcode means the pallet was never produced.
            cdBarra.Setup("RetornarCbSequencial", a => caso == "paleteNaoProduzido" ? null : "000123");
            // In that case the expected message is the situation of the box weighed at the first
            // hour, the latest box that has a situation text; the box weighed later has none.
            temporarios.Setup("Listar", a => new List<PaleteTemporario>
            {
                new PaleteTemporario { DsSituacao = "Caixa pesada", DtPesagem = DateTime.Today },
                new PaleteTemporario { DsSituacao = "Caixa rejeitada na pesagem", DtPesagem = DateTime.Today.AddHours(1) },
                new PaleteTemporario { DtPesagem = DateTime.Today.AddHours(2) }
            });
            paletes.Setup("ObterPalete", a => new Palete { CdBarraTerceiro = "ABCDEFGHXYZ" });
            // An empty equipment list is what the semEquipamento case expects once the earlier
            // checks pass.
            equipamentos.Setup("Listar", a => new List<Equipamento>());
            var palete = new PaleteAutomacao
            {
                CdEmpresa = 1, CdFilial = 2, NrPalete = caso == "semPalete" ? null : "123",
                Caixas = caso == "caixaForaDeEstoque" ? new List<CaixaAutomacao> { new CaixaAutomacao { NrCaixa = "CX1" } } : null
            };

            var ex = await Assert.ThrowsAsync<JALBEREXException>(() => automacao.ImprimirPalete(palete));

            Assert.Equal(mensagem, ex.Message);
            // Each failure is logged with the same prefix as a success, then thrown again to the
            // caller.
            Assert.Equal("Imprimir Palete: " + mensagem, ((Log)logs.Args("Inserir")[0]).DsLog);
            // No failing case creates the output folder, so nothing partial is left on disk.
            Assert.False(Directory.Exists(pasta));
        }

        [Fact]
        public async Task FecharPalete_ReplacesTheStagedBoxesOfThePallet()
        {
            await automacao.FecharPalete(new PaleteAutomacao
            {
                CdEmpresa = 1, CdFilial = 2, NrPalete = "T9", CdUsuario = "U",
                Caixas = new List<CaixaAutomacao> { new CaixaAutomacao { NrCaixa = "C1" }, new CaixaAutomacao { NrCaixa = "C2" } }
            });

            // Exactly two calls are made: the pallet's staged boxes are deleted, then the new list
            // is inserted.
            Assert.Equal(new[] { "Excluir", "Inserir" }, log);
            // Excluir filters by company 1, branch 2 and pallet T9, with two nulls in between.
            Assert.Equal(new object[] { 1, 2, null, null, "T9" }, temporarios.Args("Excluir"));
            var lista = (List<PaleteTemporario>)temporarios.Args("Inserir")[0];
            Assert.Equal(new[] { "C1", "C2" }, lista.Select(c => c.CdBarraVolume));
            // Every box gets T9 as both pallet codes, situation 2, the user, and one DtPesagem
            // shared by all rows.
            Assert.All(lista, c => Assert.Equal(("T9", "T9", 2, "U", lista[0].DtPesagem), (c.CdBarraPalete, c.CdPaleteTerceiro, c.IdSituacaoPalete, c.CdUsuario, c.DtPesagem)));
        }
    }
}
