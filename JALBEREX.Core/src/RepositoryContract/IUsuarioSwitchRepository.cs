/*
 * Declares asynchronous loading of a user by code and of that user's platforms, menus, directives
 * and companies, plus recording a logon.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IUsuarioSwitchRepository
    {
        Task<Usuario> ObterUsuario(string cSigla);

        Task<List<Plataforma>> ObterPlataformaUsuario(decimal nCdUsuario);

        /// <summary>
        /// Callers that omit the system code get 10, in this call and in ObterDiretivaUsuario.
        /// </summary>
        Task<List<Menu>> ObterMenuUsuario(decimal nCdUsuario, decimal nCdSistema = 10);

        Task<List<string>> ObterDiretivaUsuario(decimal nCdUsuario, decimal nCdSistema = 10);

        Task<List<Empresa>> ObterEmpresaUsuario(decimal nCdUsuario);

        /// <summary>
        /// Takes only the login flag, with no user argument.
        /// </summary>
        Task SalvaLogon(bool login);
    }
}
