/*
 * Tests label printing in ImpressaoBusiness end to end against FakePrinter, a TCP listener on the
 * loopback address that captures the bytes of each connection as one job. The constructor
 * registers the IEtiquetaBusiness fake in DependencyContainer, sets the static JALBEREXContext
 * state and builds a one-row parameter table. Dispose resets that static state, so no test leaks
 * into the next. Label bodies hold bracketed variables, which are filled from item parameters,
 * fixed values and per-item variables. Images referenced in a body are sent to a printer ahead of
 * the label unless they are already recorded as sent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Tests.Services;
using Xunit;

namespace JALBEREX.Tests.Core
{
    /// <summary>
    /// A label printer on 127.0.0.1: every connection is one print job, read to its end.
    /// </summary>
    public sealed class FakePrinter : IDisposable
    {
        /// <summary>
        /// Port 0 lets the operating system choose a free port, which is read back once Start has
        /// run.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly List<Task<string>> jobs = new List<Task<string>>();
        public int Port { get; }

        public FakePrinter()
        {
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Accepts connections for as long as the listener lives; each client is read to the
            // end of its stream on its own task, so a job is complete only once that connection
            // closes.
            _ = Task.Run(async () =>
            {
                while (true)
                {
                    var client = await listener.AcceptTcpClientAsync();
                    lock (jobs) jobs.Add(Task.Run(() => new StreamReader(client.GetStream()).ReadToEnd()));
                }
            });
        }

        /// <summary>
        /// A connection string in the HOST:address:port form the labels use.
        /// </summary>
        public string Conexao => "HOST:127.0.0.1:" + Port;

        public async Task<string[]> Jobs(int count)
        {
            // Polls up to 100 times, 20 ms apart (about 2 seconds), for the expected number of
            // jobs, then awaits all jobs collected so far, which may be fewer than asked for.
            for (int i = 0; i < 100 && jobs.Count < count; i++) await Task.Delay(20);
            Task<string>[] all;
            lock (jobs) all = jobs.ToArray();
            return await Task.WhenAll(all);
        }

        public void Dispose() => listener.Stop();
    }

    public class ImpressaoBusinessTests : IDisposable
    {
        /// <summary>
        /// [COD_{TIPO}] is filled in two steps: TIPO becomes X, which makes [COD_X], and [COD_X]
        /// then becomes 777.
        /// </summary>
        const string Corpo = "^XA\n^FO10,10^XG[IMG_LOGO]^FS\n^FD[NM_ITEM]^FS\n^FD[LOTE]^FS\n^FD[COD_{TIPO}]^FS\n^FD[PESO]^FS\n^XZ";

        readonly Fake<IEtiquetaBusiness> etiquetas = Fake<IEtiquetaBusiness>.Create();
        readonly FakePrinter printer = new FakePrinter();
        readonly DataSet parametros = new DataSet();

        public ImpressaoBusinessTests()
        {
            var deps = new FakeDependencyService();
            deps.Instances[typeof(IEtiquetaBusiness)] = etiquetas.Object;
            DependencyContainer.DependencyService = deps;
            JALBEREXContext.Configuration = new JALBEREX.Common.XML.Configuration();
            Perfil(0);
            JALBEREXContext.Api = false;

            var dt = parametros.Tables.Add("Parametros");
            foreach (var c in new[] { "CD_EMPRESA", "CD_FILIAL", "CD_ITEM", "NM_ITEM", "PESO" }) dt.Columns.Add(c);
            // The column names match the bracketed variables, so NM_ITEM and PESO come from this
            // row.
            dt.Rows.Add("1", "2", "55", "Frango", "12.5");
            etiquetas.Setup("ConsultaParametrosEtiquetaItem", a => parametros)
                .Setup("ListarVariavel", a => Variaveis())
                .Setup("ListarVariaveisItem", a => new List<VariavelItem> { new VariavelItem { DsVariavelImpressao = "LOTE", Conteudo = "L1" } })
                .Setup("ListarImagemEtiqueta", a => new List<ImagensEtiqueta>
                {
                    new ImagensEtiqueta { CdImagem = 15, DsVariavelImpressao = "IMG_LOGO", ArquivoImagem = "~DG[CD_IMAGEM].GRF,1,1,FF", IdImagemEnviada = (int)a[0] == 20 ? 1 : 0 }
                });
        }

        public void Dispose()
        {
            printer.Dispose();
            // Leaves the process-wide state as it was found by the next test.
            (JALBEREXContext.Perfil, JALBEREXContext.Configuration, JALBEREXContext.CacheManager, DependencyContainer.DependencyService) = (null, null, null, null);
        }

        static List<EtiquetaVariavel> Variaveis() => new List<EtiquetaVariavel>
        {
            Var("NM_ITEM", "A", null, "E", 0), Var("TIPO", "F", "X", "E", 0), Var("COD_X", "F", "777", "E", 0), Var("PESO", "A", null, "D", 14)
        };

        static EtiquetaVariavel Var(string nome, string tipo, string valor, string alinhamento, int tamanho) =>
            new EtiquetaVariavel { CdEtiqueta = 10, DsVariavelImpressao = nome, IdTipoVariavel = tipo, DsValorImpressao = valor, DsAlinhamento = alinhamento, QtPosicaoInicio = 1, QtTamanho = tamanho };

        static void Perfil(int controleImagensDB)
        {
            var perfil = Fake<IPerfilService>.Create();
            // get_FilialLogada is the property getter; IdControleImagensDB 1 switches on the
            // database-recorded image handling that some tests check.
            perfil.Setup("get_FilialLogada", a => new Filial { IdControleImagensDB = controleImagensDB });
            JALBEREXContext.Perfil = perfil.Object;
        }

        Etiqueta Etiqueta(string conexao, string corpo = Corpo, int codigo = 10) =>
            new Etiqueta { Codigo = codigo, Descricao = "Caixa", CdTipoEtiqueta = 3, DsCorpoEtiqueta = corpo, DsStringConexao = conexao, ListaVariaveis = Variaveis() };

        [Fact]
        public async Task ImprimirEtiqueta_FillsTheLabelAndSendsEachImageToAPrinterOnlyOnce()
        {
            var impressao = new ImpressaoBusiness();
            // The first print sends the image download and then the label.
            await impressao.ImprimirEtiqueta(1, 2, 55, DateTime.Today, Etiqueta(printer.Conexao), 4, null);
            // An explicit device overrides the label's connection; the same printer already has the image.
            var cb = new CodigoBarra { CdPlataforma = 4, Etiqueta = Etiqueta("NAO_USADA") };
            await impressao.ImprimirEtiquetaItem(cb, new Equipamento { DsEnderecoIP = "127.0.0.1", NrPorta = printer.Port });

            var jobs = await printer.Jobs(2);
            var nl = Environment.NewLine;
            // Label lines end with Environment.NewLine while the image download ends with a bare
            // \n, so the expected text is built with both.
            var zpl = "^XA" + nl + "^FO10,10^XG00000015^FS" + nl + "^FDFrango^FS" + nl + "^FDL1^FS" + nl + "^FD777^FS" + nl + "    ^FD12.5^FS" + nl + "^XZ" + nl;
            // [IMG_LOGO] becomes ^XG00000015 in both jobs, but only the first job is preceded by
            // the download.
            Assert.Equal("~DG00000015.GRF,1,1,FF\n" + zpl, jobs[0]);
            Assert.Equal(zpl, jobs[1]);
            // Parameters are looked up by company 1, branch 2 and item 55.
            Assert.Equal(new object[] { 1, 2, 55 }, etiquetas.Calls.First(c => c.Name == "ConsultaParametrosEtiquetaItem").Args.Take(3));
        }

        [Fact]
        public async Task ImprimirEtiqueta_WithImagesKeptInTheDatabase_StoresThemOnDriveEAndRecordsThem()
        {
            Perfil(1);
            var impressao = new ImpressaoBusiness();
            await impressao.ImprimirEtiqueta(1, 2, 55, DateTime.Today, Etiqueta(printer.Conexao, "^XA^XG[IMG_LOGO]^XZ"), 4, null);
            await impressao.ImprimirEtiqueta(1, 2, 55, DateTime.Today, Etiqueta(printer.Conexao, "^XA^XZ", codigo: 20), 4, null);

            var jobs = await printer.Jobs(2);
            // With database control the image is stored as E:00000015.GRF, and only the first
            // print records a send, exactly once, with image 15 and the connection.
            Assert.Equal("~DGE:00000015.GRF,1,1,FF\n^XA^XG00000015^XZ" + Environment.NewLine, jobs[0]);
            Assert.Equal("^XA^XZ" + Environment.NewLine, jobs[1]);
            Assert.Equal(new object[] { 15, printer.Conexao }, etiquetas.Args("InserirImagemEnviada"));
            Assert.Single(etiquetas.Calls, c => c.Name == "InserirImagemEnviada");
        }

        [Fact]
        public async Task ImprimirEtiqueta_ThroughTheDatabaseQueue_SendsImagesAndLabelToTheSameQueue()
        {
            Perfil(1);
            etiquetas.Setup("VerificarExisteAllDirectories", a => true);
            // A PORTA: connection goes through the database queue named after the colon, FILA_DB.
            await new ImpressaoBusiness().ImprimirEtiqueta(1, 2, 55, DateTime.Today, Etiqueta("PORTA:FILA_DB", "^XA^XG[IMG_LOGO]^XZ"), 4, null);

            // Two queue calls, the image and then the label, both go to FILA_DB.
            Assert.Equal(new[] { "FILA_DB", "FILA_DB" }, etiquetas.Calls.Where(c => c.Name == "ImprimirCompartilhadaViaBanco").Select(c => c.Args[1]));
            Assert.Equal(new object[] { 15, "PORTA:FILA_DB" }, etiquetas.Args("InserirImagemEnviada"));
        }

        [Fact]
        public async Task ImprimirEtiqueta_PrintsTheAdditionalLabelAfterTheMainOne()
        {
            var adicional = Etiqueta(printer.Conexao, "^XA^FDADICIONAL^XZ", codigo: 20);
            etiquetas.Setup("Listar", a => new List<Etiqueta> { adicional });
            var principal = Etiqueta(printer.Conexao, "^XA^XZ");
            // The additional label is fetched through Listar with 20 as its eighth argument and
            // printed after the main label.
            principal.CdEtiquetaAdicional = 20;

            await new ImpressaoBusiness().ImprimirEtiqueta(1, 2, 55, DateTime.Today, principal, 4, null);

            var jobs = await printer.Jobs(2);
            Assert.Equal(2, jobs.Length);
            Assert.StartsWith("^XA^FDADICIONAL^XZ", jobs[1]);
            Assert.Equal(20, etiquetas.Args("Listar")[7]);
        }

        [Fact]
        public async Task ImprimirEtiqueta_ByPalletBarcode_PrintsThePalletLabelThenItsCard()
        {
            JALBEREXContext.CacheManager = new CacheManager(new Microsoft.Extensions.Caching.Memory.MemoryCache(new Microsoft.Extensions.Caching.Memory.MemoryCacheOptions()));
            // Prefix 10 with length 12 makes "100000000001" a pallet barcode; "ABC" fits no prefix
            // and is rejected.
            JALBEREXContext.CacheManager.Set(nameof(PrefixoCodigoBarra), new List<PrefixoCodigoBarra> { new PrefixoCodigoBarra { IdPrefixoCb = "10", QtTamanhoCb = 12, IdTipoCb = 1 } });
            etiquetas.Setup("ConsultaParametrosEtiquetaPalete", a => parametros)
                .Setup("Listar", a => new List<Etiqueta> { new Etiqueta { Codigo = 40 + (int)a[4], CdTipoEtiqueta = (int)a[4], DsCorpoEtiqueta = "TIPO " + a[4] + " [NM_ITEM]", DsStringConexao = printer.Conexao } });
            var impressao = new ImpressaoBusiness();

            await impressao.ImprimirEtiqueta("100000000001", 4);

            var jobs = await printer.Jobs(2);
            // Only the text from "TIPO" on is compared, with trailing line breaks trimmed.
            Assert.Equal(new[] { "TIPO 1 Frango", "TIPO 7 Frango" }, jobs.Select(j => j.Substring(j.IndexOf("TIPO")).TrimEnd()));
            Assert.Equal("100000000001", etiquetas.Args("ConsultaParametrosEtiquetaPalete")[0]);
            var ex = await Assert.ThrowsAsync<JALBEREXException>(() => impressao.ImprimirEtiqueta("ABC", 4));
            Assert.Equal("Código de barras inválido.", ex.Message);
        }

        [Theory]
        [InlineData(null, "Configuração de conexão com impressora não encontrada.")]
        [InlineData("host:127.0.0.1:porta", "A configuração de conexão com a impressora está incorreta: HOST:127.0.0.1:PORTA")]
        [InlineData("ZEBRA_LOCAL", null)]
        public async Task ImprimirEtiqueta_ChecksThePrinterConnection(string conexao, string erro)
        {
            // A null connection fails; a HOST: string whose port is not a number fails, with the
            // string upper-cased in the message; ZEBRA_LOCAL passes.
            var acao = new ImpressaoBusiness().ImprimirEtiqueta(1, 2, 55, DateTime.Today, Etiqueta(conexao), 4, null);
            if (erro == null)
                await acao; // a local printer is accepted and prints nothing
            else
                Assert.Equal(erro, (await Assert.ThrowsAsync<JALBEREXException>(() => acao)).Message);
        }

        /// <summary>
        /// Builds an inspection with one lot per argument, each argument being that lot's copy
        /// count: Inspecao(2, 1) gives LOTE0 printed twice and LOTE1 once.
        /// </summary>
        static InspecaoRecebimento Inspecao(params int[] copias) => new InspecaoRecebimento
        {
            CdEmpresa = 1, CdFilial = 2, NmFilial = "F", NrSeqInspecao = 9, IdPnc = "N", CdItem = 55, NmItem = "Milho",
            CdUnidadeMedida = "KG", NmFornecedor = "Fornecedor", IdInspecaoAprovada = 'S',
            Lotes = copias.Select((q, i) => new InspecaoRecebimentoLotes { NrLoteFornecedor = "LOTE" + i, QtImpressao = q }).ToList()
        };

        [Fact]
        public async Task ImprimirEtiquetaInspecao_PrintsTheCopiesOfEachLot()
        {
            // Only the type 19 label serves for inspections; the other label in the list is not
            // printed.
            etiquetas.Setup("Listar", a => new List<Etiqueta> { Etiqueta(printer.Conexao, "[NR_LOTE_INTERNO]"), new Etiqueta { CdTipoEtiqueta = 19, Codigo = 30, DsCorpoEtiqueta = "[NR_LOTE_INTERNO] [STATUS_INSPECAO]", DsStringConexao = printer.Conexao } })
                .Setup("ListarVariavel", a => new List<EtiquetaVariavel> { Var("NR_LOTE_INTERNO", "A", null, "E", 0), Var("STATUS_INSPECAO", "A", null, "E", 0) });

            await new ImpressaoBusiness().ImprimirEtiquetaInspecao(Inspecao(2, 1), 4);

            var jobs = await printer.Jobs(3);
            // IdInspecaoAprovada 'S' prints as Aprovado; the jobs are sorted because they can
            // arrive in any order.
            Assert.Equal(new[] { "LOTE0 Aprovado", "LOTE0 Aprovado", "LOTE1 Aprovado" }, jobs.Select(j => j.TrimEnd()).OrderBy(j => j));
        }

        [Fact]
        public async Task ImprimirEtiquetaInspecao_WithoutAnInspectionLabel_Fails()
        {
            etiquetas.Setup("Listar", a => new List<Etiqueta> { Etiqueta(printer.Conexao) });
            var ex = await Assert.ThrowsAsync<JALBEREXException>(() => new ImpressaoBusiness().ImprimirEtiquetaInspecao(Inspecao(1), 4));
            // The cause comes after a heading line, joined with Environment.NewLine.
            Assert.Equal("Erro ao imprimir etiqueta de Inspeção:" + Environment.NewLine + "Nenhuma etiqueta configurada para Inspeção", ex.Message);
        }
    }
}
