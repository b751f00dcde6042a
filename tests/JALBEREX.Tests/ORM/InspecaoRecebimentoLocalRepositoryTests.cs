/*
 * Downloads one receiving inspection with one criterion, lot, analysis and attachment, all under
 * company 1 and branch 12, into the local base and reads it back. The tests check that the sync
 * date is set by a sync, that Obter builds the inspection with its children, that listing filters
 * by item, that a silo must match place, item and number, that a later sync replaces the branch's
 * data, and that edits saved through AtualizarInspecaoRecebimento are read back.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Data;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xunit;

namespace JALBEREX.Tests.ORM
{
    public class InspecaoRecebimentoLocalRepositoryTests : LocalDbTest
    {
        /// <summary>
        /// Children join the inspection by NrSeqInspecao, except the analysis, which joins by
        /// NrSeqRegistro 9.
        /// </summary>
        private static InspecaoListasEntidades Download(int nrSeqInspecao)
        {
            var dados = new InspecaoListasEntidades();
            dados.Inspecoes.Add(new InspecaoRecebimento { CdEmpresa = 1, CdFilial = 12, NrSeqInspecao = nrSeqInspecao, CdItem = 301, NrSeqRegistro = 9, IdInspecaoAprovada = 'A', DtInspecao = new DateTime(2026, 3, 2) });
            dados.Criterios.Add(new InspecaoRecebimentoCriterios { CdEmpresa = 1, CdFilial = 12, NrSeqInspecao = nrSeqInspecao, CdItemCriterio = 5, CdItem = 301, VlRptInspecao = "OK" });
            dados.Lotes.Add(new InspecaoRecebimentoLotes { CdEmpresa = 1, CdFilial = 12, NrSeqInspecao = nrSeqInspecao, NrLoteFornecedor = "L-77", NrSeqLote = 1 });
            dados.Analises.Add(new InspecaoRecebimentoAnalises { CdEmpresa = 1, CdFilial = 12, NrSeqRegistro = 9 });
            dados.Anexos.Add(new InspecaoRecebimentoAnexos { CdEmpresa = 1, CdFilial = 12, NrSeqInspecao = nrSeqInspecao, NrSeqAnexo = 1, IdTipoAnexo = 'L', ImagemAnexoByte = new byte[] { 1, 2, 3 } });
            return dados;
        }

        [Fact]
        public async Task Sincronizacao_GuardaAInspecaoEObterAMontaComFilhos()
        {
            var repositorio = new InspecaoRecebimentoLocalRepository();
            // Before any sync the date is DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, await repositorio.BuscaDtSincronizacao(1, 12, "JALBEREX7233"));
            Assert.True(await repositorio.AtualizaDadosBaseLocal(Download(4711), 1, 12, true));

            // A new repository reads only what was stored, not anything held by the first one.
            var inspecao = await new InspecaoRecebimentoLocalRepository().Obter(1, 12, 4711);
            Assert.Equal((301, "OK", "L-77"), (inspecao.CdItem, inspecao.Criterios[0].VlRptInspecao, inspecao.Lotes[0].NrLoteFornecedor));
            Assert.Single(inspecao.Analises);
            var anexo = Assert.Single(inspecao.Anexos);
            Assert.Equal('L', anexo.IdTipoAnexo);
            Assert.Equal(new byte[] { 1, 2, 3 }, anexo.ImagemAnexoByte);
            // Item 301 has the one inspection; item 302 has none.
            Assert.Single(await repositorio.ListarInspecoesLocal(1, 12, 301));
            Assert.Empty(await repositorio.ListarInspecoesLocal(1, 12, 302));
            Assert.NotEqual(DateTime.MinValue, await repositorio.BuscaDtSincronizacao(1, 12, "JALBEREX7233"));
        }

        [Fact]
        public async Task ObterEListar_DevolvemOResultadoGravado()
        {
            var repositorio = new InspecaoRecebimentoLocalRepository();
            await repositorio.AtualizaDadosBaseLocal(Download(4711), 1, 12, true);

            Assert.Equal('A', (await repositorio.Obter(1, 12, 4711)).IdInspecaoAprovada);
            Assert.Equal('A', Assert.Single(await repositorio.ListarInspecoesLocal(1, 12, null)).IdInspecaoAprovada);
            // An inspection number never synced gives null.
            Assert.Null(await repositorio.Obter(1, 12, 4799));
        }

        [Fact]
        public async Task ValidaSilo_AceitaSoOSiloDoLocalEItem()
        {
            var dados = Download(4711);
            // The only silo: place 3, item 301, silo 7.
            dados.Silos.Add(new InspecaoSilo { CdEmpresa = 1, CdFilial = 12, CdLocalProducao = 3, CdItem = 301, CdSilo = 7 });
            var repositorio = new InspecaoRecebimentoLocalRepository();
            await repositorio.AtualizaDadosBaseLocal(dados, 1, 12, true);

            // Silo 7 matches all three keys; silo 8 for the same place and item does not.
            Assert.True(await repositorio.ValidaSilo(1, 12, 3, 301, 7));
            Assert.False(await repositorio.ValidaSilo(1, 12, 3, 301, 8));
        }

        [Fact]
        public async Task NovaSincronizacao_SubstituiOsDadosDaFilial()
        {
            var repositorio = new InspecaoRecebimentoLocalRepository();
            await repositorio.AtualizaDadosBaseLocal(Download(4711), 1, 12, true);
            // After the second sync only inspection 4712 is left, and the base holds a single lot.
            await repositorio.AtualizaDadosBaseLocal(Download(4712), 1, 12, false);

            var inspecao = Assert.Single(await repositorio.ListarInspecoesLocal(1, 12, null));
            Assert.Equal(4712, inspecao.NrSeqInspecao);
            Assert.Single((await repositorio.ListarBaseLocal(1, 12)).Lotes);
        }

        [Fact]
        public async Task AtualizarInspecaoRecebimento_GravaOsFilhosEditados()
        {
            var repositorio = new InspecaoRecebimentoLocalRepository();
            await repositorio.AtualizaDadosBaseLocal(Download(4711), 1, 12, true);
            var inspecao = await repositorio.Obter(1, 12, 4711);
            inspecao.DsObservacao = "Caminhão limpo";
            // Adds a sample to the criterion and a second lot before saving.
            inspecao.Criterios[0].Amostras = new List<InspecaoItemAmostragem> { new InspecaoItemAmostragem { NrSeqInspecao = 4711, CdItemCriterio = 5, CdItem = 301, DsInspecaoAmostra = "7,5" } };
            inspecao.Lotes.Add(new InspecaoRecebimentoLotes { CdEmpresa = 1, CdFilial = 12, NrSeqInspecao = 4711, NrLoteFornecedor = "L-78", NrSeqLote = 2 });
            await repositorio.AtualizarInspecaoRecebimento(inspecao);

            // Read back: the new note, two lots, and the sample found by inspection 4711,
            // criterion 5 and item 301.
            inspecao = await repositorio.Obter(1, 12, 4711);
            Assert.Equal("Caminhão limpo", inspecao.DsObservacao);
            Assert.Equal(2, inspecao.Lotes.Count);
            Assert.Equal("7,5", Assert.Single(await repositorio.ListarCriterioAmostras(4711, 5, 301)).DsInspecaoAmostra);
        }
    }
}
