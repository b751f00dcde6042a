/*
 * Exposes receiving operations for load orders, their items, sub-items, boxes and pallets by
 * forwarding every call to a business object. Queries and validations go straight to
 * RecebimentoBusiness, except the two pallet-transfer checks, which go to SequestroBusiness, and
 * none of them opens a transaction. The ten operations that receive, cancel or record conference
 * data instead open a transaction on the inherited UnitOfWork, await the business call and then
 * commit. On any exception they call Rollback and rethrow the same exception object. A caller
 * therefore gets a result only after Commit has returned, and otherwise gets the exception.
 */
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Common;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace JALBEREX.Services
{
    public class RecebimentoService : BaseService, IRecebimentoService
    {
        /// <summary>
        /// Serves every method except the two ValidarTransferenciaPaleteSequestro overloads; it is
        /// set once in the constructor and never reassigned here.
        /// </summary>
        IRecebimentoBusiness RecebimentoBusiness;
        /// <summary>
        /// Used only by the two ValidarTransferenciaPaleteSequestro overloads.
        /// </summary>
        IMotivoSequestroBusiness SequestroBusiness;

        /// <summary>
        /// The unit goes to the base class, which is where this.UnitOfWork in the write methods
        /// comes from. The two business objects are stored as given with no null check, so a null
        /// one only fails when a method first uses it.
        /// </summary>
        public RecebimentoService(IUnitOfWork unit, IRecebimentoBusiness recebimentoBusiness, IMotivoSequestroBusiness sequestroBusiness)
            : base(unit)
        {
            RecebimentoBusiness = recebimentoBusiness;
            SequestroBusiness = sequestroBusiness;
        }

        /// <summary>
        /// This is a plain pass-through with no transaction; the business result is returned as it
        /// comes.
        /// </summary>
        public async Task<List<OrdemCarregamento>> Listar(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdDoca)
        {
            return await this.RecebimentoBusiness.Listar(cdEmpresa, cdFilial, cdOrdemCgt, cdDoca);
        }

        /// <summary>
        /// Null filters are forwarded unchanged, so what null means for a filter is decided by
        /// RecebimentoBusiness.
        /// </summary>
        public async Task<List<ItemOrdemCarregamento>> ListarItem(int? cdOrdemCgt, int idTipo, int? cdItemOrdemCgt, int? nrRegistroPortaria, bool idSomenteDisponivel)
        {
            return await this.RecebimentoBusiness.ListarItem(cdOrdemCgt, idTipo, cdItemOrdemCgt, nrRegistroPortaria, idSomenteDisponivel);
        }

        public async Task<List<SubItemOrdemCarregamento>> ListarSubItem(int cdOrdemCgt, int cdItemOrdemCgt, string idStatus, int idTipo)
        {
            return await this.RecebimentoBusiness.ListarSubItem(cdOrdemCgt, cdItemOrdemCgt, idStatus, idTipo);
        }

        public async Task<List<CaixaOrdemCarregamento>> ListarCaixa(int cdOrdemCgt, int cdItemOrdemCgt, int cdSubItemOrdemCgt, string idStatus, string cdBarraCaixa, string cdBarraPalete)
        {
            return await this.RecebimentoBusiness.ListarCaixa(cdOrdemCgt, cdItemOrdemCgt, cdSubItemOrdemCgt, idStatus, cdBarraCaixa, cdBarraPalete);
        }

        public async Task<List<LocalEstoque>> ListarLocalEstoqueRecebimento(int cdEmpresa, int cdFilial)
        {
            return await this.RecebimentoBusiness.ListarLocalEstoqueRecebimento(cdEmpresa, cdFilial);
        }

        public async Task<int> RetornaOrdemPendenteUsuario(string cdUsuario)
        {
            return await this.RecebimentoBusiness.RetornaOrdemPendenteUsuario(cdUsuario);
        }

        /// <summary>
        /// The Result wrapper from the business layer is handed back untouched, so callers inspect
        /// it exactly as the business layer built it.
        /// </summary>
        public async Task<Result<SubItemOrdemCarregamento>> RetornaSubItemOrdemPorCB(int cdOrdemCgt, string cdBarraPalete, string status, int tipoOrdem)
        {
            return await this.RecebimentoBusiness.RetornaSubItemOrdemPorCB(cdOrdemCgt, cdBarraPalete, status, tipoOrdem);
        }

        public async Task<Result<CaixaOrdemCarregamento>> RetornaCaixaOrdemPorCB(int cdOrdemCgt, string cdBarraVolume, string status, int tipoOrdem)
        {
            return await this.RecebimentoBusiness.RetornaCaixaOrdemPorCB(cdOrdemCgt, cdBarraVolume, status, tipoOrdem);
        }

        public async Task<List<SubItemOrdemCarregamento>> ListarSubItemOrdemPorCB(int cdOrdemCgt, int cdItemOrdemCgt, string cdBarraPalete, string status, int tipoOrdem)
        {
            return await this.RecebimentoBusiness.ListarSubItemOrdemPorCB(cdOrdemCgt, cdItemOrdemCgt, cdBarraPalete, status, tipoOrdem);
        }

        public async Task<List<ControleEstoque>> ListarConferenciaFatoOC(int cdEmpresa, int cdFilial, int cdOrdemCgt)
        {
            return await this.RecebimentoBusiness.ListarConferenciaFatoOC(cdEmpresa, cdFilial, cdOrdemCgt);
        }

        /// <summary>
        /// Validations run outside any transaction, so an exception from the business layer reaches
        /// the caller directly, with nothing to roll back here.
        /// </summary>
        public async Task ValidarCsnRecebimento(int ordemCgt)
        {
            await this.RecebimentoBusiness.ValidarCsnRecebimento(ordemCgt);
        }

        public async Task<Palete> ValidarPaletizacaoCaixa(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await this.RecebimentoBusiness.ValidarPaletizacaoCaixa(cdEmpresa, cdFilial, cdBarraPalete);
        }

        public async Task ValidarDevolucaoPalete(Palete palete, int cdOrdemCgt)
        {
            await this.RecebimentoBusiness.ValidarDevolucaoPalete(palete, cdOrdemCgt);
        }

        public async Task<Result<object>> ConferirRecebimento(int cdOrdemCgt)
        {
            return await this.RecebimentoBusiness.ConferirRecebimento(cdOrdemCgt);
        }

        /// <summary>
        /// The two overloads share a name but differ: this one returns the business layer's bool
        /// for moving boxes from paleteOrg to paleteDst, while the one below returns nothing.
        /// </summary>
        public async Task<bool> ValidarTransferenciaPaleteSequestro(Palete paleteOrg, Palete paleteDst, List<CaixaOrdemCarregamento> listaCaixa, ControleEstoque CaixaAdd)
        {
            return await this.SequestroBusiness.ValidarTransferenciaPaleteSequestro(paleteOrg, paleteDst, listaCaixa, CaixaAdd);
        }

        public async Task ValidarTransferenciaPaleteSequestro(List<ControleEstoque> lstDestino, ControleEstoque caixa)
        {
            await this.SequestroBusiness.ValidarTransferenciaPaleteSequestro(lstDestino, caixa);
        }

        /// <summary>
        /// The nullable destination, storage location and motivo arguments are passed on as they
        /// are. The service adds no checks of its own, only the transaction around the business
        /// call.
        /// </summary>
        public async Task<string> RecebimentoRgPortariaCompra(
            int cdEmpresa,
            int cdFilial,
            int nrRegistroPortaria,
            int cdOrdemCgt,
            int cdItem,
            int nrSif,
            string cdBarra,
            List<SubItemOrdemCarregamento> lote,
            string dsObservacao,
            string cdUsuario,
            string cdPrograma,
            int? cdLocalEstoqueDestino,
            int CompraDevolTrasnf,
            int? cdLocalEstocagem,
            string cdBarraPaleteAgrupador,
            int? cdMotivoSequestro)
        {
            // BeginTransaction has to come before the business call so that its writes fall inside
            // the transaction.
            try
            {
                this.UnitOfWork.BeginTransaction();
                // The result is held in str and returned only after Commit returns; Commit follows
                // the await, so it runs only when the call finished without throwing.
                string str = await this.RecebimentoBusiness.RecebimentoRgPortariaCompra(cdEmpresa, cdFilial, nrRegistroPortaria, cdOrdemCgt, cdItem, nrSif, cdBarra, lote, dsObservacao, cdUsuario, cdPrograma, cdLocalEstoqueDestino, CompraDevolTrasnf, cdLocalEstocagem, cdBarraPaleteAgrupador, cdMotivoSequestro);
                this.UnitOfWork.Commit();
                return str;
            }
            catch (Exception ex)
            {
                // Rollback runs for an exception from either the business call or Commit, and the
                // caught exception is then rethrown to the caller.
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task RecuperarEstoqueMatriz(int cdEmpresaOrg, int cdFilialOrg, string cdBarra, int cdEmpresaDst, int cdFilialDst)
        {
            try
            {
                // This uses the same begin/commit/rollback sequence but has no result: the origin
                // pair, the destination pair and the bar code are handed over as one transactional
                // call.
                this.UnitOfWork.BeginTransaction();
                await this.RecebimentoBusiness.RecuperarEstoqueMatriz(cdEmpresaOrg, cdFilialOrg, cdBarra, cdEmpresaDst, cdFilialDst);
                this.UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task<Palete> ReceberPaleteTransferencia(Filial filial, OrdemCarregamento ordemCgt, Palete palete, string cdUsuario, string cdPrograma, int cdPlataforma, string dsObs, int idControleCB, int? cdLocalEstocagem, string cdPaleteAgrupador)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                // The service returns the Palete produced by the business layer rather than the
                // palete argument it received.
                Palete palete1 = await this.RecebimentoBusiness.ReceberPaleteTransferencia(filial, ordemCgt, palete, cdUsuario, cdPrograma, cdPlataforma, dsObs, idControleCB, cdLocalEstocagem, cdPaleteAgrupador);
                this.UnitOfWork.Commit();
                return palete1;
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Unlike the receiving methods around it, this validation opens no transaction.
        /// </summary>
        public async Task ValidarDevolucaoCaixa(ControleEstoque caixaCE, int cdOrdemCgt)
        {
            await this.RecebimentoBusiness.ValidarDevolucaoCaixa(caixaCE, cdOrdemCgt);
        }

        public async Task<Palete> ReceberTransfCaixasAvulsas(
            int cdEmpresa,
            int cdFilial,
            int cdItem,
            int sifFornecedor,
            int registroPortaria,
            int cdOrdemCgt,
            List<CaixaOrdemCarregamento> listaCaixa,
            string cdUsuario,
            int cdLocalEstoque,
            Palete paleteDestino,
            string cdPrograma,
            int cdPlataforma,
            int? cdLocalEstocagem,
            string cdPaleteAgrupador)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                Palete palete = await this.RecebimentoBusiness.ReceberTransfCaixasAvulsas(cdEmpresa, cdFilial, cdItem, sifFornecedor, registroPortaria, cdOrdemCgt, listaCaixa, cdUsuario, cdLocalEstoque, paleteDestino, cdPrograma, cdPlataforma, cdLocalEstocagem, cdPaleteAgrupador);
                this.UnitOfWork.Commit();
                return palete;
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// It takes the same arguments as ReceberTransfCaixasAvulsas plus cdMotivoSequestro, which
        /// is forwarded even when null. Both methods commit once or roll back as a single call.
        /// </summary>
        public async Task<Palete> ReceberDevolucao(
            int cdEmpresa,
            int cdFilial,
            int cdItem,
            int sifFornecedor,
            int registroPortaria,
            int cdOrdemCgt,
            List<CaixaOrdemCarregamento> listaCaixa,
            string cdUsuario,
            int cdLocalEstoque,
            Palete paleteDestino,
            string cdPrograma,
            int cdPlataforma,
            int? cdLocalEstocagem,
            string cdPaleteAgrupador,
            int? cdMotivoSequestro)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                Palete palete = await this.RecebimentoBusiness.ReceberDevolucao(cdEmpresa, cdFilial, cdItem, sifFornecedor, registroPortaria, cdOrdemCgt, listaCaixa, cdUsuario, cdLocalEstoque, paleteDestino, cdPrograma, cdPlataforma, cdLocalEstocagem, cdPaleteAgrupador, cdMotivoSequestro);
                this.UnitOfWork.Commit();
                return palete;
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Cancellation is keyed by the ordem, item, sub-item and pallet bar code given, and the
        /// whole business call commits or rolls back together.
        /// </summary>
        public async Task CancelarRecebimentoCB(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdItemOrdemCgt, int cdSubItemOrdemCgt, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                await this.RecebimentoBusiness.CancelarRecebimentoCB(cdEmpresa, cdFilial, cdOrdemCgt, cdItemOrdemCgt, cdSubItemOrdemCgt, cdBarraPalete, cdUsuario, cdPrograma, cdPlataforma);
                this.UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Only the ordem is given here, with no item keys, and the call is wrapped in the same
        /// begin/commit/rollback sequence.
        /// </summary>
        public async Task CancelarRecebimentoOrdem(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdUsuario, string cdPrograma, int cdPlataforma)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                await this.RecebimentoBusiness.CancelarRecebimentoOrdem(cdEmpresa, cdFilial, cdOrdemCgt, cdUsuario, cdPrograma, cdPlataforma);
                this.UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// The whole list goes to the business layer inside one transaction, and the service
        /// commits once, only after the entire call has returned.
        /// </summary>
        public async Task InserirConferenciaFato(List<ControleEstoque> caixasConferidas)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                await this.RecebimentoBusiness.InserirConferenciaFato(caixasConferidas);
                this.UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task ExcluirConferenciaFato(int cdEmpresa, int cdFilial, int cdItem, string palete, string cdBarraVolume, int cdOrdemCgt, int cdItemOrdemCgt)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                await this.RecebimentoBusiness.ExcluirConferenciaFato(cdEmpresa, cdFilial, cdItem, palete, cdBarraVolume, cdOrdemCgt, cdItemOrdemCgt);
                this.UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Finishing the conference runs in one transaction; the nullable cdLocalEstocagem and the
        /// grouping pallet bar code are passed on without checks.
        /// </summary>
        public async Task FinalizarConferenciaFato(Filial filial, OrdemCarregamento ordemCgt, string cdUsuario, string cdPrograma, int cdPlataforma, int? cdLocalEstocagem, string cdBarraPaleteAgrupador)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                await this.RecebimentoBusiness.FinalizarConferenciaFato(filial, ordemCgt, cdUsuario, cdPrograma, cdPlataforma, cdLocalEstocagem, cdBarraPaleteAgrupador);
                this.UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                this.UnitOfWork.Rollback();
                throw ex;
            }
        }
    }
}
