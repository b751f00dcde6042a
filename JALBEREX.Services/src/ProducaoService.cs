/*
 * Service layer for production and stock movements that forwards each call to IProducaoBusiness.
 * Queries, validations and the two production calls ProduzirUnitario and ProduzirVolume are plain
 * pass-throughs. The pallet operations run inside a transaction of the UnitOfWork inherited from
 * BaseService: begin, await the business call, commit, and on any exception roll back and rethrow.
 * Commit happens whatever the returned Result reports, so only an exception undoes the work.
 */
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Common;

namespace JALBEREX.Services
{
    public class ProducaoService : BaseService, IProducaoService
    {
        IProducaoBusiness ProducaoBusiness;

        /// <summary>
        /// The business object arrives as movimentoEstoqueBusiness and is stored as
        /// ProducaoBusiness; every method below calls it.
        /// </summary>
        public ProducaoService(
            IUnitOfWork unit
            , IProducaoBusiness movimentoEstoqueBusiness)
            : base(unit)
        {
            this.ProducaoBusiness = movimentoEstoqueBusiness;
        }

        public async Task<DateTime?> ObterDataAbateMartelo(int cdEmpresa, int cdFilial, string nrMartelo)
        {
            return await ProducaoBusiness.ObterDataAbateMartelo(cdEmpresa, cdFilial, nrMartelo);
        }

        public async Task<PlanoProducaoResumo> ObterResumoPlanoProducao(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao)
        {
            return await ProducaoBusiness.ObterResumoPlanoProducao(cdEmpresa, cdFilial, cdItem, dtProducao);
        }

        /// <summary>
        /// The Validar methods return no value, so a rejected date or shift can only reach the
        /// caller as an exception from the business layer.
        /// </summary>
        public async Task ValidarDataProducao(int cdEmpresa, int cdFilial, DateTime dtProducao)
        {
            await ProducaoBusiness.ValidarDataProducao(cdEmpresa, cdFilial, dtProducao);
        }

        public async Task ValidarDataAbate(int cdEmpresa, int cdFilial, DateTime dtAbate)
        {
            await ProducaoBusiness.ValidarDataAbate(cdEmpresa, cdFilial, dtAbate);
        }

        public async Task ValidarTurno(int cdEmpresa, int cdFilial, DateTime dtProducao, int cdTurno)
        {
            await ProducaoBusiness.ValidarTurno(cdEmpresa, cdFilial, dtProducao, cdTurno);
        }

        /// <summary>
        /// Overload that checks a shift code alone, without company, branch or date.
        /// </summary>
        public async Task ValidarTurno(int cdTurno)
        {
            await ProducaoBusiness.ValidarTurno(cdTurno);
        }

        /// <summary>
        /// Returns the ItemFaixa the business layer gives for the average weight; the caller's
        /// itemFaixa is passed in unchanged.
        /// </summary>
        public async Task<ItemFaixa> ValidarPeso(int cdEmpresa, int cdFilial, Item item, decimal qtPesoMedio, ItemFaixa itemFaixa)
        {
            return await ProducaoBusiness.ValidarPeso(cdEmpresa, cdFilial, item, qtPesoMedio, itemFaixa);
        }

        public async Task<ItemFaixa> ValidarFaixa(int cdEmpresa, int cdFilial, int cdItem, int idFaixa, ItemFaixa itemFaixa)
        {
            return await ProducaoBusiness.ValidarFaixa(cdEmpresa, cdFilial, cdItem, idFaixa, itemFaixa);
        }

        public async Task<ControleEstoque> ValidarEntradaEstoque(int cdEmpresa, int cdFilial, Item item, string cdBarra)
        {
            return await ProducaoBusiness.ValidarEntradaEstoque(cdEmpresa, cdFilial, item, cdBarra);
        }

