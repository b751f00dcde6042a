/*
 * Lists stock movements, reads a pallet's scheduling value, records qtVolumeRealizado for a
 * pallet, and closes movements one at a time or by group. The scheduling read is a plain select of
 * a database function, read back as a scalar string. The listing reads a cursor into
 * MovimentoEstocagem rows, and the three writes are procedure calls with no output. Each method
 * builds its own parameter map, so calls share nothing but the ORM.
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
    /// All calls go to package JALBEREX7210. Each method wraps the synchronous ORM call in Task.Run so
    /// that callers can await it.
    /// </summary>
    public class MovimentoEstocagemRepository : BaseRepository, IMovimentoEstocagemRepository
    {
        /// <summary>
        /// Calls function FunAgendamentoPalete through a select from dual. The :p_ names are bind
        /// variables that match the dictionary keys in RetornaAgendamentoPalete without the colon,
        /// so renaming a key there means changing this text as well.
        /// </summary>
        private const string SQLFunAgendamentoPalete = @"select JALBEREX7210.FunAgendamentoPalete(:p_cd_empresa, :p_cd_filial, :p_cd_barra_palete_ori) from dual";

        public MovimentoEstocagemRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env) { }

        /// <summary>
        /// Returns the single value the function yields for one pallet barcode in a company and
        /// branch. ExecuteScalar reads that value as a string.
        /// </summary>
        public async Task<string> RetornaAgendamentoPalete(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await Task.Run<string>(() =>
            {
                var parameters = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_barra_palete_ori", cdBarraPalete },
                };

                return ORM.ExecuteScalar<string>(SQLFunAgendamentoPalete, parameters);
            });
        }
        /// <summary>
        /// Loads the movements that match many filters at once. Several filters are nullable and
        /// are added to the map even when they have no value. Some parameter names differ from the
        /// argument names: camara goes as p_cd_local_estoque, contagem as p_cd_contagem_ciclica,
        /// cdBarraAgrupador as p_cd_palete_agrupador, idTipoPosicao as p_id_tipo and seqMovimento
        /// as p_sq_movimento.
        /// </summary>
        public async Task<IEnumerable<MovimentoEstocagem>> ListarMovimentacoes(int cdEmpresa, int cdFilial, int cdTipoMovimentacao, int idStatus, string cdUsuario, short rvType
                                                                               , int cdOrdemCgt, string local, string cdBarraPalete, int cdPosicao, string cdBarraAgrupador
                                                                               , int? contagem, int? camara, int? idTipoPosicao, string cdBarraPosicao
                                                                               , int? cdItem, DateTime? dtInicio, DateTime? dtFim, int? seqMovimento)
        {
            return await Task.Run<IEnumerable<MovimentoEstocagem>>(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_cd_tipo_movimentacao", cdTipoMovimentacao);
                parameters.Add("p_id_status", idStatus);
                parameters.Add("p_usuario", cdUsuario);
                // dtInicio and dtFim are nullable, so a caller can leave either end of the date
                // range open by passing null.
                parameters.Add("p_dt_ini", dtInicio);
                parameters.Add("p_dt_fim", dtFim);
                parameters.Add("p_rv_type", rvType);
                parameters.Add("p_cd_ordem_cgt", cdOrdemCgt);
                parameters.Add("p_local", local);
                parameters.Add("p_cd_barra_palete", cdBarraPalete);
                parameters.Add("p_cd_posicao", cdPosicao);
                parameters.Add("p_cd_palete_agrupador", cdBarraAgrupador);
                parameters.Add("p_cd_contagem_ciclica", contagem);
                parameters.Add("p_cd_local_estoque", camara);
                parameters.Add("p_id_tipo", idTipoPosicao);
                // This key is written in mixed case, unlike the others, and is passed exactly as
                // written.
                parameters.Add("p_Cd_Barra_Posicao", cdBarraPosicao);
                parameters.Add("p_cd_item", cdItem);
                parameters.Add("p_sq_movimento", seqMovimento);
                
                var output = "o_cRefCursor";                
                return ORM.LoadList<MovimentoEstocagem>("JALBEREX7210.PrcListarMovimentacoes", parameters, output, true);
            });
        }
         
        /// <summary>
        /// Records qtVolumeRealizado for one pallet barcode within the movement given by sequencia.
        /// Here sequencia is an int, while FinalizarMovimentacao takes the movement sequence as a
        /// long.
        /// </summary>
        public async Task AtualizarPalete(int cdEmpresa, int cdFilial, int sequencia, string cdBarraPalete, int qtVolumeRealizado, string cdPrograma, string cdUsuario)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_sq_movimento", sequencia);
                parameters.Add("p_cd_barra_palete", cdBarraPalete);
                parameters.Add("p_qt_volume_real", qtVolumeRealizado);
                parameters.Add("p_cd_programa", cdPrograma);

                parameters.Add("p_cd_usuario", cdUsuario);

                ORM.Execute("JALBEREX7210.PrcAtualizarPalete", parameters);
            });
        }

        /// <summary>
        /// Sets the status of one movement, sent as p_id_status. The user goes under
        /// p_cd_usuario_atualizacao rather than the p_cd_usuario name that AtualizarPalete uses.
        /// </summary>
        public async Task FinalizarMovimentacao(int cdEmpresa, int cdFilial, long sqMovimento, int idStatus, string cdUsuario, string cdPrograma)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_sq_movimento", sqMovimento);
                parameters.Add("p_id_status", idStatus);
                parameters.Add("p_cd_usuario_atualizacao", cdUsuario);
                parameters.Add("p_cd_programa", cdPrograma);

                ORM.Execute("JALBEREX7210.PrcFinalizarMovimentacao", parameters);
            });
        }

        /// <summary>
        /// Takes the same inputs as FinalizarMovimentacao except that cdGrupo replaces the movement
        /// sequence. One call therefore reaches every movement the procedure ties to that group,
        /// instead of a single sequence.
        /// </summary>
        public async Task FinalizarGrupoMovimentacao(int cdEmpresa, int cdFilial, long cdGrupo, int idStatus, string cdUsuario, string cdPrograma)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_grupo", cdGrupo },
                    { "p_id_status", idStatus },
                    { "p_cd_usuario_atualizacao", cdUsuario },
                    { "p_cd_programa", cdPrograma }
                };

                ORM.Execute("JALBEREX7210.PrcFinalizarGrupoMovimentacao", parameters);
            });
        }
    }
}
