/*
 * Declares an asynchronous contract that reads Equipamento records: one by name, or lists for a
 * company and branch filtered by equipment type or by platform.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IEquipamentoBusiness
    {
        Task<Equipamento> Consultar(int cdEmpresa, int cdFilial, string nmEquipamento);
        Task<List<Equipamento>> Listar(int cdEmpresa, int cdFilial, int cdTipoEquipamento);
        Task<List<Equipamento>> ListarPorPlataforma(int cdEmpresa, int cdFilial, int cdPlataforma);
    }
}
