/*
 * Declares two asynchronous inserts of a MovimentoEstoque: a plain movement and a pallet movement.
 */
using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IMovimentoEstoqueRepository
    {
        Task InserirMovimento(MovimentoEstoque movimento);
        Task InserirMovimentoPalete(MovimentoEstoque movimento);
    }
}
