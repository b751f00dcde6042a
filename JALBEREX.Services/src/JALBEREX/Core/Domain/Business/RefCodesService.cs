/*
 * Lists the reference codes of one domain by forwarding rvDomain to the business layer, without a
 * transaction. It lives in the business namespace but derives from the services' base class.
 */
using System;
using System.Collections.Generic;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public class RefCodesService : BaseService, IRefCodesService
    {
        private IRefCodesBusiness RefCodesBusiness = null;

        public RefCodesService(IUnitOfWork unit, IRefCodesBusiness refCodesBusiness) : base(unit)
        {
            RefCodesBusiness = refCodesBusiness;
        }

        public async Task<IEnumerable<RefCodes>> Listar(string rvDomain)
        {
            return await RefCodesBusiness.Listar(rvDomain);
        }

    }
}
