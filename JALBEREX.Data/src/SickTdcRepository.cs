using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.RepositoryContract;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace JALBEREX.Data
{
	/// <summary>
	/// Classe que representa o repositorio do Sick Tdc
	/// </summary>
	public class SickTdcRepository : BaseRepository, ISickTdcRepository
	{
		/// <summary>
		/// Construtor do repositorio
		/// </summary>
		public SickTdcRepository(IORM orm, JALBEREXEnvironment env)
			: base(orm, env)
		{
		}

		/// <summary>
		/// Inserir o apontamento no banco de dados
		/// </summary>
		/// <param name="cdEmpresa"></param>
		/// <param name="cdFilial"></param>
		/// <param name="cdEquipamento"></param>
		/// <param name="json"></param>
		/// <returns></returns>
		public async Task InserirApontamentos(int cdEmpresa, int cdFilial, int cdEquipamento, string json)
		{
			await Task.Run(() =>
			{
				var parametrosIn = new Dictionary<string, object>
				{
					{ "p_cd_empresa", cdEmpresa },
					{ "p_cd_filial", cdFilial },
					{ "p_cd_equipamento", cdEquipamento }
				};

				// The JSON is kept in a separate dictionary so that it is bound as a CLOB instead
				// of an ordinary string parameter.
				var parametrosClob = new Dictionary<string, object>()
				{
					{ "p_ds_json", json }
				};

				// This overload is needed to pass the CLOB dictionary. There is no output cursor,
				// and the command type is given explicitly.
				ORM.Execute("JALBEREX7070.Sick_TDC_Inserir_Apontamento", parametrosIn, null, parametrosClob, CommandType.StoredProcedure);
			});
		}
	}
}
