/*
 * Declares three asynchronous equipment reads. Consultar returns one Equipamento for an
 * nmEquipamento string, while Listar and ListarPorPlataforma return lists for a cdTipoEquipamento
 * or cdPlataforma value.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IEquipamentoRepository
    {
        Task<Equipamento> Consultar(int cdEmpresa, int cdFilial, string nmEquipamento);
        Task<List<Equipamento>> Listar(int cdEmpresa, int cdFilial, int cdTipoEquipamento);
        Task<List<Equipamento>> ListarPorPlataforma(int cdEmpresa, int cdFilial, int cdPlataforma);
    }
}
