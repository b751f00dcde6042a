/*
 * Declares an asynchronous contract that reads ContainerPatioDTO records, one by nrContainer or
 * all for a company and branch. It also writes container data, movements, addressing and
 * temperature entities.
 */
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IContainerBusiness
    {
        Task<ContainerPatioDTO> Obter(int cdEmpresa, int cdFilial, string nrContainer);
        Task<List<ContainerPatioDTO>> Listar(int cdEmpresa, int cdFilial);
        Task AtualizarContainer(CadastroContainer container);
        /// <summary>
        /// InserirMovimento hands back a ContainerMovimento, while AtualizarMovimento returns
        /// nothing.
        /// </summary>
        Task<ContainerMovimento> InserirMovimento(ContainerMovimento cntrMvt);
        Task AtualizarMovimento(ContainerMovimento cntrMvt);
        Task Enderecar(CntrEnderecamento enderecar);
        Task InserirTemperatura(CntrTemperatuda temperatura);
    }
}
