/*
 * Repository that looks up a name by an integer code through a scalar SQL function and loads
 * single or listed records from stored procedures in the jalberex7522 package. Each method builds
 * a parameter dictionary and wraps its synchronous ORM call in Task.Run.
 */
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Data {
	public class CadastroRepository : BaseRepository, ICadastroRepository {
		/// <summary>
		/// The :p_sif placeholder is matched by the "p_sif" key added in RetornarNomeFornecedor.
		/// </summary>
		private const String SQLFunNomeFornecedor = "select JALBEREX7522.FunRetornaNomeFornecedorSif(:p_sif) from dual ";

		public CadastroRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env) {
		}

		public async Task<string> RetornarNomeFornecedor(int nrSif) {
			return await Task.Run(() => {
				var parameters = new Dictionary<string, object>();
				parameters.Add("p_sif", nrSif);
				// The result is returned as it comes, with no null check, unlike ValidaRFID, which
				// turns it into a bool.
				var r = ORM.ExecuteScalar<String>(SQLFunNomeFornecedor, parameters);
				return r;
			});
		}

		public async Task<SifAuxiliar> ConsultarSifAuxiliar(long? cdBase, int? cdEstab, int? nrSif, int? cdLocalEstoque) {
			return await Task.Run(() => {
				// All four filters are nullable and sent as null when absent; Load maps the cursor
				// to one SifAuxiliar.
				var prameters = new Dictionary<string, object> {
					{ "p_cd_base", cdBase },
					{ "p_cd_estab", cdEstab },
					{ "p_nr_certificado_inspecao", nrSif },
					{ "p_cd_local_estoque", cdLocalEstoque }
				};

				var db = ORM.Load<SifAuxiliar>("jalberex7522.PrcConsultarSifAuxiliar", prameters, "o_cRefCursor");
				return db;
			});
		}

		public async Task<List<VariavelAmbiente>> ListarVariaveisAmbiente(long? cdVariavel) {
			return await Task.Run(() => {
				var prameters = new Dictionary<string, object> {
					{ "p_cd_variavel_ambiente", cdVariavel }
				};
				// A null cdVariavel is passed through as null, and each cursor row becomes one
				// VariavelAmbiente.
				var db = ORM.LoadList<VariavelAmbiente>("jalberex7522.PrcListarVariavelAmbiente", prameters, "o_cRefCursor");
				return db;
			});
		}
	}
}
