/*
 * Calls Oracle package functions and stored procedures that check production data (slaughter date,
 * production date, shift), generate an internal lot number and load a production-plan summary.
 * Each public method builds a dictionary whose keys match the bind variable names in its SQL text
 * or procedure, then runs the blocking ORM call inside Task.Run so callers can await it. The
 * methods share no state besides the ORM inherited from BaseRepository, and nothing in this class
 * ties one call to another.
 */
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JALBEREX.Data
{
    /// <summary>
    /// Each method here is a thin async wrapper: parameters in, one ORM call, the database result
    /// handed back unchanged with no checks or conversion in C#.
    /// </summary>
    public class ProducaoRepository : BaseRepository, IProducaoRepository
    {
        #region Funcoes
        /// <summary>
        /// Each function query selects a single value from Oracle's one-row dual table. The
        /// colon-prefixed names are bind variables, filled from dictionary keys written without the
        /// colon, so renaming a key without renaming its bind breaks the call.
        /// </summary>
        private const string SQLFunValidarDataAbate = "select JALBEREX7521.FunValidaDataAbate(:p_cd_empresa, :p_cd_filial, :p_dt_abate) from dual";

        private const string SQLFunValidarDataProducao = "select JALBEREX7521.FunValidaDataProducao(:p_cd_empresa, :p_cd_filial, :p_dataproducao, :p_plantafabril) from dual";

        /// <summary>
        /// Ten bind variables; GerarLoteInterno supplies a key for every one, including the three
        /// that may hold null.
        /// </summary>
        private const string SQLFunGerarLoteInterno = "select JALBEREX7521.FunGeraLote(:p_cd_empresa, :p_cd_filial, :p_dt_inicio_validade, :p_dt_producao, :p_turno, :p_cd_item, :p_cd_martelo, :p_cd_ordem_producao, :p_nr_sif, :p_lote_producao) from dual";

        /// <summary>
        /// Uses the same bind name p_qt_turno as SQLFunValidarTurno, but this check also needs
        /// company, branch and production date.
        /// </summary>
        private const string SQLFunValidarTurnoProducao = "select JALBEREX7521.FunValidaTurnoProducao(:p_cd_empresa, :p_cd_filial, :p_dataproducao, :p_qt_turno) from dual";

        private const string SQLFunValidarTurno = "select JALBEREX7521.FunValidarTurnoFilial(:p_qt_turno) from dual";

        /// <summary>
        /// The bind is named p_cd_martelo, but ObterDataAbateMartelo fills it from a string
        /// parameter named nrMartelo.
        /// </summary>
        private const string SQLFunObterDataAbateMartelo = "select JALBEREX7521.FunRetornaDataAbateMartelo(:p_cd_empresa, :p_cd_filial, :p_cd_martelo) from dual";
        #endregion

        public ProducaoRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env)
        {

        }

        /// <summary>
        /// Typed as DateTime? so the scalar result can come back empty instead of being forced into
        /// a date.
        /// </summary>
        public async Task<DateTime?> ObterDataAbateMartelo(int cdEmpresa, int cdFilial, string nrMartelo)
        {
            // Task.Run moves the synchronous ORM call onto the thread pool; awaiting it only
            // passes the value through to the caller.
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa},
                    { "p_cd_filial", cdFilial},
                    { "p_cd_martelo", nrMartelo}
                };

                return ORM.ExecuteScalar<DateTime?>(SQLFunObterDataAbateMartelo, parameters);
            });
        }

        /// <summary>
        /// Calls a stored procedure by its package-qualified name instead of a select, and maps its
        /// cursor rows onto one PlanoProducaoResumo.
        /// </summary>
        public async Task<PlanoProducaoResumo> ObterResumoPlanoProducao(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa},
                    { "p_cd_filial", cdFilial},
                    { "p_cd_item", cdItem},
                    { "p_dt_producao", dtProducao}
                };

                // Identifies the procedure's output cursor by name; ORM.Load reads the summary
                // from it.
                string refCursor = "o_cRefCursor";

                return ORM.Load<PlanoProducaoResumo>("JALBEREX7521.PrcRetornaResumoPlanoProducao", parameters, refCursor, true);
            });
        }

        /// <summary>
        /// Returns the lot text produced by the database function. cdTurno is bound as p_turno and
        /// nrMartelo as p_cd_martelo, and the nullable order, SIF and production-lot values go into
        /// the dictionary as they are.
        /// </summary>
        public async Task<string> GerarLoteInterno(int cdEmpresa, int cdFilial, DateTime dtInicioValidade, DateTime dtProducao, int cdItem, int cdTurno, string nrMartelo, long? cdOrdemProducao, int? nrSif, int? nrLoteProducao)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa},
                    { "p_cd_filial", cdFilial},
                    { "p_dt_inicio_validade", dtInicioValidade},
                    { "p_dt_producao", dtProducao},
                    { "p_turno", cdTurno},
                    { "p_cd_item", cdItem},
                    { "p_cd_martelo", nrMartelo},
                    { "p_cd_ordem_producao", cdOrdemProducao},
                    { "p_nr_sif", nrSif},
                    { "p_lote_producao", nrLoteProducao}
                };

                return ORM.ExecuteScalar<string>(SQLFunGerarLoteInterno, parameters);
            });
        }
        /// <summary>
        /// The string result comes straight from the database function; this method does not
        /// interpret it. The nullable cdPlantaFabril fills p_plantafabril.
        /// </summary>
        public async Task<string> ValidarDataProducao(int cdEmpresa, int cdFilial, DateTime dtProducao, int? cdPlantaFabril)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa},
                    { "p_cd_filial", cdFilial},
                    { "p_dataproducao", dtProducao},
                    { "p_plantafabril", cdPlantaFabril}
                };

                return ORM.ExecuteScalar<string>(SQLFunValidarDataProducao, parameters);
            });
        }

        /// <summary>
        /// Overload that checks a shift against a company, branch and date. cdTurno is bound under
        /// the name p_qt_turno.
        /// </summary>
        public async Task<string> ValidarTurno(int cdEmpresa, int cdFilial, DateTime dtProducao, int cdTurno)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa},
                    { "p_cd_filial", cdFilial},
                    { "p_dataproducao", dtProducao},
                    { "p_qt_turno", cdTurno}
                };

                return ORM.ExecuteScalar<string>(SQLFunValidarTurnoProducao, parameters);
            });
        }

        /// <summary>
        /// Overload that checks only the shift number, with no company, branch or date, through a
        /// different function than the four-argument version.
        /// </summary>
        public async Task<string> ValidarTurno(int cdTurno)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_qt_turno", cdTurno}
                };

                return ORM.ExecuteScalar<string>(SQLFunValidarTurno, parameters);
            });
        }

        /// <summary>
        /// Sends the slaughter date to the database check and returns its string result unchanged.
        /// </summary>
        public async Task<string> ValidarDataAbate(int cdEmpresa, int cdFilial, DateTime dtAbate)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa},
                    { "p_cd_filial", cdFilial},
                    { "p_dt_abate", dtAbate}
                };

                return ORM.ExecuteScalar<string>(SQLFunValidarDataAbate, parameters);
            });
        }
    }
}
