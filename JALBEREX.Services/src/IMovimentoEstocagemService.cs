/*
 * Declares two asynchronous storage-movement operations: reading a pallet's scheduling as a string
 * by barcode, and finishing a movement with a status.
 */
using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public interface IMovimentoEstocagemService
    {
        Task<string> RetornaAgendamentoPalete(int cdEmpresa, int cdFilial, string cdBarraPalete);
        Task FinalizarMovimentacao(int cdEmpresa, int cdFilial, int sqMovimento, int idStatus, string cdUsuario, string cdPrograma);
    }
}
