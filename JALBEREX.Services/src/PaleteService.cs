/*
 * Exposes pallet operations to callers and decides which of them run inside a UnitOfWork
 * transaction. Every write calls BeginTransaction, awaits one or more IPaleteBusiness or
 * IEnderecoBusiness calls, then calls Commit; any exception triggers Rollback and is rethrown.
 * Reads, validations, ImprimirCaixas and AtualizarPosicaoFisica are forwarded with no transaction,
 * so their outcome is whatever the business layer does on its own. FecharEnderecar is the only
 * method here that uses both business objects inside a single transaction. One short
 * TransferenciaEntrePaletes overload fills fixed defaults and delegates to the full one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Services
{
    public class PaleteService : BaseService, IPaleteService
    {
        /// <summary>
        /// Handles every operation in this class except the addressing step in FecharEnderecar.
        /// </summary>
        private IPaleteBusiness PaleteBusiness;
        /// <summary>
        /// Used only by FecharEnderecar.
        /// </summary>
        private IEnderecoBusiness EnderecoBusiness;

        public PaleteService(IUnitOfWork unit, IPaleteBusiness paleteBusiness, IEnderecoBusiness enderecoBusiness) : base(unit)
        {
            PaleteBusiness = paleteBusiness;
            EnderecoBusiness = enderecoBusiness;
        }

        /// <summary>
        /// The palete argument is replaced by the instance the business layer returns, and that
        /// instance is returned. If the call throws, the caller never receives a reassigned value.
        /// </summary>
        public async Task<Palete> PaletizarCaixa(Palete palete, ControleEstoque caixa, Item item, int cdPlataforma, string cdPrograma, string cdUsuario)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                palete = await PaleteBusiness.PaletizarCaixa(palete, caixa, item, cdPlataforma, cdPrograma, cdUsuario);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
            return palete;
        }

        /// <summary>
        /// The same pattern as PaletizarCaixa; the returned Palete is the business result, not
        /// necessarily the object passed in.
        /// </summary>
        public async Task<Palete> ProduzirPaletizarCaixa(Palete palete, CodigoBarra cbTemporario)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                palete = await PaleteBusiness.ProduzirPaletizarCaixa(palete, cbTemporario);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
            return palete;
        }

        public async Task Alterar(Palete palete)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                await PaleteBusiness.Alterar(palete);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Closes the pallet in its own transaction. Use FecharEnderecar when the close must be
        /// committed together with addressing.
        /// </summary>
        public async Task Fechar(Palete palete)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                await PaleteBusiness.Fechar(palete);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Close and addressing share one transaction, so they are committed together by one
        /// Commit. If EnderecarPalete throws, Rollback is called after Fechar has already run. The
        /// order matters because addressing uses values read from palete after the business layer
        /// has closed it.
        /// </summary>
        public async Task FecharEnderecar(Palete palete, string cdPrograma, int cdPosicao)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                await PaleteBusiness.Fechar(palete);
                // Company, branch, code, item and user come from the Palete entity; only the
                // position and program come from the parameters.
                await EnderecoBusiness.EnderecarPalete(palete.CdEmpresa, palete.CdFilial, palete.Codigo, palete.CdItem, cdPosicao, cdPrograma, palete.CdUsuario);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// The full production-and-palletizing variant takes a Plataforma entity and an
        /// OrdemProducao, while PaletizarVolume takes only their codes. Every argument is passed
        /// through unchanged inside one transaction.
        /// </summary>
        public async Task<Core.Domain.Entity.Palete> ProduzirPaletizarVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao, int cdTurno,
            int qtVolume, decimal qtPesoProducao, string cdBarraPalete, Plataforma plataforma, string cdUsuario, string cdPrograma,
            string nrMartelo, int nrSIF, OrdemProducao ordemProducao, int? nrLoteProducao)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                var result = await PaleteBusiness.ProduzirPaletizarVolume(cdEmpresa, cdFilial, cdItem, dtAbate, dtProducao, cdTurno,
                                                                   qtVolume, qtPesoProducao, cdBarraPalete, plataforma, cdUsuario, cdPrograma,
                                                                   nrMartelo, nrSIF, ordemProducao, nrLoteProducao);
                UnitOfWork.Commit();
                return result;
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// qtPeso and cdOrdemProducao are nullable here and are passed through as is; how a null is
        /// treated is left to the business layer.
        /// </summary>
        public async Task<Core.Domain.Entity.Palete> PaletizarVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao, int cdTurno,
            int qtVolume, decimal? qtPeso, string cdBarraPalete, int cdPlataforma, string cdUsuario, string cdPrograma,
            string nrMartelo, int? cdOrdemProducao)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                var result = await PaleteBusiness.PaletizarVolume(cdEmpresa, cdFilial, cdItem, dtAbate, dtProducao, cdTurno,
                                                                   qtVolume, qtPeso, cdBarraPalete, cdPlataforma, cdUsuario, cdPrograma,
                                                                   nrMartelo, cdOrdemProducao);
                UnitOfWork.Commit();
                return result;
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// This overload forwards no list of volumes; the next overload forwards one, and the
        /// business layer chooses its behaviour from that.
        /// </summary>
        public async Task EstornarPaletizacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int? cdMotivo, string cdUsuario, string dsObservacao, string cdPrograma, int cdPlataforma)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                await PaleteBusiness.EstornarPaletizacao(cdEmpresa, cdFilial, cdBarraPalete, cdMotivo, cdUsuario, dsObservacao, cdPrograma, cdPlataforma);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// The volumes list is passed to the business layer unchanged, with no null or empty check
        /// here.
        /// </summary>
        public async Task EstornarPaletizacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int? cdMotivo, string cdUsuario,
                                              string dsObservacao, string cdPrograma, int cdPlataforma, List<string> volumes)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                await PaleteBusiness.EstornarPaletizacao(cdEmpresa, cdFilial, cdBarraPalete, cdMotivo, cdUsuario, dsObservacao, cdPrograma, cdPlataforma, volumes);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Runs without BeginTransaction, so this class does not roll back anything the print path
        /// writes. Nullable date, quantity and reprint reason pass through unchanged.
        /// </summary>
        public async Task ImprimirCaixas(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdPlataforma,
            DateTime? dtOrigemValidade, int? qtCaixas, string programa, int? motivoReimpressao, string usuario)
        {
            await PaleteBusiness.ImprimirCaixas(cdEmpresa, cdFilial, cdBarraPalete, cdPlataforma, dtOrigemValidade, qtCaixas, programa, motivoReimpressao, usuario);
        }

        /// <summary>
        /// Also runs outside any transaction opened by this class, unlike the other write methods.
        /// </summary>
        public async Task AtualizarPosicaoFisica(int cdEmpresa, int cdFilial, string cdBarraPalete, int? cdLocalEstocagem, int? cdPosicao, int? cdMotivo, int idTransferencia, string cdUsuario)
        {
            await PaleteBusiness.AtualizarPosicaoFisica(cdEmpresa, cdFilial, cdBarraPalete, cdLocalEstocagem, cdPosicao, cdMotivo, idTransferencia, cdUsuario);
        }

        /// <summary>
        /// Not async; it returns the Task of the full overload directly. It fixes
        /// transferirReserva=false, cdOrdemCgt, cdItemOrdemCgt, sequenciaCgt and sqMovimento to
        /// null, validarReserva=true, validarEnderecoReserva=false and substituirReserva=false.
        /// Only cdMotivoSequestro is carried through from the caller.
        /// </summary>
        public Task<Result<Palete>> TransferenciaEntrePaletes(int cdEmpresa, int cdFilial, string cdBarraPaleteOrigem, string cdBarraPaleteDestino,
                                                string cdUsuario, List<ControleEstoque> Itens, bool gerarPalete, string cdPrograma, int? cdMotivoSequestro)
        {
            return TransferenciaEntrePaletes(cdEmpresa, cdFilial, cdBarraPaleteOrigem, cdBarraPaleteDestino, cdUsuario, 
                Itens, gerarPalete, cdPrograma, false, null, null, null, true, false, false, null, cdMotivoSequestro);
        }

        /// <summary>
        /// Both barcodes, the item list and every reserve flag go to one business call inside one
        /// transaction. The returned Result is committed whatever it holds, because only an
        /// exception leads to Rollback.
        /// </summary>
        public async Task<Result<Palete>> TransferenciaEntrePaletes(int cdEmpresa, int cdFilial, string origem, string destino,
                                                string cdUsuario, List<ControleEstoque> Itens, bool gerarPalete, string cdPrograma,
                                                bool transferirReserva, int? cdOrdemCgt, int? cdItemOrdemCgt, int? sequenciaCgt,
                                                bool validarReserva, bool validarEnderecoReserva, bool substituirReserva,
                                                int? sqMovimento, int? cdMotivoSequestro)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                var result = await PaleteBusiness.TransferenciaEntrePaletes(cdEmpresa, cdFilial, origem, destino, cdUsuario, Itens,
                                                                            gerarPalete, cdPrograma, transferirReserva, cdOrdemCgt, cdItemOrdemCgt,
                                                                            sequenciaCgt, validarReserva, validarEnderecoReserva, substituirReserva,
                                                                            sqMovimento, cdMotivoSequestro);

                UnitOfWork.Commit();
                return result;
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Takes the list of checked items and the list of AcaoRetornoEnum actions together, so the
        /// business layer applies them in the same transaction.
        /// </summary>
        public async Task<Result<Palete>> FinalizarValidacaoCaixasPalete(int cdEmpresa, int cdFilial, string cdBarraPalete,
            List<ControleEstoque> lstConferido, int cdPlataforma, string cdUsuario, string cdPrograma, List<AcaoRetornoEnum> lstAcao)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                var result = await PaleteBusiness.FinalizarValidacaoCaixasPalete(cdEmpresa, cdFilial, cdBarraPalete, lstConferido,
                                                                            cdPlataforma, cdUsuario, cdPrograma,
                                                                            lstAcao);
                UnitOfWork.Commit();
                return result;
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Even a log-only write is wrapped in a transaction here, so a failure rolls back and
        /// rethrows like the other writes.
        /// </summary>
        public async Task GravarLogReimpressaoCB(List<ControleEstoque> CB, string usuario, int? motivoReimpressao, string programa)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                await PaleteBusiness.GravarLogReimpressaoCB(CB, usuario, motivoReimpressao, programa);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// The nullable item, storage location and pallet code are passed as given; how nulls act
        /// as filters is up to the business layer.
        /// </summary>
        public async Task<List<PaleteIncompleto>> ObterPaleteIncompleto(int cdEmpresa, int cdFilial, int? item, int? localestoque, string cdPalete)
        {
            return await PaleteBusiness.ObterPaleteIncompleto(cdEmpresa, cdFilial, item, localestoque, cdPalete);
        }

        /// <summary>
        /// idCarregarVolumes defaults to true, so callers that omit it ask the business layer to
        /// load the volumes too.
        /// </summary>
        public async Task<Core.Domain.Entity.Palete> ObterPalete(int cdEmpresa, int cdFilial, string cdPalete, bool idCarregarVolumes = true)
        {
            return await PaleteBusiness.ObterPalete(cdEmpresa, cdFilial, cdPalete, idCarregarVolumes);
        }

        /// <summary>
        /// cdPlataforma defaults to null and is forwarded as null when omitted.
        /// </summary>
        public async Task<List<Palete>> Listar(int cdEmpresa, int cdFilial, int idStatusPalete, int? cdPlataforma = null)
        {
            return await PaleteBusiness.Listar(cdEmpresa, cdFilial, idStatusPalete, cdPlataforma);
        }

        /// <summary>
        /// Returns the business Task directly without awaiting it.
        /// </summary>
        public Task<Result<ControleEstoque>> ConsultarItemPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, DateTime dtInicioValidade, DateTime dtProducao, int cdTurno)
        {
            return PaleteBusiness.ConsultarItemPalete(cdEmpresa, cdFilial, cdBarraPalete, dtInicioValidade, dtProducao, cdTurno);
        }

        public async Task<PaleteAgrupador> ObterPaleteAgrupador(int cdEmpresa, int cdFilial, string cdBarra)
        {
            return await PaleteBusiness.ObterPaleteAgrupador(cdEmpresa, cdFilial, cdBarra);
        }

        /// <summary>
        /// The synchronous validations return nothing here, so any outcome of ValidarPalete or
        /// ValidarPaleteCompleto reaches the caller only by an exception from the business layer.
        /// </summary>
        public void ValidarPalete(Palete palete)
        {
            PaleteBusiness.ValidarPalete(palete);
        }

        public void ValidarPaleteCompleto(Palete palete)
        {
            PaleteBusiness.ValidarPaleteCompleto(palete);
        }

        /// <summary>
        /// No transaction; it only awaits the business check for this palete, caixa and item.
        /// </summary>
        public async Task ValidarPaletizacaoCaixa(Palete palete, ControleEstoque caixa, Item item)
        {
            await PaleteBusiness.ValidarPaletizacaoCaixa(palete, caixa, item);
        }

        /// <summary>
        /// Returns the ControleEstoque produced by the business validation, taking the same volume
        /// data that PaletizarVolume later uses.
        /// </summary>
        public async Task<ControleEstoque> ValidarPaletizacaoVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao, int cdTurno,
            int qtVolumes, decimal? qtPeso, string cdBarraPalete, int? cdOrdemProducao, string cdPrograma)
        {
            return await PaleteBusiness.ValidarPaletizacaoVolume(cdEmpresa, cdFilial, cdItem, dtAbate, dtProducao, cdTurno, qtVolumes, qtPeso, cdBarraPalete, cdOrdemProducao, cdPrograma);
        }

        public async Task<Palete> ValidarPaletizacao(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdPrograma)
        {
            return await PaleteBusiness.ValidarPaletizacao(cdEmpresa, cdFilial, cdBarraPalete, cdPrograma);
        }

        public async Task<Palete> ValidarTransferenciaOrigem(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await PaleteBusiness.ValidarTransferenciaOrigem(cdEmpresa, cdFilial, cdBarraPalete);
        }

        /// <summary>
        /// limitarQtde and cdMotivoSequestro are forwarded unchanged alongside both barcodes.
        /// </summary>
        public async Task<Palete> ValidarTransferenciaDestino(int cdEmpresa, int cdFilial, string cdBarraPaleteDestino, string cdBarraPaleteOrigem, bool limitarQtde, int? cdMotivoSequestro)
        {
            return await PaleteBusiness.ValidarTransferenciaDestino(cdEmpresa, cdFilial, cdBarraPaleteDestino, cdBarraPaleteOrigem, limitarQtde, cdMotivoSequestro);
        }

        public void ValidarControleLoteMontagemPalete(Item item, List<ControleEstoque> listaDestino, string nrLoteInterno, string nrShippingMark)
        {
            PaleteBusiness.ValidarControleLoteMontagemPalete(item, listaDestino, nrLoteInterno, nrShippingMark);
        }

        public void ValidarTransferenciaCertificado(ControleEstoque origem, List<ControleEstoque> lstDestino)
        {
            PaleteBusiness.ValidarTransferenciaCertificado(origem, lstDestino);
        }

        /// <summary>
        /// Unlike the other synchronous validations, this one returns the business Result so the
        /// caller can inspect it.
        /// </summary>
        public Result<object> ValidarDataMontagemPalete(Item item, List<ControleEstoque> listaCE, DateTime? dtNova)
        {
            return PaleteBusiness.ValidarDataMontagemPalete(item,listaCE, dtNova);
        }

        /// <summary>
        /// Forwards ten values, five for the origin and five for the destination, in the order the
        /// business method expects them.
        /// </summary>
        public void ValidarTransferenciaRemessaArmExp(int empresaOrg, int filialOrg, int idRemessaArmExpOrg, long? notaFiscalOrg, string serieOrg,
                                                      int empresaDest, int filialDest, int idRemessaArmExpDest, long? notaFiscalDest, string serieDest)
        {
            PaleteBusiness.ValidarTransferenciaRemessaArmExp(empresaOrg, filialOrg, idRemessaArmExpOrg, notaFiscalOrg, serieOrg, empresaDest, filialDest, idRemessaArmExpDest, notaFiscalDest, serieDest);
        }

        /// <summary>
        /// Validates one volume barcode against the pallet, item and ItemFaixa, and returns the
        /// ControleEstoque the business layer resolves.
        /// </summary>
        public async Task<ControleEstoque> ValidarCaixaPalete(Palete palete, string cdBarraVolume, Item item, ItemFaixa itemFaixa)
        {
            return await PaleteBusiness.ValidarCaixaPalete(palete, cdBarraVolume, item, itemFaixa);
        }

        /// <summary>
        /// Same shape as ValidarCaixaPalete, but checks the volume against an OrdemCarregamento
        /// instead of an item range.
        /// </summary>
        public async Task<ControleEstoque> ValidarConferenciaRcb(Palete palete, string cdBarraVolume, OrdemCarregamento ordemCgt)
        {
            return await PaleteBusiness.ValidarConferenciaRcb(palete, cdBarraVolume, ordemCgt);
        }
    }
}
