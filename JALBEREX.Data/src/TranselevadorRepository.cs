using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace JALBEREX.Data
{
	/// <summary>
	/// Classe que representa a implementação dos tipos de transações nos bancos de dados Oracle.
	/// </summary>
	public class TranselevadorRepository : BaseRepository, ITranselevadorRepository
	{
		/// <summary>
		/// Construtor default
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="env"></param>
		public TranselevadorRepository(IORM orm, JALBEREXEnvironment env)
			: base(orm, env)
		{
		}

		/// <summary>
		/// Marca o produto como pendente
		/// </summary>
		public async Task MarcarProdutoPendente(int cdEmpresa, int cdFilial, int? cdItem)
		{
			await Task.Run(() =>
			{
				// A null item is passed to the procedure as a database null.
				var parameters = new Dictionary<string, object>
				{
					{ "p_cd_empresa", cdEmpresa },
					{ "p_cd_filial", cdFilial },
					{ "p_cd_item", cdItem }
				};

				ORM.Execute("JALBEREX7070.Transelev_UpdProdutoPendente", parameters);
			});
		}

		/// <summary>
		/// Marca o produto como integrado
		/// </summary>
		public async Task MarcarProdutoIntegrado(int cdEmpresa, int cdFilial, int ?cdItem)
		{
			await Task.Run(() =>
			{
				var parameters = new Dictionary<string, object>
				{
					{ "p_cd_empresa", cdEmpresa },
					{ "p_cd_filial", cdFilial },
					{ "p_cd_item", cdItem }
				};

				ORM.Execute("JALBEREX7070.Transelev_UpdProdutoIntegrado", parameters);
			});
		}


		/// <summary>
		/// Lista de produtos para o transelevador
		/// </summary>
		/// <returns></returns>
		public async Task<List<TranselevadorProduto>> ConsultarProdutos(int cdEmpresa, int cdFilial)
		{
			return await Task.Run(() =>
			{
				var parameters = new Dictionary<string, object>()
				{
					{ "p_cd_empresa", cdEmpresa },
					{ "p_cd_filial", cdFilial }
				};

				const string parameterCursor = "o_cRefCursor";
				// The list is returned exactly as the cursor yields it.
				var obj = ORM.LoadList<TranselevadorProduto>("JALBEREX7070.Transelev_Produtos", parameters, parameterCursor, true);
				return obj;
			});
		}

		/// <summary>
		/// Lista de movimentos para o transelevador
		/// </summary>
		/// <returns></returns>
		public async Task<List<TranselevadorMovimento>> ConsultarMovimentos(int cdEmpresa, int cdFilial)
		{
			return await Task.Run(() =>
			{
				var parameters = new Dictionary<string, object>()
				{
					{ "p_cd_empresa", cdEmpresa },
					{ "p_cd_filial", cdFilial }
				};

				const string parameterCursor = "o_cRefCursor";
				// The three movement procedures share one parameter set and cursor name. Their
				// rows are appended in a fixed order: all ASN rows, then SOR, then SCR.
				var obj = ORM.LoadList<TranselevadorMovimento>("JALBEREX7070.Transelev_Mov_ASN", parameters, parameterCursor, true);
				// Nothing is removed or sorted while appending. If any of the three calls throws,
				// no partial list is returned.
				obj.AddRange(ORM.LoadList<TranselevadorMovimento>("JALBEREX7070.Transelev_Mov_SOR", parameters, parameterCursor, true));
				obj.AddRange(ORM.LoadList<TranselevadorMovimento>("JALBEREX7070.Transelev_Mov_SCR", parameters, parameterCursor, true));
				return obj;
			});
		}

		/// <summary>
		/// Processar o retorno recebido pelo Transelevador
		/// </summary>
		public async Task ProcessarRetorno(int cdEmpresa, int cdFilial, string json)
		{
			await Task.Run(() =>
			{
				var parameters = new Dictionary<string, object>
				{
					{ "p_cd_empresa", cdEmpresa },
					{ "p_cd_filial", cdFilial }
				};

				// The crane's JSON reply is bound as a CLOB, the same way as in the Sick TDC
				// insert.
				var parameterClobs = new Dictionary<string, object>
				{
					{ "p_ds_json", json }
				};

				ORM.Execute("JALBEREX7070.Transelev_Retorno", parameters, null, parameterClobs, CommandType.StoredProcedure);
			});
		}

		/// <summary>
		/// Atualiza o endereço de um palete
		/// </summary>
		/// <param name="cdEmpresa"></param>
		/// <param name="cdFilial"></param>
		/// <param name="cdBarraPalete"></param>
		/// <param name="cdPosicao"></param>
		/// <param name="cdUsuario"></param>
		public async Task AtualizarEnderecoPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdPosicao, string cdUsuario)
		{
			await Task.Run(() =>
			{
				// The position argument is sent as the destination position.
				var parameters = new Dictionary<string, object>
				{
					{ "p_cd_empresa", cdEmpresa },
					{ "p_cd_filial", cdFilial },
					{ "p_cd_barra_palete", cdBarraPalete },
					{ "p_cd_posicao_destino", cdPosicao },
					{ "p_cd_usuario", cdUsuario }
				};

				ORM.Execute("JALBEREX7070.Transelev_UpdEnderecoPalete", parameters);
			});
		}
	}
}
