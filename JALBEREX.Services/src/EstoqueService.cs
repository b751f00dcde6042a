/*
 * Exposes stock queries and two stock-moving operations by forwarding each call, with its
 * arguments unchanged, to the injected IEstoqueBusiness. The read methods run outside any
 * transaction. RecuperarEstoqueMatriz and TransferirLocalEstoquePalete wrap their business call in
 * the unit-of-work transaction inherited from BaseService. They commit on success, and on any
 * exception they roll back and rethrow.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Services
{
    public class EstoqueService : BaseService, IEstoqueService
    {
        /// <summary>
        /// Set once by the constructor; every method of the class delegates to it.
        /// </summary>
        private IEstoqueBusiness EstoqueBusiness;

        public EstoqueService(IUnitOfWork unit, IEstoqueBusiness controleEstoqueBusiness)
            : base(unit)
        {
            EstoqueBusiness = controleEstoqueBusiness;
        }

        public async Task<ControleEstoque> ObterEstoqueCaixa(int cdEmpresa, int cdFilial, string cdBarraVolume)
        {
            return await EstoqueBusiness.ObterEstoqueCaixa(cdEmpresa, cdFilial, cdBarraVolume);
        }

        public async Task<ControleEstoque> ObterEstoqueCaixaMatriz(int cdEmpresaOrg, int cdFilialOrg, string cdBarraVolume)
        {
            return await EstoqueBusiness.ObterEstoqueCaixaMatriz(cdEmpresaOrg, cdFilialOrg, cdBarraVolume);
        }

        public async Task<List<EstoquePosicao>> ConsultarEstoquePosicao(int cdEmpresa, int cdFilial, int localEstocagem, int? rua, int? box, int? posicao)
        {
            return await EstoqueBusiness.ConsultarEstoquePosicao(cdEmpresa, cdFilial, localEstocagem, rua, box, posicao);
        }

        public async Task<List<EstoquePosicao>> ConsultarPosicaoItem(int cdEmpresa, int cdFilial, int? cdItem, int? localEstocagem)
        {
            return await EstoqueBusiness.ConsultarPosicaoItem(cdEmpresa, cdFilial, cdItem, localEstocagem);
        }

        public async Task<List<LocalEstoque>> ListarLocalEstoque(int cdEmpresa, int cdFilial)
        {
            return await EstoqueBusiness.ListarLocalEstoque(cdEmpresa, cdFilial);
        }

        public async Task<List<ControleEstoque>> ListarEstoqueConsolidado(int CdEmpresa, int CdFilial, int? CdItem, int X, int? CdOrdem, int CdLocalEstoque)
        {
            return await EstoqueBusiness.ListarEstoqueConsolidado(CdEmpresa, CdFilial, CdItem, X, CdOrdem, CdLocalEstoque);
        }
        
        /// <summary>
        /// Returns the business layer's answer directly; no transaction is opened for this check.
        /// </summary>
        public async Task<bool> VerificarEstoqueUnificado(int cdEmpresa, int cdFilial)
        {
            return await EstoqueBusiness.VerificarEstoqueUnificado(cdEmpresa, cdFilial);
        }

        public async Task<int> RetornaLocalEtqBloqCaixa(int cdEmpresa, int cdFilial, string cbCaixa)
        {
            return await EstoqueBusiness.RetornaLocalEtqBloqCaixa(cdEmpresa, cdFilial, cbCaixa);
        }

        /// <summary>
        /// Opens the transaction before the business call so all writes it performs through the
        /// shared unit of work are committed together or undone together.
        /// </summary>
        public async Task RecuperarEstoqueMatriz(int cdEmpresaOrigem, int cdFilialOrigem, string cdBarra, int cdEmpresaDestino, int cdFilialDestino)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                await EstoqueBusiness.RecuperarEstoqueMatriz(cdEmpresaOrigem, cdFilialOrigem, cdBarra, cdEmpresaDestino, cdFilialDestino);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                // Rollback runs before the rethrow so the caller sees the exception with nothing
                // from this call left pending.
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// lstVolumeBloq defaults to null and is passed through unchanged to TransferirPalete; the
        /// service itself never inspects it.
        /// </summary>
        public async Task<Result<Palete>> TransferirLocalEstoquePalete(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdMotivoDestino, int? cdMotivoSequestro, string cdUsuario, string dsObservacao, string cdPrograma, List<ControleEstoque> lstVolumeBloq = null)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                var result = await EstoqueBusiness.TransferirPalete(cdEmpresa, cdFilial, cdBarraPalete, cdMotivoDestino, cdMotivoSequestro, cdUsuario, dsObservacao, cdPrograma, lstVolumeBloq);

                // Commit happens before returning, so a caller only receives the Result once the
                // transfer's writes are committed; a failing Commit lands in the catch and
                // triggers Rollback.
                UnitOfWork.Commit();

                return result;
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }
    }
}
