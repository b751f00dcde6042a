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
	/// Classe que representa a implementação dos tipos de transações no banco de dados Oracle.
	/// </summary>
	public class UsuarioRepository : BaseRepository, IUsuarioRepository
	{
		#region "Parâmetros utilizados na sql. Ex: Select * from veiculo where cod = :cod. Ref. UsuarioRepository"

		/// <summary>
		/// Usuário.
		/// </summary>
		private const string SQLSelectUsuario = "JALBEREX7522.PrcRetornaUsuario";

		/// <summary>
		/// Usuário.
		/// </summary>
		private const string SQLSelectUsuarioIndustria = "JALBEREX7522.PrcRetornaUsuarioIndustria";

		/// <summary>
		/// Programas do usuário.
		/// </summary>
		private const string SQLSelectProgramaUsuario = "JALBEREX7522.PrcListaProgramaUsuario";

		/// <summary>
		/// Módulos do processo gerencial.
		/// </summary>
		private const string SQLSelectModulo = "JALBEREX7522.PrcBuscaModProcGrc";

		/// <summary>
		/// Função de verificação das ações do usuário
		/// </summary>
		private const string SQLFunAcoesUsuario = "select JALBEREX7522.FunAcoesUsuario(:p_empresa, :p_filial, :p_processo, :p_programa, :p_usuario, :p_acao) from dual";

		#endregion "Parâmetros utilizados na sql. Ex: Select * from veiculo where cod = :cod. Ref. UsuarioRepository"

		/// <summary>
		/// Construtor default
		/// </summary>
		/// <param name="orm"></param>
		/// <param name="env"></param>
		public UsuarioRepository(IORM orm, JALBEREXEnvironment env)
			: base(orm, env)
		{
		}

		#region Métodos Assíncronos

		/// <summary>
		/// Pega o usuario do ORM
		/// </summary>
		/// <param name="cdUsuario"></param>
		/// <returns></returns>
		public async Task<IUsuario> ObterUsuario(string cdUsuario)
		{
			return await Task.Run(() =>
			{
				var parameters = new Dictionary<string, object>();
				// Both ObterUsuario overloads use the key p_usuario. This one sends the user code
				// as a string to PrcRetornaUsuario.
				parameters.Add("p_usuario", cdUsuario);

				const string parameterCursor = "o_cRefCursor";

				return ORM.Load<Usuario>(SQLSelectUsuario, parameters, parameterCursor);
			});

		}

		/// <summary>
		/// Pega o usuario do ORM pelo código
		/// </summary>
		/// <param name="cdUsuarioIndustria"></param>
		/// <returns></returns>
		public async Task<IUsuario> ObterUsuario(int cdUsuarioIndustria)
		{
			return await Task.Run(() =>
			{
				var parameters = new Dictionary<string, object>();
				// The integer industry code goes to a different procedure,
				// PrcRetornaUsuarioIndustria, under the same key name.
				parameters.Add("p_usuario", cdUsuarioIndustria);

				const string parameterCursor = "o_cRefCursor";

				return ORM.Load<Usuario>(SQLSelectUsuarioIndustria, parameters, parameterCursor);
			});

		}

		/// <summary>
		/// Obtém a lista de programas do usuário agrupados por módulo.
		/// </summary>
		public async Task<IEnumerable<IPrograma>> ObterProgramaUsuario(int cdEmpresa, int cdFilial, string cdUsuario, string cdProcessoGerencial, int idTipoVersao = 0)
		{
			return await Task.Run(() =>
			{
				// Entries are added one by one. The keys, not the argument order, tie each value
				// to the procedure parameter.
				var parameters = new Dictionary<string, object>();
				parameters.Add("p_cd_empresa", cdEmpresa);
				parameters.Add("p_cd_filial", cdFilial);
				parameters.Add("p_processo", cdProcessoGerencial);
				parameters.Add("p_usuario", cdUsuario);
				// When the caller omits the version type, 0 is sent.
				parameters.Add("p_id_tipo_versao", idTipoVersao);

				const string parameterCursor = "o_cRefCursor";

				return ORM.LoadList<Programa>(SQLSelectProgramaUsuario, parameters, parameterCursor);
			});
		}

		/// <summary>
		/// Obtém a lista de módulos
		/// </summary>
		public async Task<IEnumerable<IModuloProcessoGerencial>> ObterModulos(string cdProcessoGerencial)
		{
			return await Task.Run(() =>
			{
				var parameters = new Dictionary<string, object>();
				// This procedure's parameter is named without the p_ prefix used everywhere else
				// in this class.
				parameters.Add("processo", cdProcessoGerencial);

				const string parameterCursor = "o_cRefCursor";

				return ORM.LoadList<ModuloProcessoGerencial>(SQLSelectModulo, parameters, parameterCursor);
			});
		}

		/// <summary>
		/// Grava log de acesso dos usuários nos programas
		/// </summary>
		public async Task InserirAcesso(string cdPrograma, string cdUsuario)
		{
			await Task.Run(() =>
				{
					var parameters = new Dictionary<string, object>();
					parameters.Add("p_cd_programa", cdPrograma);
					parameters.Add("p_cd_usuario", cdUsuario);

					// Access logging lives in package JALBEREX7573, not in JALBEREX7522 like the
					// other user procedures.
					ORM.Execute("JALBEREX7573.PrcInserirAcessoPrograma", parameters);
				});
		}

		/// <summary>
		/// Verifica permissão de acesso ao programa
		/// </summary>
		public async Task<bool> VerificarPermissaoAcao(int cdEmpresa, int cdFilial, string cdProcessoGerencial, string cdPrograma, string cdUsuario, string cdAcao)
		{
			return await Task.Run(() =>
			{
				// These keys must match the bind names written in SQLFunAcoesUsuario. They differ
				// from the p_cd_ names used by ValidarPermissaoInventario.
				var parameters = new Dictionary<string, object>
				{
					{ "p_empresa", cdEmpresa },
					{ "p_filial", cdFilial},
					{ "p_processo", cdProcessoGerencial },
					{ "p_programa", cdPrograma },
					{ "p_usuario", cdUsuario },
					{ "p_acao", cdAcao }
				};

				// The function's result is read directly as a bool.
				return ORM.ExecuteScalar<bool>(SQLFunAcoesUsuario, parameters);

			});
		}

		/// <summary>
		/// Verifica permissão de acesso ao programa, apenas no Inventario
		/// </summary>
		public async Task ValidarPermissaoInventario(int cdEmpresa, int cdFilial, string cdProcessoGerencial, string cdPrograma, string cdUsuario, string cdAcao)
		{
			// The method returns no value, so a refused permission can reach the caller only as an
			// exception from the procedure call.
			await Task.Run(() =>
			{
				var parameters = new Dictionary<string, object>
				{
					{ "p_cd_empresa", cdEmpresa },
					{ "p_cd_filial", cdFilial},
					{ "p_cd_processo", cdProcessoGerencial },
					{ "p_cd_programa", cdPrograma },
					{ "p_cd_usuario", cdUsuario },
					{ "p_cd_acao", cdAcao }
				};

				// This is the only procedure name here written in lower case.
				ORM.Execute("jalberex7522.PrcValidarPermissaoInventario", parameters);
			});
		}

		/// <summary>
		/// Obtém a validação do ambiente para o programa do usuário.
		/// </summary>
		public async Task<ValidaAmbiente> ObterValidacaoAmbiente(int cdEmpresa, int cdFilial, string cdPrograma, string cdUsuario)
		{
			return await Task.Run(() =>
			{
				var parameters = new Dictionary<string, object>();
				parameters.Add("p_cd_programa", cdPrograma);
				parameters.Add("p_cd_empresa", cdEmpresa);
				parameters.Add("p_cd_filial", cdFilial);
				parameters.Add("p_cd_usuario", cdUsuario);

				const string parameterCursor = "o_cRefCursor";

				return ORM.Load<ValidaAmbiente>("JALBEREX7522.PrcValidaAmbiente", parameters, parameterCursor, false);
			});
		}

		/// <summary>
		/// Lista as Filiais do usuário
		/// </summary>
		/// <param name="cdUsuario"></param>
		/// <param name="cdProcessoGerencial"></param>
		/// <param name="isSomenteAtivos">se deseja somente as filiais atuais</param>
		/// <returns></returns>
		public async Task<IEnumerable<IFilial>> ListarFilial(string cdUsuario, string cdProcessoGerencial, int isSomenteAtivos)
		{
			return await Task.Run(() =>
			{
				var parameters = new Dictionary<string, object>();
				parameters.Add("p_usuario", cdUsuario);
				parameters.Add("p_processo", cdProcessoGerencial);
				// The active-only flag is an int and is passed through unchanged.
				parameters.Add("p_somenteAtivos", isSomenteAtivos);

				const string parameterCursor = "o_cRefCursor";

				return ORM.LoadList<Filial>("JALBEREX7522.PrcListaUsuarioFilial", parameters, parameterCursor);
			
			});
		}
		#endregion Métodos Assíncronos
	}
}
