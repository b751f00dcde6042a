/*
 * Writes log records, either from a Log object or from loose fields. Each insert runs in its own
 * transaction that is committed on success or rolled back before the exception is rethrown.
 */
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;
using System;
using JALBEREX.Common;

namespace JALBEREX.Services
{
    public class LogService : BaseService, ILogService
    {
        /// <summary>
        /// Business object that performs the actual insert.
        /// </summary>
        private readonly ILogBusiness LogBL;

        public LogService(IUnitOfWork unit, ILogBusiness business) : base(unit)
        {
            this.LogBL = business;
        }

        /// <summary>
        /// The commit follows the awaited insert, so a failed insert leaves nothing committed from
        /// this call.
        /// </summary>
        public async Task Inserir(Log log)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                await this.LogBL.Inserir(log);
                this.UnitOfWork.Commit();
            }
            catch (Exception exc)
            {
                this.UnitOfWork.Rollback();
                throw exc;
            }
        }

        /// <summary>
        /// Overload for callers without a Log object. The six fields are forwarded in order, with
        /// the same transaction handling as the first overload.
        /// </summary>
        public async Task Inserir(int cdEmpresa, int cdFilial, string dsLog, string dsProcesso, string cdPrograma, string cdUsuario)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                await this.LogBL.Inserir(cdEmpresa, cdFilial, dsLog, dsProcesso, cdPrograma, cdUsuario);
                this.UnitOfWork.Commit();
            }
            catch (Exception exc)
            {
                this.UnitOfWork.Rollback();
                throw exc;
            }
        }
    }
}
