/*
 * Reads production orders, their items and their positions, and records item consumption against
 * an order, all through ORM procedures in the JALBEREX0014 package. Each method builds a new
 * parameter dictionary and runs one synchronous ORM call inside Task.Run. The read methods ask the
 * ORM to return rows through the output cursor named o_cref_cursor. There is no shared state
 * between calls and no required call order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.RepositoryContract;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
namespace JALBEREX.Data
{
    public class OrdemProducaoRepository : BaseRepository, IOrdemProducaoRepository
    {
        public OrdemProducaoRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env) { }
        /// <summary>
        /// Fetches a single production order through Load, identified by company, branch and order
        /// number.
        /// </summary>
        public async Task<OrdemProducao> Obter(int cdEmpresa, int cdFilial, long cdOrdemProducao)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("P_CD_ORDEM_PRODUCAO", cdOrdemProducao);
                // The same output cursor name is passed to every read procedure here, and the ORM
                // uses it to locate the returned rows.
                var pCursor = "o_cref_cursor";
                return this.ORM.Load<OrdemProducao>("JALBEREX0014.PrcConsultaOrdemProducao", parameters, pCursor, true);

            });
        }

        /// <summary>
        /// Lists production orders for a company and branch. Every other filter is nullable and is
        /// passed through to the procedure unchanged, so a null is handed over as the parameter
        /// value.
        /// </summary>
        public async Task<List<OrdemProducao>> Listar(int cdEmpresa, int cdFilial, DateTime? dtInicio, DateTime? dtFim, StatusOrdemProducaoEnum? status, int? cdItem, int? cdPlantaFabril)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_dt_inicio", dtInicio);
                parameters.Add("p_dt_fim", dtFim);
                // The (object) cast gives both branches of the conditional a common type so null
                // can be stored. An enum whose underlying value is 2 is sent as the integer 2, and
                // a missing status is sent as null.
                parameters.Add("p_id_sit_ordem", status.HasValue ? (object)(int)status.Value : null);
                parameters.Add("p_cd_item", cdItem);
                parameters.Add("p_cd_planta_fabril", cdPlantaFabril);
                var pCursor = "o_cref_cursor";
                return this.ORM.LoadList<OrdemProducao>("jalberex0014.PrcListarOrdemProducao", parameters, pCursor, true);
            });
        }

        /// <summary>
        /// Lists the items of one order. itemProducaoConsumo is forwarded as given to
        /// P_ID_ITEM_PRODUCAO_CONSUMO, with no checking of its value.
        /// </summary>
        public async Task<List<ItemOrdemProducao>> ListarItem(int cdEmpresa, int cdFilial, int cdOrdemProducao, string itemProducaoConsumo)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>();
                parameters.Add("P_CD_EMPRESA", cdEmpresa);
                parameters.Add("P_CD_FILIAL", cdFilial);
                parameters.Add("P_CD_ORDEM_PRODUCAO", cdOrdemProducao);
                parameters.Add("P_ID_ITEM_PRODUCAO_CONSUMO", itemProducaoConsumo);
                var pCursor = "o_cref_cursor";
                return this.ORM.LoadList<ItemOrdemProducao>("JALBEREX0014.PrcListarItemOrdemProducao", parameters, pCursor, true);
            });
        }

        /// <summary>
        /// Lists the positions of one order item, identified only by order number and item
        /// sequence, with no company or branch parameter.
        /// </summary>
        public async Task<List<ItemOrdemProducaoPosicao>> ListarPosicao(int cdOrdemProducao, int sqItemOrdemProducao)
        {
            return await Task.Run(() =>
            {
                var parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_ordem_producao", cdOrdemProducao);
                parameters.Add("p_cd_seq_ordem_producao", sqItemOrdemProducao);
                var pCursor = "o_cref_cursor";
                return this.ORM.LoadList<ItemOrdemProducaoPosicao>("JALBEREX0014.PrcListarOPPosicao", parameters, pCursor, true);
            });
        }

        /// <summary>
        /// Records consumption of a pallet or volume against an order item by executing
        /// JALBEREX0014.PrcInsereItemConsumoOP, and reads no result.
        /// </summary>
        public async Task InserirItemConsumo(ItemOrdemProducaoConsumo itemOPConsumo)
        {
            await Task.Run(() =>
            {
                // The collection initializer calls Add for each entry, so a repeated key would
                // throw. CdDeposito fills p_cd_estocagem_posicao and CdUsuario fills p_id_usuario.
                var parameters = new Dictionary<string, object>
                {
                    { "p_cd_ordem_producao", itemOPConsumo.NrOrdem },
                    { "p_cd_seq_ordem_producao", itemOPConsumo.SqOrdem },
                    { "p_dt_producao", itemOPConsumo.DtProducao },
                    { "p_cd_barra_palete", itemOPConsumo.CdBarraPalete },
                    { "p_cd_barra_volume", itemOPConsumo.CdBarraVolume },
                    { "p_cd_turno", itemOPConsumo.CdTurno },
                    { "p_dt_inicio_validade", itemOPConsumo.DtInicioValidade },
                    { "p_cd_motivo_movimento", itemOPConsumo.CdMotivo },
                    { "p_cd_estocagem_posicao", itemOPConsumo.CdDeposito },
                    { "p_qt_volume", itemOPConsumo.QtVolume },
                    { "p_qt_consumo", itemOPConsumo.QtConsumo },
                    { "p_id_usuario", itemOPConsumo.CdUsuario },
                    { "p_cd_programa", itemOPConsumo.CdPrograma },
                };
                ORM.Execute("JALBEREX0014.PrcInsereItemConsumoOP", parameters);
            });
        }
    }
}
