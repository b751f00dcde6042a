/*
 * Loads the reference code entries for one domain name through the PrcListaRefCodes procedure. The
 * call runs on the thread pool, and rows from the procedure's o_cRefCursor output come back as
 * RefCodes.
 */
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Data
{
    public class RefCodesRepository : BaseRepository, IRefCodesRepository
    {
        private const string SQLSelectRefCodes = "JALBEREX7522.PrcListaRefCodes";

        public RefCodesRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env)
        {

        }

        /// <summary>
        /// rvDomain is bound as p_domain; the list is returned as IEnumerable.
        /// </summary>
        public async Task<IEnumerable<RefCodes>> Listar(string rvDomain)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_domain", rvDomain }
                };

                string refCursor = "o_cRefCursor";

                return ORM.LoadList<RefCodes>(SQLSelectRefCodes, parameters, refCursor, true);
            });
        }
    }

}
