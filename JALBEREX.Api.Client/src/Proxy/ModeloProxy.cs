/*
 * Sends one POST to the modelo route, with no body and the two codes in the query string.
 */
using JALBEREX.Services;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    /// <summary>
    /// Model-service call under the "modelo" route.
    /// </summary>
    public class ModeloProxy : ClientBase, IModeloService
    {
        public ModeloProxy() : base(ClientConfig.BASEURL + "modelo")
        {
        }

        public async Task InserirComTransacao(string cdPrograma, string cdUsuario)
        {
            // A null cdPrograma or cdUsuario is left out of the query rather than sent empty.
            await this.PostAsync<object>(null, "inserir_com_transacao", "cdPrograma", cdPrograma, "cdUsuario", cdUsuario);
        }
    }
}
