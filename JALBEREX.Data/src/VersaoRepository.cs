using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;
using System.Threading.Tasks;

namespace JALBEREX.Data
{
	/// <summary>
	/// Classe repositório de versão do sistema.
	/// </summary>
	public class VersaoRepository : BaseRepository, IVersaoRepository
	{
		/// <summary>
		/// Consulta da versão ativa.
		/// </summary>
		private const string SQLSelectVersao = "SELECT t.nr_versao from scf_versao t where t.id_tipo = :p_id_tipo and t.id_situacao = 1";

		/// <summary>
		/// Construtor padrão (necessário para criar a instância reflexiva).
		/// </summary>
		public VersaoRepository(IORM orm, JALBEREXEnvironment env)
			: base(orm, env)
		{
		}

		/// <summary>
		/// Recupera a versão atual do sistema.
		/// </summary>
		public async Task<Versao> ObterVersaoAtual(int idTipoVersao)
		{
			return await Task.Run(() =>
			{
				// The version type is the only bind variable. The situation filter is fixed at 1
				// in the query text.
				var parameters = new System.Collections.Generic.Dictionary<string, object>();
				parameters.Add("p_id_tipo", idTipoVersao);
				// The version number is read as a string and wrapped in Versao unchanged.
				return new Versao(ORM.ExecuteScalar<string>(SQLSelectVersao, parameters));
			});
		}
	}
}
