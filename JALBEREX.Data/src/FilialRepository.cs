/*
 * Loads one branch record for a company and branch code from a stored procedure that returns a
 * cursor, and returns it as an IFilial.
 */
using JALBEREX.Core.RepositoryContract;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Common.ORM;
using JALBEREX.Common;

namespace JALBEREX.Data
{
    public class FilialRepository : BaseRepository, IFilialRepository
    {
        /// <summary>
        /// Holds the stored procedure name passed to ORM.Load, not SQL text, despite the SQL prefix
        /// in its name.
        /// </summary>
        const string SQLSelectFilial = "JALBEREX7522.PrcRetornaFilial";

        public FilialRepository(JALBEREX.Common.IORM orm, JALBEREXEnvironment env) : base(orm, env)
        {
        }

        public async Task<JALBEREX.Common.IFilial> Obter(int cdEmpresa, int cdFilial)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);

                const string refCursor = "o_cRefCursor";
                // Callers receive the Filial object that Load produces, typed only as IFilial.
                return this.ORM.Load<Filial>(SQLSelectFilial, parameters, refCursor);

            });
        }
    }
}
