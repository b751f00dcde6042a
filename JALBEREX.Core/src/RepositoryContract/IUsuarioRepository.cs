/*
 * Declares asynchronous user access queries. It covers loading a user, listing programs, modules
 * and branches, recording an access, and checking permissions and the environment. Programs,
 * modules and branches are all filtered by a process code.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IUsuarioRepository
    {
        Task<IUsuario> ObterUsuario(string cdUsuario);

        /// <summary>
        /// Overload chosen by an int code instead of the string user code.
        /// </summary>
        Task<IUsuario> ObterUsuario(int cdUsuarioIndustria);

        Task<IEnumerable<IPrograma>> ObterProgramaUsuario(int cdEmpresa, int cdFilial, string cdUsuario, string cdProcessoGerencial, int idTipoVersao);

        Task<IEnumerable<IModuloProcessoGerencial>> ObterModulos(string cdProcessoGerencial);

        Task InserirAcesso(string cdPrograma, string cdUsuario);

        /// <summary>
        /// Returns the permission as a bool; ValidarPermissaoInventario takes the same inputs but
        /// returns no value.
        /// </summary>
        Task<bool> VerificarPermissaoAcao(int cdEmpresa, int cdFilial, string cdProcessoGerencial, string cdPrograma, string cdUsuario, string cdAcao);

        Task ValidarPermissaoInventario(int cdEmpresa, int cdFilial, string cdProcessoGerencial, string cdPrograma, string cdUsuario, string cdAcao);

        Task<ValidaAmbiente> ObterValidacaoAmbiente(int cdEmpresa, int cdFilial, string cdPrograma, string cdUsuario);

        /// <summary>
        /// The active-only filter is an int, not a bool.
        /// </summary>
        Task<IEnumerable<IFilial>> ListarFilial(string cdUsuario, string cdProcessoGerencial, int isSomenteAtivos);
    }
}
