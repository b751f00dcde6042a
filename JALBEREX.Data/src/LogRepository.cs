/*
 * Writes one Log entry by passing its fields to stored procedure grava_log_jalberex in package
 * jalberex7519. The message is trimmed first so that it fits the procedure's input. The whole call
 * runs inside Task.Run so that callers can await it.
 */
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace JALBEREX.Data
{
    public class LogRepository : BaseRepository, ILogRepository
    {
        public LogRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env) { }

        /// <summary>
        /// The Log passed in is changed in place. After this call its DsLog holds the trimmed text,
        /// so a caller that reuses the object sees the shortened message.
        /// </summary>
        public async Task Inserir(Log log)
        {
            await Task.Run(() =>
            {
                // Keeps only the first 4000 characters. A 4500-character text keeps characters 0
                // to 3999. A text of exactly 4000 characters is left as is. A null DsLog is also
                // left as is, because the null-conditional Length yields null and the comparison
                // with 4000 is then false.
                if (log.DsLog?.Length > 4000)
                {
                    log.DsLog = log.DsLog.Substring(0, 4000);
                }

                #region SQL
                Dictionary<string, object> input = new Dictionary<string, object>()
                {
                    { "pds_erro", log.DsLog},
                    { "pcd_empresa", log.CdEmpresa},
                    { "pcd_filial", log.CdFilial},
                    { "pcd_programa", log.CdPrograma},
                    { "pcd_mensagem", log.CdMensagem},
                    { "pnr_documento_01", log.NrDocumento01},
                    { "pnm_documento_01", log.NmDocumento01},
                    { "pnr_documento_02", log.NrDocumento02},
                    { "pnm_documento_02", log.NmDocumento02},
                    { "pnr_documento_03", log.NrDocumento03},
                    { "pnm_documento_03", log.NmDocumento03},
                    { "pnr_documento_04", log.NrDocumento04},
                    { "pnm_documento_04", log.NmDocumento04},
                    { "pnr_documento_05", log.NrDocumento05},
                    { "pnm_documento_05", log.NmDocumento05},
                    { "pid_usuario", log.IdUsuario}
                };

                // The output map holds pds_erro_retorno, seeded with the already trimmed message.
                // Nothing in this method reads the map back after Execute.
                Dictionary<string, object> output = new Dictionary<string, object>()
                {
                    {"pds_erro_retorno", log.DsLog},
                };
                #endregion

                ORM.Execute("jalberex7519.grava_log_jalberex", input, output, CommandType.StoredProcedure);
            });
        }
    }
}
