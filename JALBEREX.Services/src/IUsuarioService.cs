/*
 * Declares user and access operations. They load a user and the programs and modules the user may
 * open in a management process. They record an access, check action permissions, run the
 * environment check, list the branches a user sees, and validate a password or a login.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de usuário.
    /// </summary>
    public interface IUsuarioService
    {
        Task<IUsuario> ObterUsuario(string cdUsuario);

        Task<IEnumerable<IPrograma>> ObterProgramaUsuario(int cdEmpresa, int cdFilial, string cdUsuario, string cdProcessoGerencial, int idTipoVersao = 0);

        Task<IEnumerable<IModuloProcessoGerencial>> ObterModulos(string cdProcessoGerencial);

        Task InserirAcesso(string cdPrograma, string cdUsuario);

        /// <summary>
        /// VerificarPermissaoAcao answers with a bool, while ValidarPermissaoInventario takes the
        /// same arguments and returns nothing.
        /// </summary>
        Task<bool> VerificarPermissaoAcao(int cdEmpresa, int cdFilial, string cdProcessoGerencial, string cdPrograma, string cdUsuario, string cdAcao);

        Task ValidarPermissaoInventario(int cdEmpresa, int cdFilial, string cdProcessoGerencial, string cdPrograma, string cdUsuario, string cdAcao);

        Task<ValidaAmbiente> ObterValidacaoAmbiente(int cdEmpresa, int cdFilial, string cdPrograma, string cdUsuario);

        Task<IEnumerable<IFilial>> ListarFilial(string cdUsuario, string cdProcessoGerencial, int isSomenteAtivos);

        Task<Result<Usuario>> ValidarUsuario(string cdUsuario, string dsSenha);

        Task<IUsuario> ValidarLogin(Login login);
    }
}
