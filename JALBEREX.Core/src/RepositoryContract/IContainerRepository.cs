/*
 * Declares asynchronous container operations. The reads return ContainerPatioDTO from the DTO
 * namespace, while the writes take entity types.
 */
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IContainerRepository
    {
        Task<ContainerPatioDTO> Obter(int cdEmpresa, int cdFilial, string nrContainer);
        Task<List<ContainerPatioDTO>> Listar(int cdEmpresa, int cdFilial);
        Task AtualizarContainer(CadastroContainer container);
        /// <summary>
        /// Returns a ContainerMovimento, unlike AtualizarMovimento, so callers can use the returned
        /// object instead of the one they passed in.
        /// </summary>
        Task<ContainerMovimento> InserirMovimento(ContainerMovimento cntrMvt);
        Task AtualizarMovimento(ContainerMovimento cntrMvt);
        Task Enderecar(CntrEnderecamento enderecar);
        Task InserirTemperatura(CntrTemperatuda temperatura);
    }
}
