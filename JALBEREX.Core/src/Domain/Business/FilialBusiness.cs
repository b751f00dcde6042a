/*
 * Fetches one branch by company and branch codes through the repository and returns it as IFilial,
 * or whatever the repository yields when none exists.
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
    /// Branch lookup.
    /// </summary>
    public class FilialBusiness : BaseBusiness, IFilialBusiness
    {
        /// <summary>
        /// Injected once; the only dependency.
        /// </summary>
        private readonly IFilialRepository FilialRepository;

        public FilialBusiness(IFilialRepository filialRepository)
        {
            this.FilialRepository = filialRepository;
        }

        public async Task<IFilial> Obter(int cdEmpresa, int cdFilial)
        {
            return await FilialRepository.Obter(cdEmpresa, cdFilial);
        }
    }
}
