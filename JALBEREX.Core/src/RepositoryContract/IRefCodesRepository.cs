/*
 * Declares one asynchronous listing of reference codes filtered by a domain string.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IRefCodesRepository
    {
        Task<IEnumerable<RefCodes>> Listar(string rvDomain);
    }
}
