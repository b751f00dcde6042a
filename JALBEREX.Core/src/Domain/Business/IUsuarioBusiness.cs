/*
 * Contract for user operations: loading a user, their programs, modules and filiais, checking
 * action permissions and the environment, recording access and validating login.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IUsuarioBusiness
    {
        Task<IUsuario> ObterUsuario(string cdUsuario);
        Task<IEnumerable<IPrograma>> ObterProgramaUsuario(int cdEmpresa, int cdFilial, string cdUsuario, string cdProcessoGerencial, int idTipoVersao);
        Task<IEnumerable<IModuloProcessoGerencial>> ObterModulos(string cdProcessoGerencial);
        Task InserirAcesso(string cdPrograma, string cdUsuario);
        Task<bool> VerificarPermissaoAcao(int cdEmpresa, int cdFilial, string cdProcessoGerencial, string cdPrograma, string cdUsuario, string cdAcao);
        /// <summary>
        /// Takes the same arguments as VerificarPermissaoAcao but has no result value, so any
        /// outcome reaches callers only through the task.
        /// </summary>
        Task ValidarPermissaoInventario(int cdEmpresa, int cdFilial, string cdProcessoGerencial, string cdPrograma, string cdUsuario, string cdAcao);
        Task<ValidaAmbiente> ObterValidacaoAmbiente(int cdEmpresa, int cdFilial, string cdPrograma, string cdUsuario);
        Task<IEnumerable<IFilial>> ListarFilial(string cdUsuario, string cdProcessoGerencial, int isSomenteAtivos);
        /// <summary>
        /// Wraps the concrete Usuario in a Result, whereas ValidarLogin yields IUsuario from a
        /// Login object.
        /// </summary>
        Task<Result<Usuario>> ValidarUsuario(string cdUsuario, string dsSenha);
        Task<IUsuario> ValidarLogin(Login login);
    }
}
