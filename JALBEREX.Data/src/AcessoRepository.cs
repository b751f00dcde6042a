/*
 * Records and reads users' access timestamps in the database through the injected ORM. Inserir
 * runs a stored procedure whose output parameter supplies the new access date, and ObterUltimo
 * evaluates a scalar function selected from dual. Both wrap the synchronous ORM calls in Task.Run
 * so callers can await them.
 */
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.RepositoryContract;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace JALBEREX.Data
{
    public class AcessoRepository : BaseRepository, IAcessoRepository
    {
        /// <summary>
        /// The bind placeholders are named p_cd_usuario and p_id_tipo, the same names ObterUltimo's
        /// parameter dictionary supplies.
        /// </summary>
        private const string SQLFunObterUltimoAcesso =
            "select JALBEREX7522.FunObterUltimoAcesso(:p_cd_usuario, :p_id_tipo) from dual";

        public AcessoRepository(IORM orm, JALBEREXEnvironment env)
            : base(orm, env)
        {
        }

        #region [ IAcessoRepository ]
        public async Task<DateTime> Inserir(string cdUsuario, string idTipo)
        {
            return await Task.Run(() =>
            {
                // Hydrate parameters
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "p_cd_usuario", cdUsuario },
                    { "p_id_tipo", idTipo }
                };
                // The output entry starts as DateTime.MinValue. Execute is given this dictionary,
                // and the code then reads the same key back, so if the entry is unchanged, Inserir
                // returns DateTime.MinValue.
                Dictionary<string, object> returnParameters = new Dictionary<string, object>()
                {
                    { "p_dt_acesso", DateTime.MinValue }
                };

                // Execute method
                ORM.Execute(
                    "JALBEREX7522.PrcInserirAcesso",
                    parameters,
                    returnParameters,
                    CommandType.StoredProcedure
                    );

                // Get return value
                return Convert.ToDateTime(returnParameters["p_dt_acesso"]); 
            });
        }

        /// <summary>
        /// The scalar is requested as DateTime?, so the signature can return null instead of a
        /// default date.
        /// </summary>
        public async Task<DateTime?> ObterUltimo(string cdUsuario, string idTipo)
        {
            return await Task.Run(() =>
            {
                // Hydrate parameters
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                    {
                        { "p_cd_usuario", cdUsuario },
                        { "p_id_tipo", idTipo }
                    };

                // Execute method and return value
                return ORM.ExecuteScalar<DateTime?>(SQLFunObterUltimoAcesso, parameters);
            });
        }
        #endregion
    }
}
