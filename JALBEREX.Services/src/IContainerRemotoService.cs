/*
 * Declares the asynchronous container contract, with reads by company, branch and container number
 * plus writes for registration, addressing and temperature. Its members match IContainerService
 * one for one.
 */
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de container remoto.
    /// </summary>
    public interface IContainerRemotoService
    {
        /// <summary>
        /// Lookup is by company, branch and the container number as a string.
        /// </summary>
        Task<ContainerPatioDTO> Obter(int cdEmpresa, int cdFilial, string nrContainer);

        Task<List<ContainerPatioDTO>> Listar(int cdEmpresa, int cdFilial);

        Task AtualizarContainer(CadastroContainer container);

        Task Enderecar(CntrEnderecamento enderecar);

        Task InserirTemperatura(CntrTemperatuda temperatura);
    }
}
