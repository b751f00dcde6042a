/*
 * Exchanges login data for a TokenResponse through the autenticacao resource of the HTTP API.
 */
using JALBEREX.Client;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class AutenticacaoProxy : ClientBase, IAutenticacaoService
    {
        public AutenticacaoProxy() : base($"{ClientConfig.BASEURL}autenticacao") { }

        /// <summary>
        /// Sends the Login object as the request body, with "login" as the only other argument.
        /// </summary>
        public async Task<TokenResponse> Login(Login login)
        {
            return await this.PostAsync<TokenResponse>(login, "login");
        }
    }
}
