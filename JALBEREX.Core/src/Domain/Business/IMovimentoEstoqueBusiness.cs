/*
 * Declares two asynchronous inserts that both take a MovimentoEstoque: InserirMovimento and
 * InserirMovimentoPalete.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IMovimentoEstoqueBusiness
    {
        Task InserirMovimento(MovimentoEstoque movimento);
        Task InserirMovimentoPalete(MovimentoEstoque movimento);


    }
}
