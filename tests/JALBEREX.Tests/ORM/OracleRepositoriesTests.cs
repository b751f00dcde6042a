/*
 * Each test runs one repository method against an IORM fake made by Falso.Criar, which records
 * every call. Parametros then looks up the single Execute call made to the named procedure and
 * reads its second argument as the parameter dictionary. The test asserts on that dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Data;
using JALBEREX.Tests.UI;
using Xunit;

namespace JALBEREX.Tests.ORM
{
    /// <summary>
    /// What the plant's repositories hand to their procedures, read from a recording stand-in of the ORM.
    /// </summary>
    public class OracleRepositoriesTests
    {
        readonly IORM orm = Falso.Criar<IORM>();

        /// <summary>
        /// Single fails when the procedure was executed zero times or more than once.
        /// </summary>
        Dictionary<string, object> Parametros(string procedure) =>
            (Dictionary<string, object>)Falso.De(orm).Chamadas.Single(c => c.Nome == nameof(IORM.Execute) && (string)c.Args[0] == procedure).Args[1];

        [Fact]
        public void PainelOperacao_Inserir_sends_the_management_process_and_the_CSI_each_under_its_own_name()
        {
            new PainelOperacaoRepository(orm, new JALBEREXEnvironment()).Inserir(new PainelOperacao { NrCSI = "CSI-77", CdProcessoGerencial = "EXP" }).Wait();

            var parametros = Parametros("JALBEREX7590.Prc_7190_Inserir");
            // Each value must arrive under its own parameter name, so a swap of "CSI-77" and "EXP"
            // fails.
            Assert.Equal(("CSI-77", "EXP"), (parametros["p_nr_csi"], parametros["p_cd_processo_gerencial"]));
        }

        [Fact]
        public void Palete_AtualizarPosicaoFisica_sends_the_reason_given()
        {
            new PaleteRepository(orm, new JALBEREXEnvironment()).AtualizarPosicaoFisica(1, 10, "00178912340000012345", null, 880, 5, 1, "OPER").Wait();

            // The sixth argument, 5, is expected as p_cd_motivo.
            Assert.Equal(5, Parametros("JALBEREX7523.PrcAtualizaPosFisicaPalete")["p_cd_motivo"]);
        }
    }
}
