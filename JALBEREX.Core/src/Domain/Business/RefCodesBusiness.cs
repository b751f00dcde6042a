/*
 * Returns the reference codes of one domain by passing rvDomain straight to the repository, with
 * no checks or filtering of its own.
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
    /// Reference code lookup.
    /// </summary>
    public class RefCodesBusiness : BaseBusiness, IRefCodesBusiness
    {
        private readonly IRefCodesRepository RefCodesRepository;

        public RefCodesBusiness(IRefCodesRepository refCodesRepository)
        {
            this.RefCodesRepository = refCodesRepository;
        }

        public async Task<IEnumerable<RefCodes>> Listar(string rvDomain)
        {
            // Whatever the repository returns for the domain, an empty sequence included, is
            // handed back unchanged.
            return await RefCodesRepository.Listar(rvDomain);
        }
    }
}
