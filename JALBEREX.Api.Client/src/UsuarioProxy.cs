/*
 * Serves user, program, module, branch and permission lookups from the usuario resource of the
 * HTTP API. Most reads pass a leading string such as "programa" or "permissao_acao" before their
 * name/value pairs. The interface types in the signatures are satisfied by requesting the concrete
 * Usuario, Programa, ModuloProcessoGerencial and Filial types from GetAsync.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client
{
    public class UsuarioProxy : ClientBase, IUsuarioService
    {
        public UsuarioProxy() : base($"{ClientConfig.BASEURL}usuario") { }

        public async Task<IUsuario> ObterUsuario(string cdUsuario)
        {
            // Passes cdUsuario itself as the only argument, with no name before it, unlike every
            // other call here. The Usuario result converts implicitly to IUsuario.
            return await this.GetAsync<Usuario>(cdUsuario);
        }

        public async Task<IEnumerable<IPrograma>> ObterProgramaUsuario(int cdEmpresa, int cdFilial, string cdUsuario, string cdProcessoGerencial, int idTipoVersao = 0)
        {
            // idTipoVersao defaults to 0 and is sent with the other pairs. The Programa list comes
            // back as IEnumerable<IPrograma> through covariance.
            return await this.GetAsync<IEnumerable<Programa>>("programa", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdUsuario", cdUsuario, "cdProcessoGerencial", cdProcessoGerencial, "idTipoVersao", idTipoVersao);
        }

        public async Task<IEnumerable<IModuloProcessoGerencial>> ObterModulos(string cdProcessoGerencial)
        {
            return await this.GetAsync<IEnumerable<ModuloProcessoGerencial>>("modulo", "cdProcessoGerencial", cdProcessoGerencial);
        }

        public async Task InserirAcesso(string cdPrograma, string cdUsuario)
        {
            // A POST with a null body and no leading string, so cdPrograma and cdUsuario alone
            // carry the access record.
            await this.PostAsync<object>(null, "cdPrograma", cdPrograma, "cdUsuario", cdUsuario);
        }

        public async Task<bool> VerificarPermissaoAcao(int cdEmpresa, int cdFilial, string cdProcessoGerencial, string cdPrograma, string cdUsuario, string cdAcao)
        {
            return await this.GetAsync<bool>("permissao_acao", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdProcessoGerencial", cdProcessoGerencial, "cdPrograma", cdPrograma, "cdUsuario", cdUsuario, "cdAcao", cdAcao);
        }

        public async Task ValidarPermissaoInventario(int cdEmpresa, int cdFilial, string cdProcessoGerencial, string cdPrograma, string cdUsuario, string cdAcao)
        {
            // Sends the same pairs as VerificarPermissaoAcao under a different leading string. The
            // bool that comes back is awaited and discarded, so only an exception from GetAsync
            // can reach the caller.
            await this.GetAsync<bool>("permissao_inventario", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdProcessoGerencial", cdProcessoGerencial, "cdPrograma", cdPrograma, "cdUsuario", cdUsuario, "cdAcao", cdAcao);
        }

        public async Task<ValidaAmbiente> ObterValidacaoAmbiente(int cdEmpresa, int cdFilial, string cdPrograma, string cdUsuario)
        {
            return await this.GetAsync<ValidaAmbiente>("validacao_ambiente", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdPrograma", cdPrograma, "cdUsuario", cdUsuario);
        }

        public async Task<IEnumerable<IFilial>> ListarFilial(string cdUsuario, string cdProcessoGerencial, int isSomenteAtivos)
        {
            // isSomenteAtivos is an int, not a bool, and is forwarded unchanged.
            return await this.GetAsync<IEnumerable<Filial>>("filial", "cdUsuario", cdUsuario, "cdProcessoGerencial", cdProcessoGerencial, "isSomenteAtivos", isSomenteAtivos);
        }

        public async Task<Result<Usuario>> ValidarUsuario(string cdUsuario, string dsSenha)
        {
            return await this.GetAsync<Result<Usuario>>("validacao_usuario", "cdUsuario", cdUsuario, "dsSenha", dsSenha);
        }

        public async Task<IUsuario> ValidarLogin(Login login)
        {
            // Posts the same Login type that AutenticacaoProxy.Login sends, but under
            // "validacao_login". It gets back a Usuario, returned as IUsuario, instead of a token.
            return await this.PostAsync<Usuario>(login, "validacao_login");
        }
    }
}
