/*
 * Calls the loading-order generation endpoints. Reads and lists use GET, and insert and update use
 * POST with the GeracaoOC object as JSON. The remaining actions POST with no body and every
 * argument in the query string. Each method awaits ClientBase, so a failing call throws the
 * server's message as a JALBEREXException.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    /// <summary>
    /// Loading-order generation calls under the "geracaooc" route.
    /// </summary>
    public class GeracaoOcProxy : ClientBase, IGeracaoOcService
    {
        public GeracaoOcProxy() : base(ClientConfig.BASEURL + "geracaooc")
        {
        }

        public async Task<GeracaoOC> ObterGeracaoOC(int cdEmpresa, int cdFilial, int seqOc)
        {
            return await this.GetAsync<GeracaoOC>("obter_geracao_oc", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "seqOc", seqOc);
        }

        public async Task<GeracaoOCDTO> Listar(int cdEmpresa, int cdFilial, int situacao, DateTime? dtInicio, DateTime? dtFim)
        {
            // situacao is always sent; dtInicio or dtFim is left out when null and otherwise goes
            // as yyyy-MM-ddTHH:mm:ss.
            return await this.GetAsync<GeracaoOCDTO>("listar", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "situacao", situacao, "dtInicio", dtInicio, "dtFim", dtFim);
        }

        public async Task<int> InserirGeracaoOC(GeracaoOC geracaoOC)
        {
            // The int in the response body is returned; an empty body yields 0.
            return await this.PostAsync<int>(geracaoOC, "inserir_geracao_oc");
        }

        public async Task AtualizarGeracaoOC(GeracaoOC oc)
        {
            await this.PostAsync<object>(oc, "atualizar_geracao_oc");
        }

        public async Task ReabrirOCFinalizada(int cdEmpresa, int cdFilial, int seqOC, string usuario)
        {
            // With a null body the POST carries no content. E.g. cdEmpresa 1, cdFilial 2, seqOC 3
            // and usuario u give a URL ending in
            // geracaooc/reabrir_oc_finalizada?cdEmpresa=1&cdFilial=2&seqOC=3&usuario=u.
            await this.PostAsync<object>(null, "reabrir_oc_finalizada", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "seqOC", seqOC, "usuario", usuario);
        }

        public async Task FinalizarGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string usuario)
        {
            await this.PostAsync<object>(null, "finalizar_geracao_oc", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "seqOC", seqOC, "usuario", usuario);
        }

        public async Task CancelarGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, int plataforma, string programa, string usuario)
        {
            await this.PostAsync<object>(null, "cancelar_geracao_oc", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "seqOC", seqOC, "plataforma", plataforma, "programa", programa, "usuario", usuario);
        }

        public async Task EmbarcarPaleteGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string palete, int? posicao, int plataforma, string tipo, bool imprimirEndereco, string programa, string usuario)
        {
            // A null posicao is dropped from the query; imprimirEndereco goes as true or false in
            // lower case.
            await this.PostAsync<object>(null, "embarcar_palete_geracao_oc", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "seqOC", seqOC, "palete", palete, "posicao", posicao, "plataforma", plataforma, "tipo", tipo, "imprimirEndereco", imprimirEndereco, "programa", programa, "usuario", usuario);
        }

        public async Task DesembarcarPaleteGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string palete, int plataforma, string programa, string usuario)
        {
            await this.PostAsync<object>(null, "desembarcar_palete_geracao_oc", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "seqOC", seqOC, "palete", palete, "plataforma", plataforma, "programa", programa, "usuario", usuario);
        }
    }
}
