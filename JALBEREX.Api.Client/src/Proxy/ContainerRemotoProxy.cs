/*
 * Sends the same container operations as the "container" proxy, with identical action names and
 * parameter pairs, to the "containerremoto" base address instead. Because it implements both
 * IContainerRemotoService and IContainerService, it can be supplied wherever a plain container
 * service is expected, switching the destination without changing callers.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;


namespace JALBEREX.Api.Client.Proxy
{
    public class ContainerRemotoProxy : ClientBase, IContainerRemotoService, IContainerService
    {
        /// <summary>
        /// Only this base address distinguishes it from ContainerProxy, whose method bodies are the
        /// same.
        /// </summary>
        public ContainerRemotoProxy() : base(ClientConfig.BASEURL + "containerremoto") { }

        public async Task AtualizarContainer(CadastroContainer cadastrar)
        {
            await this.PostAsync<CadastroContainer>(cadastrar, "cadastrar");
        }

        public async Task Enderecar(CntrEnderecamento enderecar)
        {
            await this.PostAsync<CntrEnderecamento>(enderecar, "enderecar");
        }

        public async Task InserirTemperatura(CntrTemperatuda temperatura)
        {
            await this.PostAsync<CntrEnderecamento>(temperatura, "temperatura");
        }

        public async Task<List<ContainerPatioDTO>> Listar(int cdEmpresa, int cdFilial)
        {
            return await this.GetAsync<List<ContainerPatioDTO>>("empresa", cdEmpresa, "filial", cdFilial);
        }

        public async Task<ContainerPatioDTO> Obter(int cdEmpresa, int cdFilial, string nrContainer)
        {
            return await this.GetAsync<ContainerPatioDTO>("empresa", cdEmpresa, "filial", cdFilial, "container", nrContainer);
        }
    }
}
