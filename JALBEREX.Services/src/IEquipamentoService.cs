/*
 * Declares the async equipment lookups: one piece of equipment by company, branch and name, and
 * the list tied to a platform.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de equipamento.
    /// </summary>
    public interface IEquipamentoService
    {
        Task<Equipamento> Consultar(int cdEmpresa, int cdFilial, string nmEquipamento);

        Task<List<Equipamento>> ListarPorPlataforma(int cdEmpresa, int cdFilial, int cdPlataforma);
    }
}
