/*
 * Implements IPainelOperacaoRemotoService over the paineloperacaoremoto resource. One read lists
 * panel DTOs by rule, and every other call posts a PainelOperacao entity to a named action.
 * Inserir and Agendar return a long, the two Consultar calls return a nullable date, and the rest
 * return nothing.
 */
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class PainelOperacaoRemotoProxy : ClientBase, IPainelOperacaoRemotoService
    {
        public PainelOperacaoRemotoProxy() : base(ClientConfig.BASEURL + "paineloperacaoremoto")
        {
        }

        public async Task<List<PainelOperacaoDTO>> ListarPorRegra(int cdEmpresa, int cdFilial, int cdRegra)
        {
            // These parameters go out as empresa, filial and regra rather than with the cd prefix
            // used by the other proxies.
            return await this.GetAsync<List<PainelOperacaoDTO>>("ListarPorRegra",
                "empresa", cdEmpresa,
                "filial", cdFilial,
                "regra", cdRegra);
        }

        /// <summary>
        /// The long returned is whatever the inserir action sends back for the new record.
        /// </summary>
        public async Task<long> Inserir(PainelOperacao painel)
        {
            return await this.PostAsync<long>(painel, "inserir");
        }

        public async Task Atualizar(PainelOperacao painel)
        {
            // The reply is typed as PainelOperacao but then discarded, since the method returns a
            // plain Task.
            await this.PostAsync<PainelOperacao>(painel, "atualizar");
        }

        public async Task<long> Agendar(PainelOperacao painel)
        {
            return await this.PostAsync<long>(painel, "agendar");
        }

        /// <summary>
        /// A query sent as a POST with the whole panel as the body; a null result means the server
        /// returned no date.
        /// </summary>
        public async Task<DateTime?> ConsultarPesagemFinal(PainelOperacao painel)
        {
            return await this.PostAsync<DateTime?>(painel, "ConsultarPesagemFinal");
        }

        public async Task<DateTime?> ConsultarBaixaContainer(PainelOperacao painel)
        {
            return await this.PostAsync<DateTime?>(painel, "ConsultarBaixaContainer");
        }

        public async Task Inativar(PainelOperacao painel)
        {
            await this.PostAsync<PainelOperacao>(painel, "inativar");
        }

        public async Task MoverRegra(PainelOperacao painel)
        {
            await this.PostAsync<PainelOperacao>(painel, "moverregra");
        }
    }
}
