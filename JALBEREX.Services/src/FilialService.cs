/*
 * Looks up a single branch by company and branch code, forwarding the call to the injected
 * IFilialBusiness without opening a transaction.
 */
using System;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;

namespace JALBEREX.Services
{
    public class FilialService : BaseService, IFilialService
    {
        private IFilialBusiness FilialBusiness;

        public FilialService(IUnitOfWork unit, IFilialBusiness filialBusiness)
            : base(unit)
        {
            FilialBusiness = filialBusiness;
        }

        public async Task<IFilial> Obter(int cdEmpresa, int cdFilial)
        {
            return await FilialBusiness.Obter(cdEmpresa, cdFilial);
        }
    }
}
