/*
 * Repository methods that each pack their arguments into a name-keyed parameter dictionary and
 * hand it to the inherited ORM, either to read rows from a stored procedure's output cursor or to
 * run a procedure with nothing read back. Every call is wrapped in Task.Run, so the synchronous
 * ORM work runs on a thread-pool thread and callers await it. The methods keep no state of their
 * own beyond the ORM and environment passed to the base constructor, so they can be called in any
 * order.
 */
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Data {
	public class BaseLogisticaRepository : BaseRepository {
		public BaseLogisticaRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env) {
		}

		/// <summary>
		/// Nullable arguments go into the dictionary as null, and the flag is sent as an integer:
		/// true becomes 1 and false becomes 0.
		/// </summary>
		public async Task<List<ItemOrdemCarregamento>> ListarItem(int? cdOrdemCgt, int idTipo, int? cdItemOrdemCgt, int? nrRegistroPortaria, bool idSomenteDisponivel) {
			return await Task.Run(() => {
				var parameters = new Dictionary<string, object> {
					{ "p_cd_ordem", cdOrdemCgt },
					{ "p_tipo", idTipo },
					{ "p_item_ordem_cgt", cdItemOrdemCgt },
					{ "p_nr_registro", nrRegistroPortaria },
					{ "p_flag_disponivel", idSomenteDisponivel ? 1 : 0 }
				};
				// The three list methods in this class read from the same output cursor name, each
				// through its own procedure.
				var refCursor = "o_cRefCursorHeader";
				var r = ORM.LoadList<ItemOrdemCarregamento>("JALBEREX7527.PrcListarItemOrdemCgt", parameters, refCursor);
				return r;
			});
		}

		public async Task<List<SubItemOrdemCarregamento>> ListarSubItem(int cdOrdemCgt, int cdItemOrdemCgt, string idStatus, int idTipo) {
			return await Task.Run(() => {
				var parameters = new Dictionary<string, object> {
					{ "p_cd_ordem", cdOrdemCgt },
					{ "p_item_ordem_cgt", cdItemOrdemCgt },
					{ "p_status", idStatus },
					{ "p_tipo", idTipo }
				};
				var refCursor = "o_cRefCursorHeader";
				var r = ORM.LoadList<SubItemOrdemCarregamento>("JALBEREX7527.PrcListarSubItemOrdemCarreg", parameters, refCursor);
				return r;
			});
		}

		public async Task<List<CaixaOrdemCarregamento>> ListarCaixa(int cdOrdemCgt, int cdItemOrdemCgt, int cdSubItemOrdemCgt, string idStatus, string cdBarraCaixa, string cdBarraPalete) {
			return await Task.Run(() => {
				var parameters = new Dictionary<string, object>
				{
					{ "p_cd_ordem", cdOrdemCgt },
					{ "p_item_ordem_cgt", cdItemOrdemCgt },
					{ "p_subitem_ordem_cgt", cdSubItemOrdemCgt },
					{ "p_status", idStatus },
					{ "p_cd_caixa", cdBarraCaixa },
					{ "p_cd_palete", cdBarraPalete }
				};
				var refCursor = "o_cRefCursorHeader";
				// LoadList maps each cursor row to one CaixaOrdemCarregamento and the list is
				// returned unchanged.
				var r = ORM.LoadList<CaixaOrdemCarregamento>("JALBEREX7527.PrcListarCaixaOrdemCgt", parameters, refCursor);
				return r;
			});
		}

		/// <summary>
		/// Runs the procedure for its effect only; nothing is read back, so the task completes with
		/// no value once ORM.Execute returns.
		/// </summary>
		public async Task RecuperarEstoqueMatriz(int cdEmpresaOrg, int cdFilialOrg, string cdBarra, int cdEmpresaDst, int cdFilialDst) {
			await Task.Run(() => {
				var parameters = new Dictionary<string, object> {
					{ "p_cd_empresa_org", cdEmpresaOrg },
					{ "p_cd_filial_org", cdFilialOrg },
					{ "p_cd_empresa_dst", cdEmpresaDst },
					{ "p_cd_filial_dst", cdFilialDst },
					{ "p_cd_barra", cdBarra}
				};
				ORM.Execute("JALBEREX5000.RECUPERAR_ESTOQUE_MATRIZ", parameters);
			});
		}

		public async Task<ConsistenciaCarregamentoRecebimento> ObterConsistencia(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdItem, int idTipo) {
			return await Task.Run(() => {
				// Built with Add instead of an initializer; either way a repeated key would throw,
				// so each parameter name must appear once.
				var parameteres = new Dictionary<string, object>();
				parameteres.Add("p_cd_empresa", cdEmpresa);
				parameteres.Add("p_cd_filial", cdFilial);
				parameteres.Add("p_cd_ordem_cgt", cdOrdemCgt);
				parameteres.Add("p_cd_item", cdItem);
				parameteres.Add("p_tipo_consistencia", idTipo);
				var refCursor = "o_cref_cursor";
				// Load maps the cursor to a single object instead of a list, and that object is
				// the method's result.
				var obj = ORM.Load<ConsistenciaCarregamentoRecebimento>("JALBEREX7527.PrcConsisteEmbarqueRecebimento", parameteres, refCursor);
				return obj;
			});
		}
	}
}
