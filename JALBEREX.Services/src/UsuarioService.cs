/*
 * Forwards every IUsuarioService call to IUsuarioBusiness with the same arguments and returns its
 * result unchanged. InserirAcesso is the one member that drives the unit of work inherited from
 * BaseService. It begins a transaction, runs the insert and commits, rolling back on any exception
 * before passing it on.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Services
{
    /// <summary>
    /// User, branch, program and permission lookups. Only InserirAcesso writes, in its own
    /// transaction.
    /// </summary>
    public class UsuarioService : BaseService, IUsuarioService
    {
        /// <summary>
        /// Injected by the constructor and used by every member. The class keeps no other state.
        /// </summary>
        private IUsuarioBusiness UsuarioBusiness;

        public UsuarioService(IUnitOfWork unit, IUsuarioBusiness usuarioBusiness)
            : base(unit)
        {
            UsuarioBusiness = usuarioBusiness;
        }

        public async Task<IUsuario> ObterUsuario(string cdUsuario)
        {
            return await UsuarioBusiness.ObterUsuario(cdUsuario);
        }

        public async Task<IEnumerable<IPrograma>> ObterProgramaUsuario(int cdEmpresa, int cdFilial, string cdUsuario, string cdProcessoGerencial, int idTipoVersao = 0)
        {
            return await UsuarioBusiness.ObterProgramaUsuario(cdEmpresa, cdFilial, cdUsuario, cdProcessoGerencial, idTipoVersao);
        }

        public async Task<IEnumerable<IModuloProcessoGerencial>> ObterModulos(string cdProcessoGerencial)
        {
            return await UsuarioBusiness.ObterModulos(cdProcessoGerencial);
        }

        public async Task InserirAcesso(string cdPrograma, string cdUsuario)
        {
            try
            {
                // The transaction begins before the business call so the access insert runs inside
                // it.
                UnitOfWork.BeginTransaction();
                await UsuarioBusiness.InserirAcesso(cdPrograma, cdUsuario);
                // Commit is reached only when InserirAcesso completed without throwing.
                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                // Rollback runs for any exception, including one from BeginTransaction or Commit
                // itself, and the exception then reaches the caller.
                UnitOfWork.Rollback();
                throw ex;
            }
        }

        public async Task<bool> VerificarPermissaoAcao(int cdEmpresa, int cdFilial, string cdProcessoGerencial, string cdPrograma, string cdUsuario, string cdAcao)
        {
            return await UsuarioBusiness.VerificarPermissaoAcao(cdEmpresa, cdFilial, cdProcessoGerencial, cdPrograma, cdUsuario, cdAcao);
        }

        /// <summary>
        /// Returns no value, so any refusal from the business layer can only reach the caller as an
        /// exception.
        /// </summary>
        public async Task ValidarPermissaoInventario(int cdEmpresa, int cdFilial, string cdProcessoGerencial, string cdPrograma, string cdUsuario, string cdAcao)
        {
            await UsuarioBusiness.ValidarPermissaoInventario(cdEmpresa, cdFilial, cdProcessoGerencial, cdPrograma, cdUsuario, cdAcao);
        }

        public async Task<ValidaAmbiente> ObterValidacaoAmbiente(int cdEmpresa, int cdFilial, string cdPrograma, string cdUsuario)
        {
            return await UsuarioBusiness.ObterValidacaoAmbiente(cdEmpresa, cdFilial, cdPrograma, cdUsuario);
        }

        public async Task<IEnumerable<IFilial>> ListarFilial(string cdUsuario, string cdProcessoGerencial, int isSomenteAtivos)
        {
            return await UsuarioBusiness.ListarFilial(cdUsuario, cdProcessoGerencial, isSomenteAtivos);
        }

        /// <summary>
        /// dsSenha is passed on exactly as received. No hashing or trimming happens here.
        /// </summary>
        public async Task<Result<Usuario>> ValidarUsuario(string cdUsuario, string dsSenha)
        {
            return await UsuarioBusiness.ValidarUsuario(cdUsuario, dsSenha);
        }

        /// <summary>
        /// ValidarLogin takes the whole Login object, while ValidarUsuario takes the code and
        /// password separately.
        /// </summary>
        public async Task<IUsuario> ValidarLogin(Login login)
        {
            return await UsuarioBusiness.ValidarLogin(login);
        }
    }
}
