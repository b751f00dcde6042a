/*
 * Reads and changes the stock reservations held by loading orders, keyed by pallet barcode. Most
 * methods pass straight to the reservation repository. The overloads of Listar only fix which
 * filters are null. AlterarData is the one method with logic of its own: it splits the transferred
 * boxes by origin date and issues one repository call per date.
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
    /// Stock reservations of loading orders.
    /// </summary>
    public class ReservaBusiness : BaseBusiness, IReservaBusiness
    {
        private readonly IReservaRepository ReservaRepository;

        public ReservaBusiness(IReservaRepository reservaRepository)
        {
            this.ReservaRepository = reservaRepository;
        }

        public async Task<List<Reserva>> Listar(int? cdOrdemCgt, int? cdItemOrdemCgt, string cdBarraPalete)
        {
            return await ReservaRepository.Listar(cdOrdemCgt, cdItemOrdemCgt, cdBarraPalete);
        }

        public async Task<List<Reserva>> Listar(string cdBarraPalete)
        {
            // Filters by pallet alone: order and item are passed as null.
            return await ReservaRepository.Listar(null, null, cdBarraPalete);
        }

        public async Task<List<Reserva>> Listar(int cdOrdemCgt, string cdBarraPalete)
        {
            // Filters by order and pallet, with the item left null.
            return await ReservaRepository.Listar(cdOrdemCgt, null, cdBarraPalete);
        }

        public async Task<List<EstoqueReserva>> ListarEstoque(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await ReservaRepository.ListarEstoque(cdEmpresa, cdFilial, cdBarraPalete);
        }

        public async Task<bool> VerificarControleMensalReserva(int cdOrdemCgt, int cdItem, string cdPrograma)
        {
            return await ReservaRepository.VerificarControleMensalReserva(cdOrdemCgt, cdItem, cdPrograma);
        }

        public async Task Inserir(int cdEmpresa, int cdFilial, string palete, DateTime dtOrigemValidade, long cdOrdemCgt, string cdUsuario)
        {
            await ReservaRepository.Inserir(cdEmpresa, cdFilial, palete, dtOrigemValidade, cdOrdemCgt, cdUsuario);
        }

        public async Task Excluir(int cdEmpresa, int cdFilial, string palete, DateTime? dtOrigemValidade, long cdOrdemCgt, string cdUsuario)
        {
            await ReservaRepository.Excluir(cdEmpresa, cdFilial, palete, dtOrigemValidade, cdOrdemCgt, cdUsuario);
        }

        /// <summary>
        /// The volume and the order item are passed through unchecked, so any limit on subtracting
        /// more than is reserved rests with the repository.
        /// </summary>
        public async Task Subtrair(int cdEmpresa, int cdFilial, string palete, DateTime? dtOrigemValidade, int qtVolume, long cdOrdemCgt , int cdItemOrdemCgt, string cdUsuario)
        {
            await ReservaRepository.Subtrair(cdEmpresa, cdFilial, palete, dtOrigemValidade, qtVolume, cdOrdemCgt, cdItemOrdemCgt, cdUsuario);
        }

        public async Task AlterarData(int empresa, int filial, string palete, List<ControleEstoque> lstTransferir, int ordemCgt, int? itemOrdemCgt, string programa, string usuario)
        {
            // One call per origin date of the transferred boxes; the first date is flagged for the procedure.
            var primeiraData = 1;
            // Groups come out in the order their dates first appear in the list. For example,
            // boxes dated D1 (10 pieces), D1 (5) and D2 (8) make two calls: D1 with 15 and flag 1,
            // then D2 with 8 and flag 0. An empty list makes no call.
            foreach (var grupo in lstTransferir.GroupBy(x => x.DtOrigemValidade))
            {
                // The quantity sent is the sum of QtPecasVolume over the boxes sharing that origin
                // date.
                await ReservaRepository.AlterarData(empresa, filial, palete, grupo.Key, grupo.Sum(x => x.QtPecasVolume), ordemCgt, primeiraData, programa, usuario);
                primeiraData = 0;
            }
        }

        public async Task TransferirReservas(int cdEmpresa, int cdFilial, string cdBarraPaleteDestino, string cdBarraPaleteOrigem, DateTime dtOrigemValidade, int qtPecasVolume, string cdUsuario, int? cdOrdemCgt, int? cdItemOrdemCgt, int? sequenciaCgt)
        {
            // The origin date and piece count are passed unchanged; order, item and sequence may
            // be null.
            await ReservaRepository.TransferirReservas(cdEmpresa, cdFilial, cdBarraPaleteDestino, cdBarraPaleteOrigem, dtOrigemValidade, qtPecasVolume, cdUsuario, cdOrdemCgt, cdItemOrdemCgt, sequenciaCgt);
        }

        public async Task SubstituirReservas(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdPrograma, string cdUsuario)
        {
            await ReservaRepository.SubstituirReservas(cdEmpresa, cdFilial, cdBarraPalete, cdPrograma, cdUsuario);
        }
    }
}
