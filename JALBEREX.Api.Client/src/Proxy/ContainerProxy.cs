/*
 * Client proxy that implements IContainerService by sending container operations to the
 * "container" address through ClientBase. Writes (registration, addressing, temperature) are POSTs
 * whose entity is the request body and whose string names the action; reads are GETs keyed by
 * company and branch, plus the container number when a single record is wanted.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using JALBEREX.Services;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.DTO;

namespace JALBEREX.Api.Client.Proxy
{
    public class ContainerProxy : ClientBase, IContainerService
    {
        public ContainerProxy() : base(ClientConfig.BASEURL + "container") { }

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

        /// <summary>
        /// Obter differs from Listar only by the extra "container" pair, and it deserializes a
        /// single ContainerPatioDTO instead of a list.
        /// </summary>
        public async Task<ContainerPatioDTO> Obter(int cdEmpresa, int cdFilial, string nrContainer)
        {
            return await this.GetAsync<ContainerPatioDTO>("empresa", cdEmpresa, "filial", cdFilial, "container", nrContainer);
        }

        public async Task<List<ContainerPatioDTO>> Listar(int cdEmpresa, int cdFilial)
        {
            return await this.GetAsync<List<ContainerPatioDTO>>("empresa", cdEmpresa, "filial", cdFilial);
        }
    }
}
