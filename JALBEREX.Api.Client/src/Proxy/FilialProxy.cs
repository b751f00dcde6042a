/*
 * Fetches one branch by company and branch code from the "filial" address, passing the two codes
 * to GetAsync without names; the concrete Filial it reads is returned typed as IFilial.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class FilialProxy : ClientBase, IFilialService
    {
        public FilialProxy() : base(ClientConfig.BASEURL + "filial") { }

        public async Task<IFilial> Obter(int cdEmpresa, int cdFilial)
        {
            return await this.GetAsync<Filial>(cdEmpresa, cdFilial);
        }
    }
}
