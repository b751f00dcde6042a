using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;

namespace JALBEREX.Api.Client.Proxy
{
    /// <summary>
    /// Declares no members of its own; IPaleteDinamicoService must be met by ClientBase.
    /// </summary>
    public class PaleteDinamicoProxy : ClientBase, IPaleteDinamicoService
    {
        public PaleteDinamicoProxy() : base(ClientConfig.BASEURL + "paletedinamico")
        {
        }
    }
}
