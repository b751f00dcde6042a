using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Data
{
	/// <summary>
	/// Classe repositório de transporte
	/// </summary>
	public class TransporteRepository : BaseRepository, ITransporteRepository
	{
		/// <summary>
		/// Função que verifica se o veículo está bloqueado.
		/// </summary>
		private const string SQLFunVeiculoBloqueado = "select JALBEREX7522.FunVeiculoBloqueado(:p_cd_empresa, :p_cd_filial, :p_cd_placa) from dual ";

		/// <summary>
		/// Construtor padrão (necessário para criar a instância reflexiva).
		/// </summary>
		public TransporteRepository(IORM orm, JALBEREXEnvironment env)
			: base(orm, env)
		{
		}

		/// <summary>
		/// Retornar o veículo
		/// </summary>
		public async Task<Veiculo> ObterVeiculo(string cdVeiculo, bool idPlacaDianteira)
		{
			return await Task.Run<Veiculo>(() =>
			{
				var parameters = new Dictionary<string, object>()
				{
					{"p_cd_placa_veiculo", cdVeiculo },
					{"p_id_placa_dianteira", idPlacaDianteira ? 1 : 0 },
				};

				const string parameterCursor = "o_cRefCursor";

				var obj = ORM.Load<Veiculo>("JALBEREX7522.PrcConsultarVeiculo", parameters, parameterCursor);

				return obj;
			});
		}

		/// <summary>
		/// Retorna bloqueio do veículo
		/// </summary>
		public async Task<bool> RetornarBloqueioVeiculo(int cdEmpresa, int cdFilial, string cdPlaca)
		{
			return await Task.Run(() =>
			{
				var dicParameters = new Dictionary<string, object>()
				{
					{"p_cd_empresa", cdEmpresa},
					{"p_cd_filial", cdFilial},
					{"p_cd_placa", cdPlaca}
				};

				// The function returns a number, not a boolean.
				var isRetorno = ORM.ExecuteScalar<int>(SQLFunVeiculoBloqueado, dicParameters);

				// Any positive result counts as blocked. For example, 2 gives true, while 0 or a
				// negative value gives false.
				return isRetorno > 0;
			});
		}
	}
}
