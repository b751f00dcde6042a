/*
 * Serves the yard containers of a company and branch, given as cdEmpresa and cdFilial. It lets
 * callers look up a container by number, list containers, update registrations, record and update
 * movements, assign addresses and store temperature readings. The class keeps no state beyond its
 * repository and adds no checks of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Yard containers; every member hands over to the repository.
    /// </summary>
    public class ContainerBusiness : BaseBusiness, IContainerBusiness
    {
        /// <summary>
        /// The only dependency; every method passes its arguments to it without change.
        /// </summary>
        private readonly IContainerRepository ContainerRepository;

        public ContainerBusiness(IContainerRepository containerRepository)
        {
            this.ContainerRepository = containerRepository;
        }

        public async Task<ContainerPatioDTO> Obter(int cdEmpresa, int cdFilial, string nrContainer)
        {
            return await ContainerRepository.Obter(cdEmpresa, cdFilial, nrContainer);
        }

        public async Task<List<ContainerPatioDTO>> Listar(int cdEmpresa, int cdFilial)
        {
            return await ContainerRepository.Listar(cdEmpresa, cdFilial);
        }

        public async Task AtualizarContainer(CadastroContainer container)
        {
            await ContainerRepository.AtualizarContainer(container);
        }

        /// <summary>
        /// Returns the movement that the repository hands back, not necessarily the instance passed
        /// in.
        /// </summary>
        public async Task<ContainerMovimento> InserirMovimento(ContainerMovimento cntrMvt)
        {
            return await ContainerRepository.InserirMovimento(cntrMvt);
        }

        /// <summary>
        /// Updates a movement that already exists; use InserirMovimento to create a new one.
        /// </summary>
        public async Task AtualizarMovimento(ContainerMovimento cntrMvt)
        {
            await ContainerRepository.AtualizarMovimento(cntrMvt);
        }

        public async Task Enderecar(CntrEnderecamento enderecar)
        {
            await ContainerRepository.Enderecar(enderecar);
        }

        public async Task InserirTemperatura(CntrTemperatuda temperatura)
        {
            await ContainerRepository.InserirTemperatura(temperatura);
        }
    }
}
