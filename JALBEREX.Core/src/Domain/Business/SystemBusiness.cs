/*
 * Returns the date and time read through the server date repository, with no change, rounding or
 * time-zone handling here.
 */
using System;
using System.Threading.Tasks;
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// The server's date.
    /// </summary>
    public class SystemBusiness : BaseBusiness, ISystemBusiness
    {
        private readonly IServerDateRepository ServerDateRepository;

        public SystemBusiness(IServerDateRepository serverDateRepository)
        {
            this.ServerDateRepository = serverDateRepository;
        }

        /// <summary>
        /// Awaits the repository and returns its value as it comes.
        /// </summary>
        public async Task<DateTime> GetDate()
        {
            return await ServerDateRepository.GetDate();
        }
    }
}
