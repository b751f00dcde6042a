using Newtonsoft.Json;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System.Net.Http;

namespace JALBEREX.Api.Client.Proxy
{
    /// <summary>
    /// Declares no members of its own; whatever IInventarioService requires must come from
    /// ClientBase.
    /// </summary>
    public class InventarioProxy : ClientBase, IInventarioService
    {
        public InventarioProxy() : base(ClientConfig.BASEURL + "inventario")
        {
        }
    }
}
