/*
 * Startup page that runs once, on first appearance: it registers services, loads the configuration
 * and installed version, fills JALBEREXContext with profile, navigation, default parameters and
 * cache, and in the built-in sign-in path then routes to AutenticacaoPage. The two paths differ
 * only in one status text and that final navigation. Each step writes lblStatus before it runs,
 * and order matters: registration precedes every DependencyContainer.Get, and a failed config load
 * may ask the operator for a server, download a config and load again. Failures end either in
 * closing the app or in the error view.
 */
using JALBEREX.Common;
using JALBEREX.Common.XML;
using JALBEREX.Controls;
using JALBEREX.UI.View;
using JALBEREX.UI.ViewModel;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Mobile
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : BaseContentPage
    {
        /// <summary>
        /// Cleared before the try block, so a start that failed is not attempted again when the
        /// page appears later.
        /// </summary>
        private bool firstTry = true;

#pragma warning disable CS1591
        public LoadingPage()
        {
            InitializeComponent();
        }
#pragma warning restore CS1591

        /// <summary>
        /// async void, so every exception is caught here. A JALBEREXException is shown to the operator
        /// and the app closes. Anything else opens the error view.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!firstTry)
                return;

            firstTry = false;

            try
            {
                // When UseAuthenticationService is false, the app signs in through its own
                // AutenticacaoPage after the common steps.
                if (JALBEREXContext.UseAuthenticationService)
                {
                    await LoadApplication();
                }
                else
                {
                    await LoadApplicationBuiltInAuth();
                }
            }
            catch (JALBEREXException ex)
            {
                await DisplayAlert("Aviso", ex.Message, "Fechar");

                CloseApplication();
            }
            catch (Exception ex)
            {
                // The pages and their routes are only loaded at sign-in: the error page and server
                // setup (not menu pages) are loaded here.
                await LoadNavigationService();
                // The cast relies on INavigationService being registered as NavigationShell, as
                // Dependency.RegisterDependencies does.
                var navigation = (NavigationShell)JALBEREXContext.Navigation;
                navigation._allPagesItems = (await navigation.GetStaticPagesItems()).Where(p => !p.IsMenuVisible).ToList();
                await navigation.BuildMenu();
                // The original exception is handed to the error view only after the navigation
                // service and its menu are built.
                await ErroViewModel.Open(ex);
            }
        }

        private static void CloseApplication()
        {
            // Get can return null when no platform registered ICloseApplication; the app then
            // stays open after the alert.
            var closeApplication = DependencyContainer.Get<ICloseApplication>();
            closeApplication?.CloseApplication();
        }

        private async Task LoadApplication()
        {
            lblStatus.Text = "Carregando componentes...";
            // Comes first because the following steps resolve their services through
            // DependencyContainer.
            Dependency.RegisterDependencies();

            lblStatus.Text = "Carregando arquivo de configuração...";
            await LoadConfigFile();

            lblStatus.Text = "Verificando versão atual...";
            await LoadCurrentVersion();

            lblStatus.Text = "Iniciando serviços...";
            await LoadUsuarioService();

            lblStatus.Text = "Carregando opções do usuário...";
            await LoadNavigationService();

            lblStatus.Text = "Carregando parâmetros...";
            await LoadParametros();

            lblStatus.Text = "Configurando cache...";
            LoadCacheManager();
        }

        private async Task LoadApplicationBuiltInAuth()
        {
            lblStatus.Text = "Carregando componentes...";
            Dependency.RegisterDependencies();

            lblStatus.Text = "Carregando arquivo de configuração...";
            await LoadConfigFile();

            lblStatus.Text = "Verificando versão atual...";
            await LoadCurrentVersion();

            lblStatus.Text = "Iniciando serviços...";
            await LoadUsuarioService();

            lblStatus.Text = "Carregando interface do usuário...";
            await LoadNavigationService();

            lblStatus.Text = "Carregando parâmetros...";
            await LoadParametros();

            lblStatus.Text = "Configurando cache...";
            LoadCacheManager();

            lblStatus.Text = "Verificando usuário...";
            await OpenBuiltinAuthentication();
        }

        private async Task LoadUsuarioService()
        {
            await Task.Run(() =>
            {
                // Resolved on a thread-pool thread through Task.Run, and the instance is kept in
                // JALBEREXContext.Perfil.
                JALBEREXContext.Perfil = DependencyContainer.Get<IPerfilService>();
            });
        }

        private async Task LoadConfigFile()
        {
            Configuration configuration = null;

            try
            {
                // Any exception from Configuration.Load sends startup to the server prompt instead
                // of failing at once.
                configuration = await Configuration.Load();
            }
            catch (Exception ex)
            {
                // A null answer rethrows the first load error; otherwise a config is downloaded
                // for that answer and Load is tried once more, with a second failure propagating
                // to OnAppearing.
                var sigla = await OpenPopupServidor();
                if (sigla != null)
                {
                    var updateService = DependencyContainer.Get<IUpdateService>();
                    await updateService.DownloadConfig(sigla);

                    configuration = await Configuration.Load();
                }
                else
                {
                    throw ex;
                }
            }

            JALBEREXContext.Configuration = configuration;
        }

        private async Task LoadCurrentVersion()
        {
            // Any failure, including resolving the services, is ignored: ClientVersion stays
            // unchanged and startup goes on.
            try
            {
                var updateService = DependencyContainer.Get<IUpdateService>();
                var env = DependencyContainer.Get<JALBEREXEnvironment>();
                env.ClientVersion = await updateService.ObterVersaoInstalada();
            }
            catch { }
        }

        private async Task LoadNavigationService()
        {
            // Completes synchronously; awaiting Task.CompletedTask only gives the step a Task like
            // the others.
            JALBEREXContext.Navigation = DependencyContainer.Get<INavigationService>();

            await Task.CompletedTask;
        }

        /// <summary>
        /// Sets PermiteDigitacao to false as the default, so JALBEREXContext.ConfiguracaoLeitor
        /// must already be assigned when this step runs.
        /// </summary>
        private async Task LoadParametros()
        {
            //Parametros padrão...
            JALBEREXContext.ConfiguracaoLeitor.PermiteDigitacao = false;

            await Task.CompletedTask;
        }

        private async Task OpenBuiltinAuthentication()
        {
            // The leading // makes this an absolute Shell route, replacing the navigation stack
            // with AutenticacaoPage; it needs Shell.Current, so an AppShell must be the main page
            // by now.
            await Shell.Current.GoToAsync($"//{nameof(AutenticacaoPage)}");
        }

        private async Task<string> OpenPopupSigla()
        {
            var sigla = await DisplayInputBox("Informe a sigla de três letras da planta(unidade) ex: AND, DSP, MTZ etc..", "");
            return sigla;
        }

        private async Task<string> OpenPopupServidor()
        {
            // Uses this page's own input box; LoadConfigFile treats a null answer as giving up and
            // rethrows.
            return await DisplayInputBox("Informe o servidor da unidade (NT / aplicações)", "");
        }

        private void LoadCacheManager()
        {
            // ORIENTAÇÃO:
            // Não desabilitar, será usado para controle de dados em memória...

            var cacheManager = new CacheManager(new Microsoft.Extensions.Caching.Memory.MemoryCache(new Microsoft.Extensions.Caching.Memory.MemoryCacheOptions()));
            // The cache is a new in-process MemoryCache with default options, so nothing stored in
            // it outlives the app process.
            JALBEREXContext.CacheManager = cacheManager;
        }
    }
}
