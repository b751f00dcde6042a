/*
 * Pins small business and entity rules that need no database: a missing item, weight tolerance
 * bounds, the order of accesses, display labels, and the default sample lists of evaluations.
 * Repositories are Fake objects whose named calls return what each case sets up. Rules that never
 * touch a repository get null instead.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;
using JALBEREX.Tests.Services;
using Xunit;

namespace JALBEREX.Tests.Core
{
    public class CoreRulesTests
    {
        [Fact]
        public async Task ItemBusiness_Obter_AMissingItemIsAnError()
        {
            // Nothing is set up on the repository, so the lookup finds no item, and Obter turns
            // that into an error.
            var ex = await Assert.ThrowsAsync<JALBEREXException>(() => new ItemBusiness(Fake<IItemRepository>.Create().Object).Obter(1, 2, 7, null));
            Assert.Equal("Item não encontrado.", ex.Message);
        }

        [Theory]
        [InlineData("9.5", true)]
        [InlineData("9.49", false)]
        [InlineData("12.3", true)]
        [InlineData("12.31", false)]
        public void ItemBusiness_ValidarPesoMedio_AcceptsTheRangeWidenedByTheTolerances(string peso, bool valido)
        {
            // The accepted range runs from QtMinimo minus QtToleranciaInferior to QtMaximo plus
            // QtToleranciaSuperior: 10 - 0.5 = 9.5 up to 12 + 0.3 = 12.3, both ends included, so
            // 9.49 and 12.31 fail.
            var item = new Item { QtMinimo = 10, QtToleranciaInferior = 0.5m, QtMaximo = 12, QtToleranciaSuperior = 0.3m };
            // Parsing with the invariant culture keeps the dot as the decimal separator whatever
            // the machine's culture is.
            Assert.Equal(valido, new ItemBusiness(null).ValidarPesoMedio(item, decimal.Parse(peso, System.Globalization.CultureInfo.InvariantCulture)));
        }

        [Theory]
        [InlineData(null, true)]
        [InlineData(0, true)]
        [InlineData(1, false)]
        public async Task AcessoBusiness_Validar_RefusesAnAccessOlderThanTheLastOne(int? minutosDoUltimoDepois, bool valido)
        {
            var agora = new DateTime(2026, 1, 1, 10, 0, 0);
            // The last access is placed minutosDoUltimoDepois minutes after now; the null case
            // returns no previous access at all.
            var repositorio = Fake<IAcessoRepository>.Create().Setup("ObterUltimo", a => agora.AddMinutes(minutosDoUltimoDepois ?? 0));
            if (minutosDoUltimoDepois == null) repositorio.Setup("ObterUltimo", a => null);
            // An access at the same time as the last one (0 minutes) is still valid; only one
            // strictly older fails.
            Assert.Equal(valido, await new AcessoBusiness(repositorio.Object).Validar("U", "A", agora));
        }

        [Theory]
        [InlineData(3, "5 - Anterior", "6 - Atual")]
        [InlineData(2, "6 - Atual", "")]
        public void ControleEstoque_ATransferReasonShowsThePreviousBlockAndRedirects(int grupo, string bloqueio, string redirecionamento)
        {
            // Group 3 shows the previous reason as the block and the current reason as the
            // redirection, each as "code - description"; group 2 shows only the current reason and
            // leaves the redirection empty.
            var ce = new ControleEstoque { CdGrupoTipoMotivoSequestro = grupo, CdMotivoSequestro = 6, DsMotivoSequestro = "Atual", CdMotivoSequestroAnt = 5, DsMotivoSequestroAnt = "Anterior" };
            Assert.Equal((bloqueio, redirecionamento), (ce.DsBloqueioLabel, ce.DsRedirecionamentoLabel));
        }

        [Theory]
        [InlineData(0, 3, 1, "...")]
        [InlineData(9, 3, 1, "3 - 2/15 - 1050 - Frango")]
        [InlineData(9, 0, 0, "9 - 1050 - Frango")]
        public void ItemOrdemCarregamento_DsItemOrdemCgt_ShowsTheDestinationOfExternalStorage(int cdItemOrdem, int sequencia, int remessa, string texto)
        {
            // A zero CdItemOrdemCgt shows "..."; with a delivery sequence the text is sequence,
            // company/branch, item and name, and without one it is code, item and name.
            var item = new ItemOrdemCarregamento { CdItemOrdemCgt = cdItemOrdem, NrSequenciaEntrega = sequencia, IdRemessaArmExp = remessa, CdEmpresaDestino = 2, CdFilialDestino = 15, CdItem = 1050, NmItem = "Frango" };
            Assert.Equal(texto, item.DsItemOrdemCgt);
        }

        [Fact]
        public void Avaliacoes_StartWithOpenSampleBoxesAndAverageTheWeighedOnes()
        {
            var individual = new AvaliacaoIndividual();
            var coletiva = new AvaliacaoColetiva();
            // A new individual evaluation starts with five open samples numbered 1 to 5, a
            // collective one with ten.
            Assert.Equal(new int?[] { 1, 2, 3, 4, 5 }, individual.AmostragensIndividuais.Select(a => a.Sequencia));
            Assert.Equal(Enumerable.Range(1, 10).Cast<int?>(), coletiva.AmostragensColetivas.Select(a => a.SeqOsso));
            Assert.True(individual.AmostragensIndividuais.All(a => a.IdLibera) && coletiva.AmostragensColetivas.All(a => a.IdLibera));
            Assert.Null(individual.QtMedia);

            individual.AmostragensIndividuais[0].QtAmostra = 10;
            individual.AmostragensIndividuais[1].QtAmostra = 11;
            individual.AmostragensIndividuais[2].QtAmostra = 12.5m;
            coletiva.AmostragensColetivas[3].QtAmostra = 7;
            // Only weighed samples count: (10 + 11 + 12.5) / 3 = 11.1666…, rounded to 11.17; the
            // collective mean of the single weight 7 is 7.
            Assert.Equal((11.17m, 7m), (individual.QtMedia.Value, coletiva.QtMedia.Value));

            // A JSON copy (web API, CloneData) carries the copied samples, not the defaults as well.
            var copia = Newtonsoft.Json.JsonConvert.DeserializeObject<AvaliacaoIndividual>(Newtonsoft.Json.JsonConvert.SerializeObject(individual));
            // Five entries, not ten: the constructor's defaults are replaced, and the samples that
            // were never weighed are still null.
            Assert.Equal(new decimal?[] { 10, 11, 12.5m, null, null }, copia.AmostragensIndividuais.Select(a => a.QtAmostra));
            Assert.Equal(10, Newtonsoft.Json.JsonConvert.DeserializeObject<AvaliacaoColetiva>(Newtonsoft.Json.JsonConvert.SerializeObject(coletiva)).AmostragensColetivas.Count);
        }
    }
}
