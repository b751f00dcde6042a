/*
 * Reads movement reasons from package JALBEREX7520. Each method picks a listing procedure
 * according to which filters the caller supplies: none, a program, a program and user, or company,
 * branch, program and item. There is also a general-parameter listing and a lookup of a single
 * reason. Every call sends its filters as named parameters and reads rows through the cursor
 * output o_cRefCursor into MotivoMovimento objects. Each method builds a fresh parameter map and
 * runs inside Task.Run, so calls share nothing but the ORM.
 */
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JALBEREX.Data
{
    public class MotivoMovimentoRepository : BaseRepository, IMotivoMovimentoRepository
    {
        /// <summary>
        /// Only the procedures behind the four-argument ListarPorPrograma overload and
        /// ListarPorPrmGeral are kept as constants. The other procedure names are written inline at
        /// their calls.
        /// </summary>
        private const string SQL_ListarMotivoPorPrograma = "JALBEREX7520.PrcListaMotivoMovPrgItem";
        private const string SQL_ListarMotivoPrmGeral = "JALBEREX7520.PrcListaMotivoPrmGeralPGPK";

        public MotivoMovimentoRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env) { }

        /// <summary>
        /// Passes null as the parameter map, so the procedure gets no inputs and only its cursor
        /// output is named. The task is typed as IEnumerable of MotivoMovimento, and interface
        /// covariance lets that be returned as IEnumerable of IMotivoMovimento.
        /// </summary>
        public async Task<IEnumerable<IMotivoMovimento>> Listar()
        {
            return await Task.Run<IEnumerable<MotivoMovimento>>(() =>
            {
                return ORM.LoadList<MotivoMovimento>("JALBEREX7520.PrcListaMotivoMov", null, "o_cRefCursor", true);
            });
        }

        /// <summary>
        /// Sends only p_programa, so every reason the procedure links to that program is returned,
        /// whatever the company, branch or item.
        /// </summary>
        public async Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(string cdPrograma)
        {
            return await Task.Run<IEnumerable<MotivoMovimento>>(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_programa", cdPrograma);
                var output = "o_cRefCursor";
                return ORM.LoadList<MotivoMovimento>("JALBEREX7520.PrcListaMotivoMovPrg", parameters, output, true);
            });
        }

        /// <summary>
        /// Returns the same result shape as the program-only overload. It also sends p_usuario and
        /// calls a separate procedure, PrcListaMotivoMovPrgUsuario, rather than adding a filter to
        /// the same one.
        /// </summary>
        public async Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(string cdPrograma, string cdUsuario)
        {
            return await Task.Run<IEnumerable<MotivoMovimento>>(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>
                {
                    { "p_programa", cdPrograma },
                    { "p_usuario", cdUsuario }
                };
                var output = "o_cRefCursor";
                return ORM.LoadList<MotivoMovimento>("JALBEREX7520.PrcListaMotivoMovPrgUsuario", parameters, output, true);
            });
        }

        /// <summary>
        /// Narrows the listing to a company, branch and item as well as the program. It reaches a
        /// different procedure from the other two overloads, named in SQL_ListarMotivoPorPrograma.
        /// </summary>
        public async Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(int cdEmpresa, int cdFilial, string cdPrograma, int cdItem)
        {
            return await Task.Run<IEnumerable<MotivoMovimento>>(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_programa", cdPrograma);
                parameters.Add("p_cd_item", cdItem);
                var output = "o_cRefCursor";
                return ORM.LoadList<MotivoMovimento>(SQL_ListarMotivoPorPrograma, parameters, output, true);
            });
        }

        /// <summary>
        /// cdFuncaoProcesso is nullable and is added to the map even when it has no value. The
        /// program goes under p_cd_programa here, while the ListarPorPrograma overloads use
        /// p_programa.
        /// </summary>
        public async Task<IEnumerable<IMotivoMovimento>> ListarPorPrmGeral(int cdEmpresa, int cdFilial, int cdItem, string idTipoMovimentacao, int? cdFuncaoProcesso, string cdPrograma)
        {
            return await Task.Run<IEnumerable<MotivoMovimento>>(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_cd_item", cdItem);
                parameters.Add("p_id_tipo_movimentacao", idTipoMovimentacao);
                parameters.Add("p_cd_funcao_processo", cdFuncaoProcesso);
                parameters.Add("p_cd_programa", cdPrograma);
                var output = "o_cRefCursor";
                return ORM.LoadList<MotivoMovimento>(SQL_ListarMotivoPrmGeral, parameters, output, true);
            });
        }

        /// <summary>
        /// Loads every row the procedure returns for this reason, company, branch and item, sorts
        /// them by CdItemOri ascending and keeps the first. For example, with rows whose CdItemOri
        /// are 7 and 3, the row with 3 is returned. An empty result gives null. OrderBy is stable,
        /// so among rows with equal CdItemOri the one that came first from the cursor wins.
        /// </summary>
        public async Task<MotivoMovimento> Obter(int cdMotivo, int cdEmpresa, int cdFilial, int cdItem)
        {
            return await Task.Run<MotivoMovimento>(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_motivo", cdMotivo);
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_cd_item", cdItem);                
                var output = "o_cRefCursor";

                return ORM.LoadList<MotivoMovimento>("JALBEREX7520.PrcRetornarMotivo", parameters, output, true)
                    .OrderBy(o => o.CdItemOri)
                    .FirstOrDefault();
            });
        }


    }
}
