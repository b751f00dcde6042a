/*
 * Fetches a supplier name by nrSif and environment variables from the cadastro resource of the
 * HTTP API.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class CadastroProxy : ClientBase, ICadastroService
    {
        public CadastroProxy() : base($"{ClientConfig.BASEURL}cadastro") { }

        public async Task<string> RetornarNomeFornecedor(int nrSif)
        {
            return await this.GetAsync<string>("nome_fornecedor", "nrSif", nrSif);
        }

        /// <summary>
        /// cdVariavel is a long and goes out unchanged as the only pair.
        /// </summary>
        public async Task<VariavelAmbiente> ConsultarVariavelAmbiente(long cdVariavel)
        {
            return await this.GetAsync<VariavelAmbiente>("variavel_ambiente", "cdVariavel", cdVariavel);
        }

        /// <summary>
        /// Shares the "variavel_ambiente" leading string with ConsultarVariavelAmbiente but sends
        /// no cdVariavel pair, and asks for a list instead of a single VariavelAmbiente.
        /// </summary>
        public async Task<List<VariavelAmbiente>> ListarVariaveisAmbiente()
        {
            return await this.GetAsync<List<VariavelAmbiente>>("variavel_ambiente");
        }
    }
}
