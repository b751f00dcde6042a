/*
 * Implements ILogService by posting log data to the log resource, either as a Log entity or as
 * separate values.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class LogProxy : ClientBase, ILogService
    {
        public LogProxy() : base(ClientConfig.BASEURL + "log")
        {
        }

        public async Task Inserir(Log log)
        {
            await this.PostAsync<object>(log);
        }

        public async Task Inserir(int cdEmpresa, int cdFilial, string dsLog, string dsProcesso, string cdPrograma, string cdUsuario)
        {
            // This overload sends no body; the six values are passed to PostAsync as extra
            // arguments, without parameter names.
            await this.PostAsync<object>(null, cdEmpresa, cdFilial, dsLog, dsProcesso, cdPrograma, cdUsuario);
        }
    }
}
