/*
 * Hands every equipment query straight to the injected repository without checks or changes. A
 * single equipment is found by company, branch and name, and lists are filtered by equipment type
 * or by platform. Whatever the repository returns, including null or an empty list, reaches the
 * caller as is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Equipment lookups; every member hands over to the repository.
    /// </summary>
    public class EquipamentoBusiness : BaseBusiness, IEquipamentoBusiness
    {
        /// <summary>
        /// Set once in the constructor; every method depends on it.
        /// </summary>
        private readonly IEquipamentoRepository EquipamentoRepository;

        public EquipamentoBusiness(IEquipamentoRepository equipamentoRepository)
        {
            this.EquipamentoRepository = equipamentoRepository;
        }

        public async Task<Equipamento> Consultar(int cdEmpresa, int cdFilial, string nmEquipamento)
        {
            return await EquipamentoRepository.Consultar(cdEmpresa, cdFilial, nmEquipamento);
        }

        public async Task<List<Equipamento>> Listar(int cdEmpresa, int cdFilial, int cdTipoEquipamento)
        {
            return await EquipamentoRepository.Listar(cdEmpresa, cdFilial, cdTipoEquipamento);
        }

        public async Task<List<Equipamento>> ListarPorPlataforma(int cdEmpresa, int cdFilial, int cdPlataforma)
        {
            return await EquipamentoRepository.ListarPorPlataforma(cdEmpresa, cdFilial, cdPlataforma);
        }
    }
}
