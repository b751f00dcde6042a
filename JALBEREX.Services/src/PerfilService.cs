/*
 * Holds the session profile of the logged-in operator: login credentials, user, permitted
 * branches, menu tree, platforms with their storage chambers, chosen branch and access time. Each
 * step calls a service resolved from DependencyContainer and stores the result on this instance,
 * so later steps depend on earlier ones. ValidarUsuario or CarregaUsuario must set Usuario before
 * CarregarFilialLogada runs, and InserirAcesso must set DtAcesso before ValidarAcesso compares it.
 * The last platform, user and database choices are written through ISettingsService and read back
 * from it lazily whenever the cached field is empty.
 */
using Newtonsoft.Json;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public class PerfilService : Common.IPerfilService
    {
        #region Campos

        /// <summary>
        /// Setting keys under which the last chosen platform, user and database are kept; values
        /// stored under a key are no longer read if that key is renamed.
        /// </summary>
        private const string UltimaPlataformaKey = "Autenticacao_nCdPlataforma";
        private const string UltimaPlataformaTextKey = "Autenticacao_cNmPlataforma";
        private const string UltimoUsuarioKey = "Autenticacao_nCdUsuario";
        private const string UltimoUsuarioTextKey = "Autenticacao_cNmUsuario";
        private const string UltimaBaseDadosKey = "Autenticacao_nCdBaseDados";

        /// <summary>
        /// Shared by every instance; resolved from the container on first use through DialogService
        /// unless a value was assigned to it first.
        /// </summary>
        private static IDialogService _dialogService;
        private decimal? _ultimaPlataformaID;
        private string _UltimaPlataformaText;
        private string _ultimoUsuarioID;
        private string _ultimoUsuarioText;
        private decimal? _ultimoBDID;
        private IPlataforma _plataforma;
        private IUsuario _usuario;
        private ILogin _login;

        #endregion Campos

        #region Propriedades

        private static IDialogService DialogService
        {
            get
            {
                if (_dialogService == null)
                {
                    _dialogService = DependencyContainer.Get<IDialogService>();
                }
                return _dialogService;
            }
            set { _dialogService = value; }
        }

        public List<IPlataforma> Plataformas { get; private set; }

        public List<IMenu> Menus { get; private set; }

        public List<string> Diretivas { get; set; }

        public IEmpresa EmpresaLogada { get; private set; }

        public IFilial FilialLogada { get; private set; }

        public IValidaAmbiente ValidaAmbiente { get; set; }

        /// <summary>
        /// Read-through cache over the settings store: the getter loads the stored value only while
        /// the field has no value, and the setter writes field and setting in one chained
        /// assignment. A stored value that is not a decimal reads as null through the as cast, so
        /// the store is queried again on every get.
        /// </summary>
        public decimal? UltimaPlataformaID
        {
            get
            {
                if (!this._ultimaPlataformaID.HasValue)
                {
                    this._ultimaPlataformaID = this.SettingsService[UltimaPlataformaKey] as decimal?;
                }
                return this._ultimaPlataformaID;
            }
            private set
            {
                this.SettingsService[UltimaPlataformaKey] = this._ultimaPlataformaID = value;
            }
        }

        public string UltimaPlataformaText
        {
            get
            {
                if (this._UltimaPlataformaText == null)
                {
                    this._UltimaPlataformaText = this.SettingsService[UltimaPlataformaTextKey] as string;
                }
                return this._UltimaPlataformaText;
            }
            private set
            {
                this.SettingsService[UltimaPlataformaTextKey] = this._UltimaPlataformaText = value;
            }
        }

        /// <summary>
        /// Same read-through pattern as UltimaPlataformaID; while the stored value is null or not a
        /// string, each get queries the settings store again.
        /// </summary>
        public string UltimoUsuarioID
        {
            get
            {
                if (this._ultimoUsuarioID == null)
                {
                    this._ultimoUsuarioID = this.SettingsService[UltimoUsuarioKey] as string;
                }
                return this._ultimoUsuarioID;
            }
            private set
            {
                this.SettingsService[UltimoUsuarioKey] = this._ultimoUsuarioID = value;
            }
        }

        public string UltimoUsuarioText
        {
            get
            {
                if (this._ultimoUsuarioText == null)
                {
                    this._ultimoUsuarioText = this.SettingsService[UltimoUsuarioTextKey] as string;
                }
                return this._ultimoUsuarioText;
            }
            private set
            {
                this.SettingsService[UltimoUsuarioTextKey] = this._ultimoUsuarioText = value;
            }
        }

        public decimal? UltimoBDID
        {
            get
            {
                if (!this._ultimoBDID.HasValue)
                {
                    this._ultimoBDID = this.SettingsService[UltimaBaseDadosKey] as decimal?;
                }
                return this._ultimoBDID;
            }

            private set
            {
                this.SettingsService[UltimaBaseDadosKey] = this._ultimoBDID = value;
            }
        }

        public DateTime DtAcesso { get; set; }

        /// <summary>
        /// Assigning a platform also persists its code and a display text, e.g. code 3 with
        /// description X gives "3-X". Assigning null stores a null code and the text "-", because
        /// null interpolates as an empty string.
        /// </summary>
        public IPlataforma Plataforma
        {
            get => _plataforma;
            set
            {
                _plataforma = value;
                UltimaPlataformaID = (decimal?)value?.Codigo;
                UltimaPlataformaText = $"{value?.Codigo:0}-{value?.Descricao}";
            }
        }

        /// <summary>
        /// Setting the user persists its code and name through UltimoUsuarioID and
        /// UltimoUsuarioText; assigning null stores null for both.
        /// </summary>
        public IUsuario Usuario
        {
            get => _usuario;
            private set
            {
                _usuario = value;
                UltimoUsuarioID = value?.CdUsuario;
                UltimoUsuarioText = value?.NomeUsuario;
            }
        }

        public ILogin Login { get => _login; private set => _login = value; }

        #endregion Propriedades

        private static void CarregaUsuarioAmbiente(Core.Domain.Entity.Usuario usuario)
        {
            var ambiente = DependencyContainer.Get<JALBEREXEnvironment>();
            ambiente.CdUsuario = usuario.CdUsuario;
            ambiente.NmUsuario = usuario.NmUsuario;
        }

        /// <summary>
        /// Returns null on success or on a failure that is neither Faulty nor Question, returns the
        /// message when the result is a Question so the caller can ask the operator, and throws
        /// JALBEREXException when it is Faulty.
        /// </summary>
        public async Task<string> ValidarUsuario(string cdUsuario, string dsSenha)
        {
            // Login is replaced before validation, so it holds these credentials even when
            // validation fails or throws.
            await ConfigurarLoginServico(cdUsuario, dsSenha);
            var resultadoUsuario = await DependencyContainer.Get<IUsuarioService>().ValidarUsuario(cdUsuario, dsSenha);
            // Usuario is taken from Data before Success is checked, so a failed validation still
            // overwrites the current user and its persisted settings with whatever Data holds.
            Usuario = resultadoUsuario.Data;
            if (!resultadoUsuario.Success)
            {
                if (resultadoUsuario.Type == ResultTypeEnum.Faulty)
                {
                    throw new JALBEREXException(resultadoUsuario.Message);
                }
                else if (resultadoUsuario.Type == ResultTypeEnum.Question)
                {
                    return resultadoUsuario.Message;
                }
            }
            return null;
        }

        /// <summary>
        /// Stores the user code together with the password encrypted by ICrypto; the work runs
        /// through Task.Run, away from the caller's thread.
        /// </summary>
        public async Task ConfigurarLoginServico(string cdUsuario, string dsSenha)
        {
            await Task.Run(() =>
            {
                var crypto = DependencyContainer.Get<ICrypto>();
                Login = new Core.Domain.Entity.Login
                {
                    Username = cdUsuario,
                    Password = crypto.Encrypt(dsSenha)
                };
            });
        }

        private static string ObterNomeDiretiva(string viewModelName, string diretiva)
        {
            return $"{viewModelName}_{diretiva}";
        }

        /// <summary>
        /// Directives are matched by their composed name, e.g. view model "A" with directive "B"
        /// looks for "A_B"; a null Diretivas list means no directive is granted.
        /// </summary>
        public bool TemDiretiva(string viewModelName, string diretiva)
        {
            return Diretivas != null && Diretivas.Contains(ObterNomeDiretiva(viewModelName, diretiva));
        }

        /// <summary>
        /// Clears login, branch and platform only; Usuario, Menus, Plataformas and the stored user
        /// keys stay as they are. Going through the Plataforma setter also overwrites the persisted
        /// platform settings.
        /// </summary>
        public void LimpaUsuario()
        {
            Login = null;
            FilialLogada = null;
            Plataforma = null;
        }

        #region Serviço

        public List<IModuloProcessoGerencial> Modulos { get; private set; }
        public string CdProcessoGerencial { get; set; }

        /// <summary>
        /// Takes company and branch from the configured FilialXML and delegates to the overload
        /// below.
        /// </summary>
        public async Task CarregaUsuario(string cdUsuario, string senha)
        {
            await CarregaUsuario(JALBEREXContext.Configuration.FilialXML.CdEmpresa, JALBEREXContext.Configuration.FilialXML.CdFilial, cdUsuario);
        }

        /// <summary>
        /// Loads the user unless the current one already has this code, then its branches, then the
        /// menu built from the modules of the current ProcessoGerencial and the programs the user
        /// may run in the given company and branch.
        /// </summary>
        public async Task CarregaUsuario(int empresa, int filial, string cdUsuario)
        {
            var UsuarioService = DependencyContainer.Get<IUsuarioService>();
            if (Usuario == null || Usuario.CdUsuario != cdUsuario)
            {
                var usuario = await UsuarioService.ObterUsuario(cdUsuario);
                if (usuario == null)
                {
                    // An unknown user ends the load without error, leaving Usuario, its branches
                    // and Modulos as they were.
                    return;
                }
                this.Usuario = usuario;
            }

            // Branches are reloaded on every call, also when the cached user is reused.
            Usuario.Filiais = await UsuarioService.ListarFilial(Usuario.CdUsuario, "JALBEREX", (int)TipoPermissaoEnum.Acesso);
            // A user with no branch is rejected before the menu is built, so Modulos keeps its
            // previous value.
            if (!Usuario.Filiais.Any())
            {
                throw new JALBEREXException("Usuário sem filial configurada.");
            }

            //Carrega o menu
            var modulos = await UsuarioService.ObterModulos(JALBEREXContext.ProcessoGerencial);
            TipoPermissaoEnum tpPermissao = TipoPermissaoEnum.Swich;
            IEnumerable<IPrograma> programas = await UsuarioService.ObterProgramaUsuario(empresa, filial, Usuario.CdUsuario, JALBEREXContext.ProcessoGerencial, (int)tpPermissao);

            // Only the root modules are kept; submodules and programs hang below them.
            Modulos = MontarMenu(modulos, programas);
        }

        /// <summary>
        /// Builds the tree from a flat module list: modules with CdModuloPai 0 become roots and
        /// each is filled recursively. E.g. modules 1 (parent 0) and 2 (parent 1) with a program of
        /// CdModulo 2 give root 1 holding submodule 2, which holds that program. Modules whose
        /// parent code matches no reached module never appear.
        /// </summary>
        private List<IModuloProcessoGerencial> MontarMenu(IEnumerable<IModuloProcessoGerencial> modulos, IEnumerable<IPrograma> programas)
        {
            var raiz = modulos.Where(w => w.CdModuloPai == 0).ToList();
            foreach (var item in raiz)
            {
                MontarMenu(item, modulos, programas);
            }
            return raiz;
        }

        /// <summary>
        /// Assigns a module's direct children and programs, then recurses with this module's
        /// programs removed, so deeper levels search a smaller list; siblings still receive the
        /// list their parent was given.
        /// </summary>
        private void MontarMenu(IModuloProcessoGerencial modulo, IEnumerable<IModuloProcessoGerencial> modulos, IEnumerable<IPrograma> programas)
        {
            modulo.ListaSubModulos = modulos.Where(w => w.CdModuloPai == modulo.Codigo).ToList();
            modulo.ListaProgramas = programas.Where(w => w.CdModulo == modulo.Codigo).ToList();
            programas = programas.Where(w => w.CdModulo != modulo.Codigo).ToList();
            foreach (var item in modulo.ListaSubModulos)
            {
                MontarMenu(item, modulos, programas);
            }
        }

        /// <summary>
        /// A null list from the service returns early and keeps the previous Plataformas; otherwise
        /// the list replaces it and each platform's storage chambers are loaded.
        /// </summary>
        public async Task CarregaPlataformas(int cdEmpresa, int cdFilial, bool IdSomentePesagemSuino, string cdUsuario)
        {
            var plataformas = await DependencyContainer.Get<IPlataformaService>().Listar(cdEmpresa, cdFilial, IdSomentePesagemSuino, cdUsuario);
            if (plataformas == null)
            {
                return;
            }
            Plataformas = plataformas.ToList();
            await CarregarCamarasPlataforma();
        }

        private async Task CarregarCamarasPlataforma()
        {
            if (Plataformas == null || Plataformas.Count == 0)
            {
                return;
            }
            var EnderecoService = DependencyContainer.Get<IEnderecoService>();
            foreach (var item in Plataformas)
            {
                // Chambers are fetched one platform at a time, each by its own company, branch and
                // code.
                item.Camaras = await EnderecoService.ListarLocalEstocagemPlataforma(item.CdEmpresa, item.CdFilial, item.Codigo);
            }
        }

        /// <summary>
        /// Stores the barcode prefix list under the cache key PrefixoCodigoBarra; nothing is cached
        /// when JALBEREXContext.CacheManager is null.
        /// </summary>
        public async Task CarregaPrefixoCodigoBarras()
        {
            var lstPrefixos = await DependencyContainer.Get<ICodigoBarraService>().ListarPrefixoCodigoBarra(1);
            JALBEREXContext.CacheManager?.Set("PrefixoCodigoBarra", lstPrefixos);
        }

        /// <summary>
        /// Requires Usuario with Filiais already loaded by CarregaUsuario. The branch must be in
        /// that list for the given company and code; otherwise FilialLogada is left null and
        /// JALBEREXException is thrown.
        /// </summary>
        public async Task CarregarFilialLogada(int cdEmpresa, int cdFilial)
        {
            FilialLogada = Usuario.Filiais.FirstOrDefault(f => f.CdEmpresa == cdEmpresa && f.Codigo == cdFilial);
            if (FilialLogada == null)
            {
                throw new JALBEREXException("Usuário sem acesso a filial");
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Unlike CarregarFilialLogada, reads the branch from IFilialService without checking the
        /// user's branch list; a null result throws.
        /// </summary>
        public async Task ConsultarFilialLogada(int cdEmpresa, int cdFilial)
        {
            FilialLogada = await DependencyContainer.Get<IFilialService>().Obter(cdEmpresa, cdFilial);
            if (FilialLogada == null)
            {
                throw new JALBEREXException("Filial não encontrada");
            }
        }

        public async Task CarregarValidacaoAmbiente(int cdEmpresa, int cdFilial, string cdPrograma, string cdUsuario)
        {
            ValidaAmbiente = await DependencyContainer.Get<IUsuarioService>().ObterValidacaoAmbiente(cdEmpresa, cdFilial, cdPrograma, cdUsuario);
        }

        /// <summary>
        /// Records an access for the user and keeps the returned time in DtAcesso, which
        /// ValidarAcesso later sends back for comparison.
        /// </summary>
        public async Task InserirAcesso(string cdUsuario)
        {
            this.DtAcesso = await DependencyContainer.Get<IAcessoService>().Inserir(cdUsuario, "C");
        }

        /// <summary>
        /// Runs only when a branch is logged in and its QtTempoConexao is non-zero, and then needs
        /// Usuario to be set. If the access service rejects the user code with DtAcesso, the
        /// operator is told of a connection on another device and the application is closed.
        /// </summary>
        public async Task ValidarAcesso()
        {
            if (FilialLogada == null || FilialLogada.QtTempoConexao == 0)
            {
                return;
            }

            //validar acesso
            bool retorno = await DependencyContainer.Get<IAcessoService>().Validar(Usuario.CdUsuario, "C", DtAcesso);
            if (!retorno)
            {
                await DialogService.DisplayAlert("Aviso", "Usuário conectado em outro dispositivo", "Fechar");
                CloseApplication();
            }
        }

        /// <summary>
        /// Resolved once per instance at construction, since field initializers run before the
        /// constructor body; the Ultimo properties read and write through it.
        /// </summary>
        ISettingsService SettingsService = DependencyContainer.Get<ISettingsService>();

        /// <summary>
        /// Does nothing when the container returns null for ICloseApplication, because of the
        /// null-conditional call.
        /// </summary>
        void CloseApplication()
        {
            DependencyContainer.Get<ICloseApplication>()?.CloseApplication();
        }
        #endregion Serviço
    }
}
