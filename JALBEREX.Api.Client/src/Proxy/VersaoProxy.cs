/*
 * Client for the "versao" resource that fetches the current Versao for a version type.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class VersaoProxy : ClientBase, IVersaoService
    {
        public VersaoProxy()
            : base(ClientConfig.BASEURL + "versao")
        {

        }

        /// <summary>
        /// Only the id is passed, with no action name or key name before it.
        /// </summary>
        public async Task<Versao> ObterVersaoAtual(int idTipoVersao)
        {
            return await GetAsync<Versao>(idTipoVersao);
        }
    }
}
