/*
 * Looks up reservations and reserved stock by forwarding calls to IReservaBusiness, with no
 * transaction. The three Listar overloads all reach the same business method, and any filter a
 * caller leaves out is filled with null. The monthly reservation-control check is forwarded the
 * same way.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace JALBEREX.Services
{
    public class ReservaService : BaseService, IReservaService
    {
        readonly IReservaBusiness ReservaBusiness;

        public ReservaService(IUnitOfWork unit, IReservaBusiness business) : base(unit)
        {
            this.ReservaBusiness = business;
        }

        public async Task<List<Reserva>> Listar(int? cdOrdemCgt, int? cdItemOrdemCgt, string cdBarraPalete)
        {
            return await this.ReservaBusiness.Listar(cdOrdemCgt, cdItemOrdemCgt, cdBarraPalete);
        }

        public async Task<List<Reserva>> Listar(string cdBarraPalete)
        {
            // Only the pallet bar code filters here; ordem and item are both null.
            return await this.ReservaBusiness.Listar(null, null, cdBarraPalete);
        }

        /// <summary>
        /// The ordem is fixed here and the item is left null.
        /// </summary>
        public async Task<List<Reserva>> Listar(int cdOrdemCgt, string cdBarraPalete)
        {
            return await this.ReservaBusiness.Listar(cdOrdemCgt, null, cdBarraPalete);
        }

        public async Task<List<EstoqueReserva>> ListarEstoque(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await this.ReservaBusiness.ListarEstoque(cdEmpresa, cdFilial, cdBarraPalete);
        }

        public async Task<bool> VerificarControleMensalReserva(int cdOrdemCgt, int cdItem, string cdPrograma)
        {
            return await this.ReservaBusiness.VerificarControleMensalReserva(cdOrdemCgt, cdItem, cdPrograma);
        }
    }
}
