/*
 * Syncs one local base for company 1, branch 12 and program "JALBEREX7247", with one cut type (3)
 * and one bone type (8, "Paleta"), then reads it back. A second sync that only changes the cut's
 * description must leave exactly one cut, now "Traseiro", so each sync replaces the branch's rows
 * rather than adding to them.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Data;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xunit;

namespace JALBEREX.Tests.ORM
{
    public class AvaliacaoPremioDesossaLocalRepositoryTests : LocalDbTest
    {
        /// <summary>
        /// Every other list is empty; only the cut description changes between calls.
        /// </summary>
        private static Task<bool> Sincronizar(AvaliacaoPremioDesossaLocalRepository repositorio, string dsTipoCorte)
        {
            return repositorio.AtualizaDadosBaseLocal(1, 12, "JALBEREX7247",
                new List<TipoCortePremioDesossa> { new TipoCortePremioDesossa { CdEmpresa = 1, CdFilial = 12, IdTipoCorte = 3, DsTipoCorte = dsTipoCorte } },
                new List<TipoOssoPremioDesossa> { new TipoOssoPremioDesossa { CdEmpresa = 1, CdFilial = 12, IdTipoCorte = 3, IdTipoOsso = 8, DsTipoOsso = "Paleta" } },
                new List<SessaoPremioDesossa>(), new List<AvaliacaoIndividual>(), new List<AvaliacaoPremioDesossa>(), new List<LiberacaoUsuarioPremioDesossa>(),
                new ParametroAmbiente { CdPrograma = "JALBEREX7247" });
        }

        [Fact]
        public async Task Sincronizacao_GuardaABaseDaFilialESubstituiNaSeguinte()
        {
            var repositorio = new AvaliacaoPremioDesossaLocalRepository();
            Assert.True(await Sincronizar(repositorio, "Dianteiro"));
            Assert.Equal("Paleta", Assert.Single(await repositorio.ListarTipoOssoLocal(1, 12, 3, null, false)).DsTipoOsso);
            Assert.Equal(12, (await repositorio.BuscarParametroPremio(1, 12, "JALBEREX7247")).CdFilial);

            await Sincronizar(repositorio, "Traseiro");
            Assert.Equal("Traseiro", Assert.Single(await repositorio.ListarTipoCorteLocal(1, 12, true)).DsTipoCorte);
        }
    }
}
