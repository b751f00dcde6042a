/*
 * Client for the "system" resource that requests a date through its "data" action.
 */
using JALBEREX.Common;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class SystemProxy : ClientBase, ISystemService
    {
        public SystemProxy()
            : base(ClientConfig.BASEURL + "system")
        {
              
        }

        /// <summary>
        /// The date comes from the server reply, not from the local clock.
        /// </summary>
        public async Task<DateTime> GetDate()
        {
            return await GetAsync<DateTime>("data");
        }
    }
}
