/*
 * Records and reads user access entries. Inserir runs the insert inside a unit-of-work
 * transaction, committing on success and rolling back before rethrowing on any exception.
 * ObterUltimo and Validar pass straight to the business layer without opening a transaction.
 */
using System;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Common;

namespace JALBEREX.Services
{
    public class AcessoService : BaseService, IAcessoService
    {
        private readonly IAcessoBusiness AcessoBusiness;

        public AcessoService(IUnitOfWork unit, IAcessoBusiness business) : base(unit)
        {
            AcessoBusiness = business;
        }

        public async Task<DateTime> Inserir(string cdUsuario, string idTipo)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                DateTime dtAcesso = await AcessoBusiness.Inserir(cdUsuario, idTipo);

                UnitOfWork.Commit();
                // The access timestamp comes from the business layer and is returned only after
                // the commit succeeds. If the commit itself throws, control reaches the catch and
                // the transaction is rolled back.
                return dtAcesso;
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task<DateTime?> ObterUltimo(string cdUsuario, string idTipo)
        {
            return await AcessoBusiness.ObterUltimo(cdUsuario, idTipo);
        }


        public async Task<bool> Validar(string cdUsuario, string idTipo, DateTime dtAcesso)
        {
            return await AcessoBusiness.Validar(cdUsuario, idTipo, dtAcesso);
        }
    }
}
