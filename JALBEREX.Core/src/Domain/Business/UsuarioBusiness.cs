/*
 * Serves user lookups, program and module lists, access logging, permission checks and branch
 * lists by passing each call to the user repository. Two sign-in paths are built here:
 * ValidarUsuario reports failure as an ErrorResult, while ValidarLogin throws one
 * JALBEREXException for every failure. Both fetch the user first and cast it to Usuario with as,
 * so any other IUsuario implementation gives null and is handled like a missing user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Users: lookups, permissions and sign-in.
    /// </summary>
    public class UsuarioBusiness : BaseBusiness, IUsuarioBusiness
    {
        private readonly IUsuarioRepository UsuarioRepository;

        public UsuarioBusiness(IUsuarioRepository usuarioRepository)
        {
            this.UsuarioRepository = usuarioRepository;
        }

        public async Task<IUsuario> ObterUsuario(string cdUsuario)
        {
            return await UsuarioRepository.ObterUsuario(cdUsuario);
        }

        public async Task<IEnumerable<IPrograma>> ObterProgramaUsuario(int cdEmpresa, int cdFilial, string cdUsuario, string cdProcessoGerencial, int idTipoVersao)
        {
            return await UsuarioRepository.ObterProgramaUsuario(cdEmpresa, cdFilial, cdUsuario, cdProcessoGerencial, idTipoVersao);
        }

        public async Task<IEnumerable<IModuloProcessoGerencial>> ObterModulos(string cdProcessoGerencial)
        {
            return await UsuarioRepository.ObterModulos(cdProcessoGerencial);
        }

        public async Task InserirAcesso(string cdPrograma, string cdUsuario)
        {
            await UsuarioRepository.InserirAcesso(cdPrograma, cdUsuario);
        }

        public async Task<bool> VerificarPermissaoAcao(int cdEmpresa, int cdFilial, string cdProcessoGerencial, string cdPrograma, string cdUsuario, string cdAcao)
        {
            return await UsuarioRepository.VerificarPermissaoAcao(cdEmpresa, cdFilial, cdProcessoGerencial, cdPrograma, cdUsuario, cdAcao);
        }

        /// <summary>
        /// No value comes back, so a refusal can only reach the caller as an exception from the
        /// repository.
        /// </summary>
        public async Task ValidarPermissaoInventario(int cdEmpresa, int cdFilial, string cdProcessoGerencial, string cdPrograma, string cdUsuario, string cdAcao)
        {
            await UsuarioRepository.ValidarPermissaoInventario(cdEmpresa, cdFilial, cdProcessoGerencial, cdPrograma, cdUsuario, cdAcao);
        }

        public async Task<ValidaAmbiente> ObterValidacaoAmbiente(int cdEmpresa, int cdFilial, string cdPrograma, string cdUsuario)
        {
            return await UsuarioRepository.ObterValidacaoAmbiente(cdEmpresa, cdFilial, cdPrograma, cdUsuario);
        }

        public async Task<IEnumerable<IFilial>> ListarFilial(string cdUsuario, string cdProcessoGerencial, int isSomenteAtivos)
        {
            return await UsuarioRepository.ListarFilial(cdUsuario, cdProcessoGerencial, isSomenteAtivos);
        }

        /// <summary>
        /// Checks run in a fixed order: missing user, then inactive, then the password through
        /// ValidaSenha. Each failure returns a Faulty ErrorResult, and only the inactive case
        /// carries the user in Data. Success carries no message, AcaoRetornoEnum.Nenhuma and the
        /// user.
        /// </summary>
        public async Task<Result<Usuario>> ValidarUsuario(string cdUsuario, string dsSenha)
        {
            var usuario = await UsuarioRepository.ObterUsuario(cdUsuario) as Usuario;
            // Faulty makes the sign-in refuse the user with the message.
            if (usuario == null)
            {
                return new ErrorResult<Usuario>("Usuário não encontrado.") { Type = ResultTypeEnum.Faulty };
            }
            if (!usuario.IsAtivo)
            {
                return new ErrorResult<Usuario>("Usuário desativado.") { Type = ResultTypeEnum.Faulty, Data = usuario };
            }
            if (!usuario.ValidaSenha(dsSenha))
            {
                return new ErrorResult<Usuario>("Senha inválida.") { Type = ResultTypeEnum.Faulty };
            }
            return new SuccessResult<Usuario>(null, AcaoRetornoEnum.Nenhuma, usuario);
        }

        /// <summary>
        /// All three failures give the same message, so the caller cannot tell an unknown user from
        /// an inactive one or a wrong password. The password is compared to DsSenhaIndustria with
        /// plain string equality, which is ordinal and case-sensitive, and not through ValidaSenha.
        /// </summary>
        public async Task<IUsuario> ValidarLogin(Login login)
        {
            // The login carries the password already encrypted, as the user record stores it.
            var usuario = await UsuarioRepository.ObterUsuario(login.Username) as Usuario;
            if (usuario == null || !usuario.IsAtivo || usuario.DsSenhaIndustria != login.Password)
            {
                throw new JALBEREXException("Usuário ou senha inválidos.");
            }
            return usuario;
        }
    }
}
