/*
 * Wraps IPaleteDinamicoBusiness calls for PaleteDinamico entities in UnitOfWork transactions.
 * Listar and Obter are plain reads with no transaction. Each write opens a transaction, awaits the
 * business call, and commits. On failure, ProcessarPaleteDinamico, CompletarPaleteDinamico and
 * CriarPaleteFisico roll back and return an ErrorResult holding the exception message. Criar and
 * TransferirPlataforma roll back and rethrow instead. Callers therefore check a Result for the
 * first three and catch exceptions for the other two.
 */
using System;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Services
{
    public class PaleteDinamicoService : BaseService, IPaleteDinamicoService
    {
        /// <summary>
        /// Set once in the constructor and used by every method; this class does not replace it
        /// anywhere.
        /// </summary>
        private IPaleteDinamicoBusiness PaleteDinamicoBusiness;

        public PaleteDinamicoService(IUnitOfWork unit, IPaleteDinamicoBusiness paleteDinamicoBusiness) : base(unit)
        {
            PaleteDinamicoBusiness = paleteDinamicoBusiness;
        }

        /// <summary>
        /// Reads go straight to the business layer with no BeginTransaction, so they see whatever
        /// the business call reads outside any transaction opened here.
        /// </summary>
        public async Task<System.Collections.Generic.List<PaleteDinamico>> Listar(int cdEmpresa, int cdFilial, int cdPlataforma)
        {
            return await PaleteDinamicoBusiness.Listar(cdEmpresa, cdFilial, cdPlataforma);
        }

        public async Task<PaleteDinamico> Obter(int cdEmpresa, int cdFilial, string cdBarra, int cdPlataforma)
        {
            return await PaleteDinamicoBusiness.Obter(cdEmpresa, cdFilial, cdBarra, cdPlataforma);
        }

        /// <summary>
        /// Never throws for failures inside the try; the caller gets either the business Result or
        /// an ErrorResult.
        /// </summary>
        public async Task<Result<PaleteDinamico>> ProcessarPaleteDinamico(int cdEmpresa, int cdFilial, string cdBarra, int cdPlataforma, string cdUsuario, string cdPrograma, int nrSifTerminal)
        {
            Result<PaleteDinamico> retorno;
            try
            {
                UnitOfWork.BeginTransaction();

                retorno = await PaleteDinamicoBusiness.ProcessarPaleteDinamico(cdEmpresa, cdFilial, cdBarra, cdPlataforma, cdUsuario, cdPrograma, nrSifTerminal);

                // The returned Result is not inspected before Commit, so a Result that the
                // business layer marks as failed without throwing is still committed.
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();

                // Only ex.Message is kept; the exception type and inner exceptions do not reach
                // the caller.
                retorno = new ErrorResult<PaleteDinamico>(ex.Message);
            }

            return retorno;
        }

        public async Task<Result<PaleteDinamico>> CompletarPaleteDinamico(PaleteDinamico paleteDinamico)
        {
            Result<PaleteDinamico> retorno;
            try
            {
                UnitOfWork.BeginTransaction();

                // The same commit-or-ErrorResult handling as ProcessarPaleteDinamico, applied to
                // an entity the caller already holds.
                retorno = await PaleteDinamicoBusiness.CompletarPaleteDinamico(paleteDinamico);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();

                retorno = new ErrorResult<PaleteDinamico>(ex.Message);
            }

            return retorno;
        }

        /// <summary>
        /// Unlike the Result-returning methods, a failure here surfaces as an exception after
        /// Rollback.
        /// </summary>
        public async Task Criar(PaleteDinamico palete)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                await PaleteDinamicoBusiness.Criar(palete);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Passes both the volume barcode and the pallet barcode to the business layer in one
        /// transaction. Any exception becomes an ErrorResult after Rollback.
        /// </summary>
        public async Task<Result<PaleteDinamico>> CriarPaleteFisico(int cdEmpresa, int cdFilial, int cdPlataforma, string cdUsuario, 
                                                                    string cdPrograma, string cdBarraVolume, string cdBarraPalete)
        {
            Result<PaleteDinamico> retorno;
            try
            {
                UnitOfWork.BeginTransaction();

                retorno = await PaleteDinamicoBusiness.CriarPaleteFisico(cdEmpresa, cdFilial, cdPlataforma,
                                                                         cdUsuario, cdPrograma, cdBarraVolume, cdBarraPalete);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();

                retorno = new ErrorResult<PaleteDinamico>(ex.Message);
            }

            return retorno;
        }

        /// <summary>
        /// Moves a pallet barcode from the origin platform to the destination platform in one
        /// transaction. Errors are rethrown after Rollback, so the caller must catch them.
        /// </summary>
        public async Task TransferirPlataforma(int cdEmpresa, int cdFilial, int cdPlataformaOrigem,
                                               int cdPlataformaDestino, string cdBarraPalete)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                await PaleteDinamicoBusiness.TransferirPlataforma(cdEmpresa, cdFilial, cdPlataformaOrigem,
                                                                  cdPlataformaDestino, cdBarraPalete);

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
