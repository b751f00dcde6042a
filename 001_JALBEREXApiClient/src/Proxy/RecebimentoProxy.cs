using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;

namespace JALBEREX.Api.Client.Proxy
{
    /// <summary>
    /// Receipt proxy that adds only the "recebimento" base route to ClientBase.
    /// </summary>
    public class RecebimentoProxy : ClientBase , IRecebimentoService
    {
        public RecebimentoProxy()
            : base(ClientConfig.BASEURL + "recebimento")
        {

        }
    }
}
