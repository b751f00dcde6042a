/*
 * Service layer for loading orders. Reads, validations and separation-stock queries go straight to
 * the business layer. The methods that update boarding data, finish checks, save requirements,
 * address pallets to docks, update physical pallets, board by pallet, box or fractional volume,
 * and cancel boarding each run in their own unit-of-work transaction, which is rolled back before
 * the exception propagates. Boarding a whole pallet also has a recovery path: after a failure that
 * is not a JALBEREXException, it logs the error, corrects the order and cancels the pallet's
 * boarding, retrying each step up to three times with a five-second pause, then rethrows.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Services
{
    public class CarregamentoService : BaseService, ICarregamentoService
    {
        private readonly ICarregamentoBusiness CgtBusiness;
        /// <summary>
        /// Used only by the boarding recovery path, to write the error entry.
        /// </summary>
        private readonly ILogBusiness LogBusiness;

        public CarregamentoService(IUnitOfWork unit, ICarregamentoBusiness business, ILogBusiness logBusiness) : base(unit)
        {
            CgtBusiness = business;
            LogBusiness = logBusiness;
        }

        /// <summary>
        /// The dock code is required, while the order and destination codes are optional filters.
        /// </summary>
        public async Task<List<OrdemCarregamento>> ListarOrdemAberta(int cdEmpresa, int cdFilial, int? cdOrdem, int? cdDestino, int cdDoca)
        {
            return await CgtBusiness.ListarOrdemAberta(cdEmpresa, cdFilial, cdOrdem, cdDestino, cdDoca);
        }

        public async Task<OrdemCarregamento> ObterOrdem(int cdEmpresa, int cdFilial, int cdOrdem)
        {
            return await CgtBusiness.ObterOrdem(cdEmpresa, cdFilial, cdOrdem);
        }

        public async Task<List<ItemOrdemCarregamento>> ListarItem(int? cdOrdemCgt, int idTipo, int? nrRegistroPortaria, bool idSomenteDisponivel)
        {
            // The business call's third argument is always filled with null here, so callers of
            // this service cannot supply that filter.
            return await CgtBusiness.ListarItem(cdOrdemCgt, idTipo, null, nrRegistroPortaria, idSomenteDisponivel);
        }

        public async Task<ItemOrdemCarregamento> ObterItem(int cdOrdemCgt, int idTipo, int cdItemOrdemCgt)
        {
            return await CgtBusiness.ObterItem(cdOrdemCgt, idTipo, cdItemOrdemCgt);
        }

        public async Task<SubItemOrdemCarregamento> ObterSubItemPorCB(int cdOrdemCgt, string cdBarraPalete, string idTipoMvt, int idTipo)
        {
            return await CgtBusiness.ObterSubItemPorCB(cdOrdemCgt, cdBarraPalete, idTipoMvt, idTipo);
        }

        public async Task<Palete> ObterPalete(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdBarraPalete)
        {
            return await CgtBusiness.ObterPalete(cdEmpresa, cdFilial, cdOrdemCgt, cdBarraPalete);
        }

        public async Task<List<CaixaOrdemCarregamento>> ListarCaixa(int cdOrdemCgt, int cdItemOrdemCgt, int cdSubItemOrdemCgt, string idStatus, string cdBarraCaixa, string cdBarraPalete)
        {
            return await CgtBusiness.ListarCaixa(cdOrdemCgt, cdItemOrdemCgt, cdSubItemOrdemCgt, idStatus, cdBarraCaixa, cdBarraPalete);
        }

        public async Task<CaixaOrdemCarregamento> ObterCaixaPorCB(int cdOrdemCgt, string cdBarraVolume, string idTipoMvt)
        {
            return await CgtBusiness.ObterCaixaPorCB(cdOrdemCgt, cdBarraVolume, idTipoMvt);
        }

        public async Task AtualizarDadosEmbarque(OrdemCarregamento ordem)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                await CgtBusiness.AtualizarDadosEmbarque(ordem);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task<OrdemCarregamento> ValidarFinalizacaoEmbarque(int cdEmpresa, int cdFilial, int cdOrdemCgt)
        {
            return await CgtBusiness.ValidarFinalizacaoEmbarque(cdEmpresa, cdFilial, cdOrdemCgt);
        }

        public async Task<string> ValidarPesoMaximoOrdem(int cdEmpresa, int cdFilial, long cdOrdemCgt)
        {
            return await CgtBusiness.ValidarPesoMaximoOrdem(cdEmpresa, cdFilial, cdOrdemCgt);
        }

        /// <summary>
        /// No value comes back from this check, so the business layer can only signal a problem by
        /// throwing; ValidarPesoMaximoOrdem instead returns a string.
        /// </summary>
        public async Task ValidarPesoAberto(int cdEmpresa, int cdFilial, long cdOrdemCgt)
        {
            await CgtBusiness.ValidarPesoAberto(cdEmpresa, cdFilial, cdOrdemCgt);
        }

        /// <summary>
        /// Only the order code and user are passed; company and branch are not part of this call,
        /// unlike ValidarFinalizacaoEmbarque.
        /// </summary>
        public async Task FinalizarConferenciaEmbarque(int cdOrdemCgt, string cdUsuario)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                await CgtBusiness.FinalizarConferenciaEmbarque(cdOrdemCgt, cdUsuario);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task<ExigenciaCgt> ObterExigenciaCgt(long cdOrdemCgt)
        {
            return await CgtBusiness.ObterExigenciaCgt(cdOrdemCgt);
        }

        public async Task AtualizarExigenciaCgt(ExigenciaCgt exigencia)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                await CgtBusiness.AtualizarExigenciaCgt(exigencia);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task<ConsistenciaCarregamentoRecebimento> ObterConsistencia(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdItem, int idTipo)
        {
            return await CgtBusiness.ObterConsistencia(cdEmpresa, cdFilial, cdOrdemCgt, cdItem, idTipo);
        }

        public async Task<List<EstoqueSeparacao>> ListarEstoqueSeparacao(int cdEmpresa, int cdFilial, int cdCamara, int cdDoca, int? cdOrdemCgt)
        {
            return await CgtBusiness.ListarEstoqueSeparacao(cdEmpresa, cdFilial, cdCamara, cdDoca, cdOrdemCgt);
        }

        public async Task<EstoqueSeparacao> ConsultarEstoqueSeparacao(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await CgtBusiness.ConsultarEstoqueSeparacao(cdEmpresa, cdFilial, cdBarraPalete);
        }

        public async Task EnderecarEstoqueSeparacaoDoca(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdUsuario, string cdPrograma)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                await CgtBusiness.EnderecarEstoqueSeparacaoDoca(cdEmpresa, cdFilial, cdBarraPalete, cdUsuario, cdPrograma);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task<List<TipoPaleteFisico>> ListarTiposPaletesFisicos(int cdEmpresa, int cdFilial)
        {
            return await CgtBusiness.ListarTiposPaletesFisicos(cdEmpresa, cdFilial);
        }

        /// <summary>
        /// All physical pallets given for the order are updated in one transaction, so a failure on
        /// any of them rolls back the whole list.
        /// </summary>
        public async Task AtualizarPaleteFisico(List<OrdemCarregamentoPaleteFisico> paletes, int cdOrdemCgt)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                await CgtBusiness.AtualizarPaleteFisico(paletes, cdOrdemCgt);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task<int> RetornarQtdPaleteEmbarcado(int cdEmpresa, int cdFilial, int cdOrdemCgt)
        {
            return await CgtBusiness.RetornarQtdPaleteEmbarcado(cdEmpresa, cdFilial, cdOrdemCgt);
        }

        public async Task ValidarLimiteDeEmbarque(int cdEmpresa, int cdFilial, int cdOrdemCgt, int qtCarregada)
        {
            await CgtBusiness.ValidarLimiteDeEmbarque(cdEmpresa, cdFilial, cdOrdemCgt, qtCarregada);
        }

        /// <summary>
        /// The business layer's Result wrapper is returned unchanged and no transaction is opened,
        /// so callers must inspect the Result themselves.
        /// </summary>
        public async Task<Result<List<Reserva>>> ValidarReserva(Palete palete, int cdOrdemCgt, int? cdItemOrdemCgt, int? nrSequenciaCgt, bool idOrdemComReserva, bool idValidarEnderecoReserva)
        {
            return await CgtBusiness.ValidarReserva(palete, cdOrdemCgt, cdItemOrdemCgt, nrSequenciaCgt, idOrdemComReserva, idValidarEnderecoReserva);
        }

        public async Task ValidarEmbarqueControleLoteShipping(int cdEmpresa, int cdFilial, int cdItem, List<string> lstLoteInterno, List<string> lstShippingMark, int cdOrdemCgt)
        {
            await CgtBusiness.ValidarEmbarqueControleLoteShipping(cdEmpresa, cdFilial, cdItem, lstLoteInterno, lstShippingMark, cdOrdemCgt);
        }

        public async Task ValidarEmbarqueRemessaArmExp(ControleEstoque ce, ItemOrdemCarregamento itemCgt)
        {
            await CgtBusiness.ValidarEmbarqueRemessaArmExp(ce, itemCgt);
        }

        /// <summary>
        /// Boards a whole pallet in one transaction. After a rollback, failures that are not
        /// JALBEREXException also go through the log, correct and cancel recovery before being
        /// rethrown.
        /// </summary>
        public async Task EmbarqueDinamicoPalete(OrdemCarregamento ordem, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma, long? filtroTipoConferencia)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                await CgtBusiness.EmbarqueDinamicoPalete(ordem, cdBarraPalete, cdUsuario, cdPrograma, cdPlataforma, filtroTipoConferencia);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                // The rollback runs first, so the recovery steps below execute outside the failed
                // transaction.
                UnitOfWork.Rollback();

                // JALBEREXException is rethrown at once and skips the recovery steps.
                if (ex is JALBEREXException)
                {
                    throw;
                }

                // Recovery is awaited in full before the rethrow. Each attempt waits five seconds,
                // so the caller waits at least 15 seconds when all three steps succeed at once,
                // and up to nine delays (45 seconds) plus the calls themselves when every attempt
                // fails.
                await TratarErroEmbarque(ex, ordem, cdBarraPalete, cdUsuario, cdPrograma, cdPlataforma);
                // The bare throw rethrows the original boarding exception. Failures inside the
                // recovery steps are swallowed there and never reach the caller.
                throw;
            }
        }

        /// <summary>
        /// Runs logging, correction and cancellation strictly in that order, each starting at
        /// attempt 1. None of the three ever throws, so a step that gives up does not stop the next
        /// one.
        /// </summary>
        public async Task TratarErroEmbarque(Exception ex, OrdemCarregamento ordem, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma)
        {
            await TratarErroEmbarqueLog(ex, ordem, cdBarraPalete, cdUsuario, cdPrograma, cdPlataforma, 1);
            await TratarErroEmbarqueCorrigir(ex, ordem, cdBarraPalete, cdUsuario, cdPrograma, cdPlataforma, 1);
            await TratarErroEmbarqueCancelar(ex, ordem, cdBarraPalete, cdUsuario, cdPrograma, cdPlataforma, 1);
        }

        public async Task TratarErroEmbarqueLog(Exception ex, OrdemCarregamento ordem, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma, int tentativa)
        {
            int erro = 0;

            try
            {
                // Every attempt, including the first, waits five seconds before writing.
                await Task.Delay(5000);

                string dsLog = ex.Message + Environment.NewLine + "StackTrace: " + ex.StackTrace;

                // The entry is keyed to the order's origin company and branch, and records the
                // order code, pallet barcode and user as documents two to four. The message plus
                // stack trace is cut to 3999 characters, so a 5000-character text keeps only its
                // first 3999.
                await LogBusiness.Inserir(new Log()
                {
                    CdEmpresa = ordem.CdEmpresaOrg,
                    CdFilial = ordem.CdFilialOrg,
                    DsLog = dsLog.Length > 3999 ? dsLog.Substring(0, 3999) : dsLog,
                    CdPrograma = cdPrograma,
                    NmDocumento01 = "ERRO",
                    NrDocumento01 = "EMBARQUE_ANDROID",
                    NmDocumento02 = "Ordem Cgt",
                    NrDocumento02 = ordem.CdOrdemCgt.ToString(),
                    NmDocumento03 = "Palete",
                    NrDocumento03 = cdBarraPalete,
                    NmDocumento04 = "Usuário",
                    NrDocumento04 = cdUsuario,
                });
            }
            catch
            {
                erro = 1;
            }

            // Attempts are numbered 1 to 3. A failure on attempt 1 or 2 recurses with the next
            // number, and a failure on attempt 3 is dropped; three failures give calls with 1, 2
            // and 3, then the method returns.
            if (erro == 1 && tentativa < 3)
            {
                await TratarErroEmbarqueLog(ex, ordem, cdBarraPalete, cdUsuario, cdPrograma, cdPlataforma, ++tentativa);
            }
        }
        public async Task TratarErroEmbarqueCorrigir(Exception ex, OrdemCarregamento ordem, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma, int tentativa)
        {
            int erro = 0;
            try
            {
                await Task.Delay(5000);

                // The correction targets the whole order by its origin company, branch and code;
                // the pallet barcode is not passed.
                await CgtBusiness.CorrigirEmbarque(ordem.CdEmpresaOrg, ordem.CdFilialOrg, ordem.CdOrdemCgt, cdUsuario);
            }
            catch
            {
                erro = 1;
            }

            // Follows the same three-attempt rule as the log step, and the last failure is dropped
            // silently.
            if (erro == 1 && tentativa < 3)
            {
                await TratarErroEmbarqueCorrigir(ex, ordem, cdBarraPalete, cdUsuario, cdPrograma, cdPlataforma, ++tentativa);
            }

        }

        public async Task TratarErroEmbarqueCancelar(Exception ex, OrdemCarregamento ordem, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma, int tentativa)
        {

            int erro = 0;

            try
            {
                await Task.Delay(5000);

                // The sub-item is found by pallet barcode, movement type "C" and the boarding
                // movement type. If the lookup returns null, the next line throws, and that counts
                // as a failed attempt.
                SubItemOrdemCarregamento subItem = await CgtBusiness.ObterSubItemPorCB(ordem.CdOrdemCgt, cdBarraPalete, "C", (int)eIdTipoMovimento.Embarque);
                subItem.CdItemOrdemCgtSelecionado = subItem.CdItemOrdemCgt;

                // The sub-item's selected item is set to its own item code, and the total
                // cancellation type is used, so the pallet's whole boarding on that sub-item is
                // cancelled.
                await CgtBusiness.CancelarEmbarque(ordem.CdEmpresaOrg, ordem.CdFilialOrg, (int)eIdTipoCancelamento.Total, subItem, cdUsuario, cdPrograma, cdPlataforma);
            }
            catch
            {
                erro = 1;
            }

            // Follows the same three-attempt rule; once attempts run out, the boarding stays
            // uncancelled and nothing is thrown.
            if (erro == 1 && tentativa < 3)
            {
                await TratarErroEmbarqueCancelar(ex, ordem, cdBarraPalete, cdUsuario, cdPrograma, cdPlataforma, ++tentativa);
            }

        }

        /// <summary>
        /// Unlike the pallet variant, a failed box boarding is only rolled back and rethrown, with
        /// no log, correction or cancellation step.
        /// </summary>
        public async Task EmbarqueDinamicoCaixa(OrdemCarregamento ordem, string cdBarraVolume, string cdUsuario, string cdPrograma, int cdPlataforma, long? filtroTipoConferencia)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                await CgtBusiness.EmbarqueDinamicoCaixa(ordem, cdBarraVolume, cdUsuario, cdPrograma, cdPlataforma, filtroTipoConferencia);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task<string> EmbarquePaleteVolumeFracionado(int cdEmpresa, int cdFilial, OrdemCarregamento ordemCgt, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma, List<ControleEstoque> volumes, long? FiltroTipoConferencia)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                string retorno = await CgtBusiness.EmbarquePaleteVolumeFracionado(cdEmpresa, cdFilial, ordemCgt, cdBarraPalete, cdUsuario, cdPrograma, cdPlataforma, volumes, FiltroTipoConferencia);

                // The business layer's string is returned only after a successful commit. A
                // failing commit is caught and rolled back like any other exception.
                UnitOfWork.Commit();

                return retorno;
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Calls the same business cancellation that the recovery path uses, but here inside a
        /// transaction and with the cancellation type chosen by the caller.
        /// </summary>
        public async Task CancelarEmbarque(int cdEmpresa, int cdFilial, int idTipoCancelamento, SubItemOrdemCarregamento subItem, string cdUsuario, string cdPrograma, int cdPlataforma)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                await CgtBusiness.CancelarEmbarque(cdEmpresa, cdFilial, idTipoCancelamento, subItem, cdUsuario, cdPrograma, cdPlataforma);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task<Palete> ValidarPaletizacaoCaixa(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await CgtBusiness.ValidarPaletizacaoCaixa(cdEmpresa, cdFilial, cdBarraPalete);
        }

        public async Task<Palete> CancelarEmbarqueComPaletizacao(int cdEmpresa, int cdFilial, List<CaixaOrdemCarregamento> listaCaixa, string cdUsuario, string cdBarraPaleteDestino, string cdPrograma, bool ordemComReserva, int cdPlataforma)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                Palete palete = await CgtBusiness.CancelarEmbarqueComPaletizacao(cdEmpresa, cdFilial, listaCaixa, cdUsuario, cdBarraPaleteDestino, cdPrograma, ordemComReserva, cdPlataforma);

                // The pallet produced by the business call is returned only once the commit has
                // succeeded.
                UnitOfWork.Commit();

                return palete;
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task ValidarEmbarqueLocalAnalise(List<ControleEstoque> lstCaixas)
        {
            await CgtBusiness.ValidarEmbarqueLocalAnalise(lstCaixas);
        }

        /// <summary>
        /// The only synchronous member: the container comparison runs without await or a
        /// transaction and returns the business layer's string unchanged.
        /// </summary>
        public string CompararContainer(int cdEmpresa, int cdFilial, int cdOrdemCgt, string nrContainer)
        {
            return CgtBusiness.CompararContainer(cdEmpresa, cdFilial, cdOrdemCgt, nrContainer);
        }
    }
}
