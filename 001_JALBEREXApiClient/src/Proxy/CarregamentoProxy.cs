using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System.Net.Http;

namespace JALBEREX.Api.Client.Proxy
{
    /// <summary>
    /// Proxy for the "carregamento" route. It has no members of its own, so any calls come from
    /// ClientBase or its interface.
    /// </summary>
    public class CarregamentoProxy : ClientBase, ICarregamentoService
    {
        public CarregamentoProxy() : base(ClientConfig.BASEURL + "carregamento") { }
    }
}
