/*
 * Declares reservation lookups. Three Listar overloads filter by pallet barcode alone, by order
 * plus pallet, or by optional order and order item with a pallet. Other members return a pallet's
 * stock reservations and run a monthly-control check.
 */
using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de reserva.
    /// </summary>
    public interface IReservaService
    {
        Task<List<Reserva>> Listar(int? cdOrdemCgt, int? cdItemOrdemCgt, string cdBarraPalete);

        Task<List<Reserva>> Listar(string cdBarraPalete);

        Task<List<Reserva>> Listar(int cdOrdemCgt, string cdBarraPalete);

        Task<List<EstoqueReserva>> ListarEstoque(int cdEmpresa, int cdFilial, string cdBarraPalete);

        Task<bool> VerificarControleMensalReserva(int cdOrdemCgt, int cdItem, string cdPrograma);
    }
}
