/*
 * Client-side implementation of IEmbarqueLiberadoService over the embarqueliberado route,
 * forwarding each call as one GET or POST through ClientBase with the action name followed by
 * alternating name and value pairs. Reads return lists of inspection flows, inspection data,
 * items, item values and photos, while every write posts a null body and carries each field as a
 * named value.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    /// <summary>
    /// Proxy for the "embarqueliberado" route.
    /// </summary>
    public class EmbarqueLiberadoProxy : ClientBase, IEmbarqueLiberadoService
    {
        public EmbarqueLiberadoProxy() : base(ClientConfig.BASEURL + "embarqueliberado") { }

        public async Task<List<EmbarqueLiberadoFluxo>> ListarFluxoInspecao()
        {
            return await this.GetAsync<List<EmbarqueLiberadoFluxo>>("listar_fluxo_inspecao");
        }

        /// <summary>
        /// idStatus and cdFluxo default to 0 and the dates to null, and these are plain values
        /// passed on to GetAsync. The server, not this method, decides whether 0 or null means no
        /// filter, and callers through the interface get the interface's own defaults.
        /// </summary>
        public async Task<List<DadosInspecao>> ListarDadosInspecao(int cdOrdemCgt, int cdEmpresa, int cdFilial, int idStatus = 0, int cdFluxo = 0, DateTime? dtInicio = null, DateTime? dtFim = null)
        {
            return await this.GetAsync<List<DadosInspecao>>("listar_dados_inspecao", "cdOrdemCgt", cdOrdemCgt, "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "idStatus", idStatus, "cdFluxo", cdFluxo, "dtInicio", dtInicio, "dtFim", dtFim);
        }

        public async Task<List<ItemInspecaoOC>> ListarItensInspecao(int fluxo, int cdEmpresa, int cdFilial, int cdOrdemCgt)
        {
            return await this.GetAsync<List<ItemInspecaoOC>>("listar_itens_inspecao", "fluxo", fluxo, "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt);
        }

        public async Task<List<EmbarqueLiberadoItemValor>> ListarValorItens(int id)
        {
            return await this.GetAsync<List<EmbarqueLiberadoItemValor>>("listar_valor_itens", "id", id);
        }

        public async Task<List<EmbarqueLiberadoFotos>> ListarFotos(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem)
        {
            return await this.GetAsync<List<EmbarqueLiberadoFotos>>("listar_fotos", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt, "cdFluxo", cdFluxo, "cdItem", cdItem);
        }

        /// <summary>
        /// Every field goes as a named value on a POST with a null body, including the free-text
        /// observation and the optional inspection date.
        /// </summary>
        public async Task Salvar(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int idStatus, string dsObservacao, string cdUsuario, DateTime? dtInspecao = null)
        {
            await this.PostAsync<object>(null, "salvar", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt, "cdFluxo", cdFluxo, "idStatus", idStatus, "dsObservacao", dsObservacao, "cdUsuario", cdUsuario, "dtInspecao", dtInspecao);
        }

        /// <summary>
        /// Both a creating and an updating user are sent, under the literals "cdUsuarioCricao" and
        /// "cdUsuarioAtualizacao", together with the program code.
        /// </summary>
        public async Task SalvarItem(int cdEmpresa, int cdFilial, int cdOrdemCgt, int idFluxo, int cdItem, string descricao, int sequencia, string dsObservacao, string cdUsuarioCricao, string cdUsuarioAtualizacao, string cdPrograma)
        {
            await this.PostAsync<object>(null, "salvar_item", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt, "idFluxo", idFluxo, "cdItem", cdItem, "descricao", descricao, "sequencia", sequencia, "dsObservacao", dsObservacao, "cdUsuarioCricao", cdUsuarioCricao, "cdUsuarioAtualizacao", cdUsuarioAtualizacao, "cdPrograma", cdPrograma);
        }

        /// <summary>
        /// Only key fields, the user and the ext value are sent with a null body, so no image data
        /// travels in this call; the returned string is whatever the server gives back.
        /// </summary>
        public async Task<string> InserirFoto(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem, string cdUsuario, string ext)
        {
            return await this.PostAsync<string>(null, "inserir_foto", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt, "cdFluxo", cdFluxo, "cdItem", cdItem, "cdUsuario", cdUsuario, "ext", ext);
        }

        /// <summary>
        /// A photo is singled out by the same key fields ListarFotos takes plus its sequencia.
        /// </summary>
        public async Task ExcluirFoto(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem, int sequencia)
        {
            await this.PostAsync<object>(null, "excluir_foto", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt, "cdFluxo", cdFluxo, "cdItem", cdItem, "sequencia", sequencia);
        }
    }
}
