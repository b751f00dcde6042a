/*
 * Client for the "refcodes" resource, whose single call fetches the RefCodes entries for a given
 * domain.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class RefCodesProxy : ClientBase, IRefCodesService
    {
        public RefCodesProxy()
            : base(ClientConfig.BASEURL + "refcodes")
        {

        }

        /// <summary>
        /// Unlike most calls in these proxies, no action name comes before the rvDomain pair.
        /// </summary>
        public async Task<IEnumerable<RefCodes>> Listar(string rvDomain)
        {
            return await GetAsync<IEnumerable<RefCodes>>("rvDomain", rvDomain);
        }
    }
}
