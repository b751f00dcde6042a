using JALBEREX.Common;
using JALBEREX.Common.ORM;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Data
{
	/// <summary>
	/// Classe repositório de busca de data do sistema 
	/// </summary>
	public class ServerDateRepository : BaseRepository, IServerDateRepository
	{
		/// <summary>
		/// Construtor padrão (necessário para criar a instância reflexiva).
		/// </summary>
		public ServerDateRepository(IORM orm, JALBEREXEnvironment env)
			: base(orm, env)
		{
		}

		/// <summary>
		/// Retorna a data
		/// </summary>
		/// <returns></returns>
		public async Task<DateTime> GetDate()
		{
			// GetServerDate comes from the base class. It is wrapped in Task.Run so the
			// synchronous read does not block the caller.
			return await Task.Run(() => GetServerDate());
		}
	}
}
