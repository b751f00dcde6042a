/*
 * Declares asynchronous operations on pallet reservations against orders. It covers listing
 * reservations and reserved stock, checking a monthly control, and inserting, removing,
 * subtracting, re-dating, transferring and replacing reservations. Pallets are named by barcode
 * strings, and every write carries company, branch and the acting user code.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IReservaRepository
    {
        /// <summary>
        /// All three filters are nullable.
        /// </summary>
        Task<List<Reserva>> Listar(int? cdOrdemCgt, int? cdItemOrdemCgt, string cdBarraPalete);

        Task<List<EstoqueReserva>> ListarEstoque(int cdEmpresa, int cdFilial, string cdBarraPalete);

        Task<bool> VerificarControleMensalReserva(int cdOrdemCgt, int cdItem, string cdPrograma);

        /// <summary>
        /// Requires a validity date, while Excluir and Subtrair accept a null one.
        /// </summary>
        Task Inserir(int cdEmpresa, int cdFilial, string palete, DateTime dtOrigemValidade, long cdOrdemCgt, string cdUsuario);

        Task Excluir(int cdEmpresa, int cdFilial, string palete, DateTime? dtOrigemValidade, long cdOrdemCgt, string cdUsuario);

        Task Subtrair(int cdEmpresa, int cdFilial, string palete, DateTime? dtOrigemValidade, int qtVolume, long cdOrdemCgt, int cdItemOrdemCgt, string cdUsuario);

        /// <summary>
        /// The order code is an int here but a long in Inserir, Excluir and Subtrair, so callers
        /// may need to convert.
        /// </summary>
        Task AlterarData(int cdEmpresa, int cdFilial, string cdBarraPalete, DateTime dtOrigemValidade, int QtPecasVolume, int cdOrdemCgt, int primeiraData, string cdPrograma, string cdUsuario);

        /// <summary>
        /// Moves reservations from the origin barcode to the destination barcode; the order, order
        /// item and sequence are optional.
        /// </summary>
        Task TransferirReservas(int cdEmpresa, int cdFilial, string cdBarraPaleteDestino, string cdBarraPaleteOrigem, DateTime dtOrigemValidade, int qtPecasVolume, string cdUsuario, int? cdOrdemCgt, int? cdItemOrdemCgt, int? sequenciaCgt);

        Task SubstituirReservas(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdPrograma, string cdUsuario);
    }
}
