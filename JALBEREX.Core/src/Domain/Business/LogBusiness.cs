/*
 * Writes log records through the log repository, either from a ready Log or from loose values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Log writer.
    /// </summary>
    public class LogBusiness : BaseBusiness, ILogBusiness
    {
        private readonly ILogRepository LogRepository;

        public LogBusiness(ILogRepository logRepository)
        {
            this.LogRepository = logRepository;
        }

        public async Task Inserir(Log log)
        {
            await LogRepository.Inserir(log);
        }

        /// <summary>
        /// Builds the record so that the process description goes into the first document slot
        /// under the fixed label "Processo". Fields not set here keep the Log defaults.
        /// </summary>
        public async Task Inserir(int cdEmpresa, int cdFilial, string dsLog, string dsProcesso, string cdPrograma, string cdUsuario)
        {
            await LogRepository.Inserir(new Log()
            {
                CdEmpresa = cdEmpresa,
                CdFilial = cdFilial,
                DsLog = dsLog,
                NmDocumento01 = "Processo",
                NrDocumento01 = dsProcesso,
                CdPrograma = cdPrograma,
                IdUsuario = cdUsuario
            });
        }
    }
}
