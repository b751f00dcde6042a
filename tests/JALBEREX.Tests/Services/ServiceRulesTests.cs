/*
 * Checks the transaction rules of the write services, using FakeUnitOfWork and business fakes that
 * share one log. Each write must run Begin, the business call, then Commit on success or Rollback
 * on failure. A failure must reach the caller as the same exception. The pallet test also checks
 * that ProduzirPaletizar runs once per distinct pallet, each in its own transaction, and logs a
 * failed one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using Xunit;

namespace JALBEREX.Tests.Services
{
    public class ServiceRulesTests
    {
        [Theory]
        [InlineData("Acesso", false)]
        [InlineData("Acesso", true)]
        [InlineData("Usuario", false)]
        [InlineData("Usuario", true)]
        [InlineData("MotivoSequestro", false)]
        [InlineData("MotivoSequestro", true)]
        public async Task A_write_commits_its_own_transaction_or_rolls_it_back_and_rethrows(string service, bool falha)
        {
            var log = new List<string>();
            var unit = new FakeUnitOfWork(log);
            // A failing write answers with a faulted task, which the fake passes through; null
            // lets the fake complete the task with a default.
            Func<object[], object> answer = a => falha ? Task.FromException<DateTime>(new JALBEREXException("falhou")) : null;
            Func<Task> write = service switch
            {
                "Acesso" => () => new AcessoService(unit, Fake<IAcessoBusiness>.Create(log).Setup("Inserir", answer).Object).Inserir("U1", "C"),
                "Usuario" => () => new UsuarioService(unit, Fake<IUsuarioBusiness>.Create(log).Setup("InserirAcesso", a => falha ? Task.FromException(new JALBEREXException("falhou")) : null).Object).InserirAcesso("JALBEREX7401", "U1"),
                _ => () => new MotivoSequestroService(unit, Fake<IMotivoSequestroBusiness>.Create(log).Setup("InserirMotivoSequestro", a => falha ? Task.FromException(new JALBEREXException("falhou")) : null).Object)
                    .InserirMotivoSequestro(1, 2, 3, "CX", DateTime.Today, DateTime.Today, 1, 4, 5, null, "obs", "U1"),
            };

            // The message must be the business exception's own, so the service rethrows it without
            // wrapping it.
            if (falha)
                Assert.Equal("falhou", (await Assert.ThrowsAsync<JALBEREXException>(write)).Message);
            else
                await write();

            var call = service == "Acesso" ? "Inserir" : service == "Usuario" ? "InserirAcesso" : "InserirMotivoSequestro";
            // Exactly three entries: nothing runs outside the transaction and nothing follows its
            // end.
            Assert.Equal(new[] { "Begin", call, falha ? "Rollback" : "Commit" }, log);
        }

        [Fact]
        public async Task ProduzirPaletizar_runs_each_production_pallet_once_committing_successes_and_logging_failures()
        {
            var log = new List<string>();
            // Three pallets but two distinct codes: A twice and B once.
            var paletes = Fake<IPaleteTemporarioBusiness>.Create(log).Setup("Listar", a => new List<PaleteTemporario> {
                new PaleteTemporario { CdPaleteTerceiro = "A" }, new PaleteTemporario { CdPaleteTerceiro = "A" }, new PaleteTemporario { CdPaleteTerceiro = "B" } });
            // Pallet A succeeds; every other code gets an error result with message "sem item".
            var automacao = Fake<IAutomacaoBusiness>.Create(log).Setup("ProduzirPaletizar", a => (string)a[2] == "A"
                ? new Result<object> { Success = true } : new ErrorResult<object>("sem item"));
            var logBL = Fake<ILogBusiness>.Create(log);

            await new AutomacaoService(new FakeUnitOfWork(log), automacao.Object, paletes.Object, logBL.Object).ProduzirPaletizar(1, 2, "JALBEREX7409", "U1");

            Assert.Equal(2, paletes.Args("Listar")[5]); // only pallets in production status
            // Two transactions for the two distinct codes: A commits, and B rolls back before its
            // error is logged through ILogBusiness.
            Assert.Equal(new[] { "Listar", "Begin", "ProduzirPaletizar", "Commit", "Begin", "ProduzirPaletizar", "Rollback", "Inserir" }, log);
            // The third argument of the log call carries the failed result's message.
            Assert.Equal("sem item", logBL.Args("Inserir")[2]);
        }
    }
}
