using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Data
{
	/// <summary>
	/// Classe repositório reserva de palete
	/// </summary>
	public class ReservaRepository : BaseRepository, IReservaRepository
	{
		/// <summary>
		/// The function is called through a select from dual so that ExecuteScalar can read its
		/// result. The bind names in this text must match the dictionary keys in
		/// VerificarControleMensalReserva.
		/// </summary>
		private const string SQLPrc_Reserva_Controle_Mensal = "select JALBEREX7610.Reserva_Controle_Mensal(:p_cd_ordem_cgt, :p_cd_item, :p_cd_programa) from dual";

		/// <summary>
		/// Construtor padrão (necessário para criar a instância reflexiva).
		/// </summary>
		public ReservaRepository(IORM orm, JALBEREXEnvironment env)
			: base(orm, env)
		{
		}

		/// <summary>
		/// Lista as reservas atreladas ao palete
		/// </summary>
		public async Task<List<Reserva>> Listar(int? cdOrdemCgt, int? cdItemOrdemCgt, string cdBarraPalete)
		{
			// Task.Run moves the blocking ORM call onto the thread pool. Only the caller is freed;
			// the database call itself still runs synchronously.
			return await Task.Run(() =>
			{
				// Null order or item values are passed through as database nulls. The keys must
				// match the procedure's parameter names, not the C# argument names.
				var parameters = new Dictionary<string, object>
				{
					{"p_cd_ordem_cgt", cdOrdemCgt},
					{"p_cd_item_ordem_cgt", cdItemOrdemCgt},
					{"p_cd_barra_palete", cdBarraPalete},
				};

				// Name of the procedure's output cursor parameter that the rows are read from. It
				// must match the procedure signature.
				const string parameterCursor = "o_cRefCursor";

				return ORM.LoadList<Reserva>("JALBEREX7610.Reserva_Listar", parameters, parameterCursor, true);
			});
		}

		/// <summary>
		/// Lista o estoque do palete
		/// </summary>
		/// <param name="cdEmpresa"></param>
		/// <param name="cdFilial"></param>
		/// <param name="cdBarraPalete"></param>
		public async Task<List<EstoqueReserva>> ListarEstoque(int cdEmpresa, int cdFilial, string cdBarraPalete)
		{
			return await Task.Run(() =>
			{
				var parameters = new Dictionary<string, object>
				{
					 {"p_cd_empresa", cdEmpresa},
					 {"p_cd_filial", cdFilial},
					 {"p_cd_barra_palete", cdBarraPalete},
				};

				const string parameterCursor = "o_cRefCursor";

				return ORM.LoadList<EstoqueReserva>("JALBEREX7610.Reserva_ListarEstoque", parameters, parameterCursor, true);
			});
		}

		/// <summary>
		/// Verifica o controle mensal da reserva
		/// </summary>
		/// <param name="cdOrdemCgt"></param>
		/// <param name="cdItem"></param>
		/// <param name="cdPrograma"></param>
		/// <returns></returns>
		public async Task<bool> VerificarControleMensalReserva(int cdOrdemCgt, int cdItem, string cdPrograma)
		{
			return await Task.Run(() =>
			{
				var parameters = new Dictionary<string, object>
				{
					 {"p_cd_ordem_cgt", cdOrdemCgt},
					 {"p_cd_item", cdItem},
					 {"p_cd_programa", cdPrograma}
				};

				// The function result is read as a bool. Every argument is required here, unlike
				// Listar.
				var retorno = ORM.ExecuteScalar<bool>(SQLPrc_Reserva_Controle_Mensal, parameters);
				return retorno;
			});
		}

		/// <summary>
		/// Inser uma nova reserva para o palete
		/// </summary>
		/// <param name="cdEmpresa"></param>
		/// <param name="cdFilial"></param>
		/// <param name="palete"></param>
		/// <param name="dtOrigemValidade"></param>
		/// <param name="cdOrdemCgt"></param>
		/// <param name="cdUsuario"></param>
		public async Task Inserir(int cdEmpresa, int cdFilial, string palete, DateTime dtOrigemValidade, long cdOrdemCgt, string cdUsuario)
		{
			await Task.Run(() =>
			{
				// The date is required here, unlike in Excluir, Subtrair and AlterarData, where it
				// is nullable or declared the same way.
				var parameters = new Dictionary<string, object>
				{
					{ "p_cd_empresa", cdEmpresa },
					{ "p_cd_filial", cdFilial },
					{ "p_cd_barra_palete", palete },
					{ "p_dt_origem_validade", dtOrigemValidade },
					{ "p_cd_ordem_cgt", cdOrdemCgt },
					{ "p_id_usuario", cdUsuario },
					{ "p_qt_reservada", null }

				};

				ORM.Execute("JALBEREX7610.Reserva_Inserir", parameters);
			});
		}

		/// <summary>
		/// Exclui a reserva de um palete
		/// </summary>
		/// <param name="cdEmpresa"></param>
		/// <param name="cdFilial"></param>
		/// <param name="palete"></param>
		/// <param name="dtOrigemValidade"></param>
		/// <param name="cdOrdemCgt"></param>
		/// <param name="cdUsuario"></param>
		public async Task Excluir(int cdEmpresa, int cdFilial, string palete, DateTime? dtOrigemValidade, long cdOrdemCgt, string cdUsuario)
		{
			await Task.Run(() =>
			{
				// A null validity date is forwarded as a database null rather than rejected here.
				var parameters = new Dictionary<string, object>
				{
					{ "p_cd_empresa", cdEmpresa },
					{ "p_cd_filial", cdFilial },
					{ "p_cd_barra_palete", palete },
					{ "p_dt_origem_validade", dtOrigemValidade },
					{ "p_cd_ordem_cgt", cdOrdemCgt },
					{ "p_id_usuario", cdUsuario }
				};

				ORM.Execute("JALBEREX7610.Reserva_Excluir", parameters);
			});
		}

		/// <summary>
		/// Subtrai a quantidade reservada de um palete baixados na nota
		/// </summary>
		/// <param name="cdEmpresa"></param>
		/// <param name="cdFilial"></param>
		/// <param name="palete"></param>
		/// <param name="dtOrigemValidade"></param>
		/// <param name="qtVolume"></param>
		/// <param name="cdOrdemCgt"></param>
		/// <param name="cdItemOrdemCgt"></param>
		/// <param name="cdUsuario"></param>
		public async Task Subtrair(int cdEmpresa, int cdFilial, string palete, DateTime? dtOrigemValidade, int qtVolume, long cdOrdemCgt, int cdItemOrdemCgt, string cdUsuario)
		{
			await Task.Run(() =>
			{
				// This procedure takes the user as p_cd_usuario, while Inserir and Excluir use
				// p_id_usuario. Each key follows its own procedure's signature, so keys cannot be
				// shared between these methods.
				var parameters = new Dictionary<string, object>
				{
					{ "p_cd_empresa", cdEmpresa },
					{ "p_cd_filial", cdFilial },
					{ "p_cd_barra_palete", palete },
					{ "p_dt_origem_validade", dtOrigemValidade },
					{ "p_qt_volume", qtVolume },
					{ "p_cd_ordem_cgt", cdOrdemCgt },
					{ "p_cd_item_ordem_cgt", cdItemOrdemCgt },
					{ "p_cd_usuario", cdUsuario }
				};

				ORM.Execute("JALBEREX7610.Reserva_Subtrair", parameters);
			});
		}

		/// <summary>
		/// Atualiza a data de um palete em reserva
		/// </summary>
		/// <param name="cdEmpresa"></param>
		/// <param name="cdFilial"></param>
		/// <param name="cdBarraPalete"></param>
		/// <param name="dtOrigemValidade"></param>
		/// <param name="QtPecasVolume"></param>
		/// <param name="cdOrdemCgt"></param>
		/// <param name="primeiraData"></param>
		/// <param name="cdUsuario"></param>
		public async Task AlterarData(int cdEmpresa, int cdFilial, string cdBarraPalete, DateTime dtOrigemValidade, int QtPecasVolume, int cdOrdemCgt, int primeiraData, string cdPrograma, string cdUsuario)
		{
			await Task.Run(() =>
			{
				// cdPrograma is not among these parameters. primeiraData is sent under the name
				// p_id_primeira.
				var parameters = new Dictionary<string, object>
				{
					 {"p_cd_empresa", cdEmpresa},
					 {"p_cd_filial", cdFilial},
					 {"p_cd_barra_palete", cdBarraPalete},
					 {"p_dt_origem_validade", dtOrigemValidade},
					 {"p_qt_volume", QtPecasVolume},
					 {"p_cd_ordem_cgt", cdOrdemCgt},
					 {"p_id_primeira", primeiraData},
					 {"p_cd_usuario", cdUsuario}
				};

				ORM.Execute("JALBEREX7610.Reserva_Alterar_Data", parameters);
			});
		}

		/// <summary>
		/// Transfere as reservas do palete de origem para o palete de destino
		/// </summary>
		/// <param name="cdEmpresa"></param>
		/// <param name="cdFilial"></param>
		/// <param name="cdBarraPaleteDestino"></param>
		/// <param name="cdBarraPaleteOrigem"></param>
		/// <param name="dtOrigemValidade"></param>
		/// <param name="qtPecasVolume"></param>
		/// <param name="cdUsuario"></param>
		/// <param name="cdOrdemCgt"></param>
		/// <param name="cdItemOrdemCgt"></param>
		/// <param name="sequenciaCgt"></param>
		/// <returns></returns>
		public async Task TransferirReservas(int cdEmpresa, int cdFilial, string cdBarraPaleteDestino, string cdBarraPaleteOrigem, DateTime dtOrigemValidade, int qtPecasVolume, string cdUsuario,
						int? cdOrdemCgt, int? cdItemOrdemCgt, int? sequenciaCgt)
		{
			await Task.Run(() =>
			{
				// Destination and origin pallets use camel-case keys, unlike the other reservation
				// procedures. Null order, item or sequence values reach the procedure as nulls.
				var parameters = new Dictionary<string, object>
				{
					 { "p_cd_empresa", cdEmpresa },
					 { "p_cd_filial", cdFilial },
					 { "p_paleteDestino", cdBarraPaleteDestino },
					 { "p_paleteOrigem", cdBarraPaleteOrigem },
					 { "p_dt_origem_validade", dtOrigemValidade },
					 { "p_cd_usuario", cdUsuario },
					 { "p_qt_pecas_volume", qtPecasVolume },
					 { "p_cd_ordem_cgt", cdOrdemCgt },
					 { "p_cd_item_ordem_cgt", cdItemOrdemCgt },
					 { "p_nr_sequencia_cgt", sequenciaCgt }
				};

				ORM.Execute("JALBEREX7610.Reserva_Transferir", parameters);

			});
		}

		/// <summary>
		/// Substitui dupla reserva
		/// </summary>
		public async Task SubstituirReservas(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdPrograma, string cdUsuario)
		{
			await Task.Run(() =>
			{
				// The program code is part of this call, unlike in AlterarData.
				var parameters = new Dictionary<string, object>
				{
					 { "p_cd_empresa", cdEmpresa },
					 { "p_cd_filial", cdFilial },
					 { "p_cd_barra_palete", cdBarraPalete },
					 { "p_cd_programa", cdPrograma },
					 { "p_cd_usuario", cdUsuario }
				};

				ORM.Execute("JALBEREX7610.Reserva_Substituir", parameters);
			});
		}
	}
}
