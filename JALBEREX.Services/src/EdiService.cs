/*
 * Forwards EDI queries and inserts to IEdiBusiness and records each failure through ILogBusiness.
 * The two queries run without a transaction. The list inserts run between BeginTransaction and
 * Commit and roll back on failure. Each failure is logged by GerarLog with the process name and
 * the input serialized as JSON. The original exception is then rethrown with a bare throw, so
 * callers still receive it.
 */
using Newtonsoft.Json;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public class EdiService : BaseService, IEdiService
    {
        private readonly IEdiBusiness EdiBusiness;
        private readonly ILogBusiness LogBusiness;

        public EdiService(IUnitOfWork unit, IEdiBusiness business, ILogBusiness logBusiness)
            : base(unit)
        {
            this.EdiBusiness = business;
            this.LogBusiness = logBusiness;
        }

        public async Task<List<Edi>> ConsultarRemessaArm(Edi edi)
        {
            try
            {
                return await EdiBusiness.ConsultarRemessaArm(edi);
            }
            catch (Exception ex)
            {
                // The Edi filter object that was passed in is what gets serialized into the log
                // entry.
                await GerarLog("ConsultarRemessaArm", edi, ex);
                throw;
            }
        }

        public async Task<List<Edi>> ConsultarOrdemRetornoArm(Edi edi)
        {
            try
            {
                return await EdiBusiness.ConsultarOrdemRetornoArm(edi);
            }
            catch (Exception ex)
            {
                await GerarLog("ConsultarOrdemRetornoArm", edi, ex);
                throw;
            }
        }

        public async Task Inserir(List<Edi> LstEdi)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                await EdiBusiness.Inserir(LstEdi);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                // The order on failure is: roll back, log the whole input list, then rethrow the
                // original exception.
                UnitOfWork.Rollback();
                await GerarLog("Inserir", LstEdi, ex);
                throw;
            }
        }

        public async Task InserirInconsistencia(List<Edi> LstEdi)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                await EdiBusiness.InserirInconsistencia(LstEdi);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                await GerarLog("InserirInconsistencia", LstEdi, ex);
                throw;
            }
        }

        /// <summary>
        /// Builds the log text as "Erro: " plus the exception message, a new line, then "Json: "
        /// plus the serialized input. It inserts one Log row whose company, branch, program and
        /// user values are constants and do not come from the input. The empty catch swallows any
        /// exception from serialization or from the insert, so a logging failure never replaces the
        /// exception the caller rethrows.
        /// </summary>
        private async Task GerarLog(string dsProcesso, object objJson, Exception ex)
        {
            try
            {
                string json = JsonConvert.SerializeObject(objJson);

                string dsLog = "Erro: " + ex.Message + Environment.NewLine + "Json: " + json;

                // NrDocumento01 holds the calling operation's name, which is what tells apart log
                // entries from the four EDI methods.
                await LogBusiness.Inserir(new Log { CdEmpresa = 30, CdFilial = 555, DsLog = dsLog, CdPrograma = "JALBEREX.API", NmDocumento01 = "Processo", NrDocumento01 = dsProcesso, NmDocumento05 = "EDI", NrDocumento05 = "EDI", IdUsuario = "JALBEREX.API" });
            }
            catch
            {

            }
        }
    }
}
