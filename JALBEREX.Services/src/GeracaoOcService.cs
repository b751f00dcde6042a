/*
 * Service layer for OC generation records. The reads, ObterGeracaoOC and Listar, go straight to
 * IGeracaoOcBusiness. Every write operation (insert, update, reopen, finalize, cancel, and palete
 * embark and disembark) runs inside its own unit-of-work transaction. Each write follows the same
 * order: BeginTransaction, await the business call, then Commit; any exception triggers Rollback
 * and is rethrown to the caller. No state is kept between calls apart from the injected business
 * object and the unit of work from BaseService.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public class GeracaoOcService : BaseService, IGeracaoOcService
    {
        /// <summary>
        /// Readonly and assigned once in the constructor; all methods route through it.
        /// </summary>
        private readonly IGeracaoOcBusiness _geracaoOcBL;
        public GeracaoOcService(IUnitOfWork unit, IGeracaoOcBusiness geracaoOcBusiness) : base(unit)
        {
            _geracaoOcBL = geracaoOcBusiness;
        }

        public async Task<GeracaoOC> ObterGeracaoOC(int cdEmpresa, int cdFilial, int seqOc)
        {
            return await _geracaoOcBL.ObterGeracaoOC(cdEmpresa, cdFilial, seqOc);
        }

        public async Task<GeracaoOCDTO> Listar(int cdEmpresa, int cdFilial, int situacao, DateTime? dtInicio, DateTime? dtFim)
        {
            return await _geracaoOcBL.Listar(cdEmpresa, cdFilial, situacao, dtInicio, dtFim);
        }

        /// <summary>
        /// Returns the sequence number produced by the business insert, but only after Commit
        /// succeeds; if Commit throws, the number is discarded and the transaction rolled back.
        /// </summary>
        public async Task<int> InserirGeracaoOC(GeracaoOC geracaoOC)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                var seqOC = await _geracaoOcBL.InserirGeracaoOC(geracaoOC);
                UnitOfWork.Commit();

                return seqOC;
            }
            catch (Exception ex)
            {
                // Rolling back before the rethrow leaves no uncommitted insert pending; the same
                // pattern repeats in each write method below.
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task AtualizarGeracaoOC(GeracaoOC oc)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                await _geracaoOcBL.AtualizarGeracaoOC(oc);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task ReabrirOCFinalizada(int cdEmpresa, int cdFilial, int seqOC, string usuario)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                await _geracaoOcBL.ReabrirOCFinalizada(cdEmpresa, cdFilial, seqOC, usuario);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Finalize and reopen take the same key (company, branch, sequence) plus the user, and
        /// each commits in its own transaction.
        /// </summary>
        public async Task FinalizarGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string usuario)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                await _geracaoOcBL.FinalizarGeracaoOC(cdEmpresa, cdFilial, seqOC, usuario);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task CancelarGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, int plataforma, string programa, string usuario)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                await _geracaoOcBL.CancelarGeracaoOC(cdEmpresa, cdFilial, seqOC, plataforma, programa, usuario);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }
        
        /// <summary>
        /// All ten arguments, including the nullable posicao and the imprimirEndereco flag, are
        /// forwarded unchanged to the business call inside the transaction.
        /// </summary>
        public async Task EmbarcarPaleteGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string palete, int? posicao, int plataforma, string tipo, bool imprimirEndereco, string programa, string usuario)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                await _geracaoOcBL.EmbarcarPaleteGeracaoOC(cdEmpresa, cdFilial, seqOC, palete, posicao, plataforma, tipo, imprimirEndereco, programa, usuario);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Same transaction handling as EmbarcarPaleteGeracaoOC, but takes no posicao, tipo or
        /// printing flag.
        /// </summary>
        public async Task DesembarcarPaleteGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string palete, int plataforma, string programa, string usuario)
        {
            try
            {
                UnitOfWork.BeginTransaction();
                await _geracaoOcBL.DesembarcarPaleteGeracaoOC(cdEmpresa, cdFilial, seqOC, palete, plataforma, programa, usuario);
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }
    }
}
