using JALBEREX.Common;
using JALBEREX.Data;
using JALBEREX.Services;
using System.Threading.Tasks;

namespace JALBEREX.Mobile
{
    /// <summary>
    /// Servico para seleção da fonte de dados.
    /// </summary>
    public class SwitchService : ISwitchService
    {
        /// <summary>
        /// Register
        /// </summary>
        public async Task Register()
        {
            // Uses the web service only when a branch config is loaded and its CdFilial equals
            // ParametroHelper.FILIAL_WEBSERVICE; a missing configuration falls back to local
            // repositories.
            await Register(JALBEREXContext.Configuration?.FilialXML != null && JALBEREXContext.Configuration?.FilialXML.CdFilial == ParametroHelper.FILIAL_WEBSERVICE);
        }

        /// <summary>
        /// Register from code
        /// </summary>
        /// <param name="useWebService"></param>
        public async Task Register(bool useWebService)
        {
            // The local repository is registered in both modes, before the remote or local data
            // source is chosen.
            DependencyLocalRepository.Register();

            if (useWebService)
                JALBEREX.Api.Client.DependencyServiceProxy.Register();
            else
                DependencyRepositories.Register();

            // Nothing here is awaited; the method completes synchronously behind an async
            // signature.
            await Task.CompletedTask;
        }
    }

}