        /// <summary>
        /// Begins the transaction before the call and commits only after the awaited result is
        /// back; the rollback path runs for any exception, after which the exception is thrown
        /// again to the caller.
        /// </summary>
        public async Task<Result<Palete>> ValidarOrigemTransformacaoItem(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                var result = await ProducaoBusiness.ValidarOrigemTransformacaoItem(cdEmpresa, cdFilial, cdBarraPalete);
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
        /// Same transactional wrapper; the platform and the three print flags are forwarded
        /// unchanged.
        /// </summary>
        public async Task<Result<ItemTransformadorDTC>> ValidarDestinoTransformacaoItem(
            int cdEmpresa, int cdFilial, int plataforma, string cdPaleteOrigem, int cdItemOrigem, int cdItemDestino
            , bool imprimirVolume, bool imprimirPalete, bool imprimirTransformacao)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                var result = await ProducaoBusiness.ValidarDestinoTransformacaoItem(cdEmpresa, cdFilial, plataforma, cdPaleteOrigem, cdItemOrigem, cdItemDestino
                    , imprimirVolume, imprimirPalete, imprimirTransformacao);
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
        /// No transaction is opened around this call, unlike the pallet operations; all screen
        /// values, including the nullable dates and shift, are passed as given.
        /// </summary>
        public async Task<CodigoBarra> ProduzirUnitario(int cdEmpresa, int cdFIlial, string cdProduto
            , DateTime? dtAbateTela, DateTime? dtProducaoTela, int? cdTurnoTela, string cdUsuario, string cdPrograma, string nrMarteloTela, int cdPlataforma, int nrSIF)
        {
            return await ProducaoBusiness.ProduzirUnitario(cdEmpresa, cdFIlial, cdProduto
                , dtAbateTela, dtProducaoTela, cdTurnoTela, cdUsuario, cdPrograma, nrMarteloTela, cdPlataforma, nrSIF);
        }

        /// <summary>
        /// Also a plain pass-through without a transaction; cdOrdemProducao may be null.
        /// </summary>
        public async Task ProduzirVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao, int cdTurno, int qtVolume, decimal qtPeso, string nrMartelo, string cdUsuario, string cdPrograma
            , int cdPlataforma
            , int? cdOrdemProducao, int nrSIF)
        {
            await ProducaoBusiness.ProduzirVolume(cdEmpresa, cdFilial, cdItem, dtAbate, dtProducao, cdTurno, qtVolume, qtPeso, nrMartelo
                , cdUsuario, cdPrograma
                , cdPlataforma, cdOrdemProducao, nrSIF);
        }

        /// <summary>
        /// Stock entry for the given ControleEstoque list; the list and the gerarCbCaixa flag are
        /// passed as given, inside the begin, commit and rollback wrapper.
        /// </summary>
        public async Task<Result<Palete>> GerarEntradaEstoque(int cdEmpresa, int cdFilial, int cdPlataforma, int cdMotivo, int cdItem
            , List<ControleEstoque> listaCE, string cdUsuario, string cdPrograma, bool gerarCbCaixa)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                var result = await ProducaoBusiness.GerarEntradaEstoque(cdEmpresa, cdFilial, cdPlataforma, cdMotivo, cdItem
                    , listaCE, cdUsuario, cdPrograma, gerarCbCaixa);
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
        /// Stock write-off for the pallet barcode cbPalete, wrapped in the same transaction
        /// pattern.
        /// </summary>
        public async Task<Result<Palete>> GerarBaixaEstoque(int cdEmpresa, int cdFilial, int cdPlataforma, int cdMotivo
            , string cbPalete, string cdUsuario, string cdPrograma, string observacao)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                var result = await ProducaoBusiness.GerarBaixaEstoque(cdEmpresa, cdFilial, cdPlataforma, cdMotivo
                    , cbPalete, cdUsuario, cdPrograma, observacao);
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
        /// Transforms the pallet's item into cdItemDestino within one transaction; this method
        /// takes cdPlataforma after the destination item, unlike ValidarDestinoTransformacaoItem,
        /// so argument order must be kept when calling it.
        /// </summary>
        public async Task<Result<Palete>> TransformarItem(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdItemDestino, int cdPlataforma, string programa, string usuario
            , bool imprimirVolume, bool imprimirPalete, bool imprimirTransformacao)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                var result = await ProducaoBusiness.TransformarItem(cdEmpresa, cdFilial, cdBarraPalete, cdItemDestino, cdPlataforma, programa, usuario
                    , imprimirVolume, imprimirPalete, imprimirTransformacao);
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
