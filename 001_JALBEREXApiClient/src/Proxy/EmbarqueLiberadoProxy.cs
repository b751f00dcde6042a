using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;

namespace JALBEREX.Api.Client.Proxy
{
    /// <summary>
    /// Proxy for the "embarqueliberado" route, with no operations of its own.
    /// </summary>
    public class EmbarqueLiberadoProxy : ClientBase, IEmbarqueLiberadoService
    {
        public EmbarqueLiberadoProxy() : base(ClientConfig.BASEURL + "embarqueliberado") { }
    }
}
