/*
 * Supplies a date from ISystemBusiness.GetDate and passes it through unchanged, with no
 * transaction; which clock the date comes from is decided by the business layer.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public class SystemService : BaseService, ISystemService
    {
        readonly ISystemBusiness SystemBusiness;

        public SystemService(IUnitOfWork unit, ISystemBusiness business) : base(unit)
        {
            this.SystemBusiness = business;
        }

        public async Task<DateTime> GetDate()
        {
            return await this.SystemBusiness.GetDate();
        }
    }
}
