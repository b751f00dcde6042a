/*
 * Declares a single asynchronous insert for a Log entity.
 */
using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface ILogRepository
    {
        Task Inserir(Log log);
    }
}
