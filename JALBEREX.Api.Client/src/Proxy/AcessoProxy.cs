/*
 * Records and checks user access times, keyed by user and type, against the acesso resource of the
 * HTTP API.
 */
using JALBEREX.Services;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class AcessoProxy : ClientBase, IAcessoService
    {
        public AcessoProxy() : base($"{ClientConfig.BASEURL}acesso") { }

        /// <summary>
        /// Posts a null body and returns the DateTime the server sends back, not a value from the
        /// client clock.
        /// </summary>
        public async Task<DateTime> Inserir(string cdUsuario, string idTipo)
        {
            return await this.PostAsync<DateTime>(null, "cdUsuario", cdUsuario, "idTipo", idTipo);
        }

        /// <summary>
        /// The nullable result lets the server report that it has no earlier access for this user
        /// and type.
        /// </summary>
        public async Task<DateTime?> ObterUltimo(string cdUsuario, string idTipo)
        {
            return await this.GetAsync<DateTime?>("cdUsuario", cdUsuario, "idTipo", idTipo);
        }

        public async Task<bool> Validar(string cdUsuario, string idTipo, DateTime dtAcesso)
        {
            // The leading "validar" ahead of the pairs separates this GET from ObterUltimo, which
            // sends the same user and type pairs. The extra dtAcesso pair supplies the time to
            // check.
            return await this.GetAsync<bool>("validar", "cdUsuario", cdUsuario, "idTipo", idTipo, "dtAcesso", dtAcesso);
        }
    }
}
