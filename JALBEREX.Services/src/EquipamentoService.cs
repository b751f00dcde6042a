/*
 * Looks up equipment for a company and branch by forwarding each call directly to
 * IEquipamentoBusiness. It returns one record found by name, or a list filtered by equipment type
 * or by platform. No method here begins or commits a transaction on the unit of work.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public class EquipamentoService : BaseService, IEquipamentoService
    {
        private readonly IEquipamentoBusiness Business;

        public EquipamentoService(IUnitOfWork unit, IEquipamentoBusiness business) : base(unit)
        {
            this.Business = business;
        }

        public async Task<Equipamento> Consultar(int cdEmpresa, int cdFilial, string nmEquipamento)
        {
            return await Business.Consultar(cdEmpresa, cdFilial, nmEquipamento);
        }
        /// <summary>
        /// cdTipoEquipamento filters this list, while ListarPorPlataforma below filters by platform
        /// code instead.
        /// </summary>
        public async Task<List<Equipamento>> Listar(int cdEmpresa, int cdFilial, int cdTipoEquipamento)
        {
            return await Business.Listar(cdEmpresa, cdFilial, cdTipoEquipamento);
        }
        public async Task<List<Equipamento>> ListarPorPlataforma(int cdEmpresa, int cdFilial, int cdPlataforma)
        {
            return await Business.ListarPorPlataforma(cdEmpresa, cdFilial, cdPlataforma);

        }
    }
}
