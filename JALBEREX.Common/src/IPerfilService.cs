using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Common
{
    /// <summary>
    /// Fornece os dados carregados no login
    /// </summary>
    public interface IPerfilService
    {
        /// <summary>
        /// Login remoto no webservice
        /// </summary>
        ILogin Login { get; }

        /// <summary>
        /// Informações do usuario como:
        /// Filiais,
        /// Nome,
        /// CdUsuario
        /// </summary>
        IUsuario Usuario { get; }

        /// <summary>
        /// Plataforma selecionada no login
        /// </summary>
        IPlataforma Plataforma { get; set; }

        /// <summary>
        /// Todas as plataformas da filial selecionada no login
        /// </summary>
        List<IPlataforma> Plataformas { get; }

        /// <summary>
        /// Todos os menus que não sejam diretivas
        /// </summary>
        List<IMenu> Menus { get; }

        /// <summary>
        /// Directive names the user holds, kept apart from Menus.
        /// </summary>
        List<string> Diretivas { get; set; }

        /// <summary>
        /// Company and branch of the current login.
        /// </summary>
        IEmpresa EmpresaLogada { get; }
        IFilial FilialLogada { get; }
        IValidaAmbiente ValidaAmbiente { get; set; }
        /// <summary>
        /// Last user, platform and database chosen, for reuse in the next login.
        /// </summary>
        string UltimoUsuarioID { get; }
        decimal? UltimaPlataformaID { get; }
        decimal? UltimoBDID { get; }

        /// <summary>
        /// Access timestamp of the session.
        /// </summary>
        DateTime DtAcesso { get; set; }

        /// <summary>
        /// Limpa o obj Usuario
        /// </summary>
        void LimpaUsuario();
        /// <summary>
        /// Verifica se o usuario atual tem a diretiva passada em tela
        /// </summary>
        /// <param name="tela"></param>
        /// <param name="diretiva"></param>
        /// <returns></returns>
        bool TemDiretiva(string tela, string diretiva);

        /// <summary>
        /// Autentica o usuario na rede
        /// </summary>
        /// <param name="cdUsuario"></param>
        /// <param name="dsSenha"></param>
        /// <returns></returns>
        Task<string> ValidarUsuario(string cdUsuario, string dsSenha);

        /// <summary>
        /// Records an access for the user.
        /// </summary>
        Task InserirAcesso(string cdUsuario);

        /// <summary>
        /// Checks whether the current access is still allowed.
        /// </summary>
        Task ValidarAcesso();
        List<IModuloProcessoGerencial> Modulos { get; }

        /// <summary>
        /// Two overloads load the user either from credentials or from a company, branch and user
        /// code.
        /// </summary>
        Task CarregaUsuario(string cdUsuario, string senha);

        Task CarregaUsuario(int empresa, int filial, string cdUsuario);
        /// <summary>
        /// Carrega as plataformas no itens_movto que não estejam marcados para estufa.
        /// </summary>
        /// <param name="cdEmpresa"></param>
        /// <param name="cdFilial"></param>
        /// <param name="IdSomentePesagemSuino"></param>
        /// <param name="cdUsuario"></param>
        /// <returns></returns>
        Task CarregaPlataformas(int cdEmpresa, int cdFilial, bool IdSomentePesagemSuino, string cdUsuario);

        /// <summary>
        /// Loads the barcode prefixes.
        /// </summary>
        Task CarregaPrefixoCodigoBarras();

        /// <summary>
        /// Carrega a Filial selecionada
        /// </summary>
        /// <param name="cdEmpresa"></param>
        /// <param name="cdFilial"></param>
        /// <returns></returns>
        Task CarregarFilialLogada(int cdEmpresa, int cdFilial);

        /// <summary>
        /// Queries the branch, separate from CarregarFilialLogada.
        /// </summary>
        Task ConsultarFilialLogada(int cdEmpresa, int cdFilial);

        /// <summary>
        /// Loads the environment rules for a program and user into ValidaAmbiente.
        /// </summary>
        Task CarregarValidacaoAmbiente(int cdEmpresa, int cdFilial, string cdPrograma, string cdUsuario);

        /// <summary>
        /// Sets the credentials used for service calls.
        /// </summary>
        Task ConfigurarLoginServico(string cdUsuario, string dsSenha);
    }
}
