/*
 * Edits the connection settings: database server, catalog and key-provider server. On first show
 * it fills them from the loaded configuration, or it asks for a plant code and loads that
 * configuration. Salvar writes the three fields back into the same Configuration object, derives
 * two network paths from the server, saves, and offers to close the app. Reset asks for the plant
 * code again, and Cancelar returns to the login page. Errors in these steps are shown through
 * DisplayError.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Common.XML;

namespace JALBEREX.UI.ViewModel
{
    public class ConfiguracaoViewModel : BaseViewModel
    {
        private string _DatabaseServer;
        public string DatabaseServer
        {
            get => _DatabaseServer;
            set
            {
                if (_DatabaseServer == value)
                    return;

                _DatabaseServer = value;
                RaisePropertyChanged(nameof(DatabaseServer));
            }
        }

        private string _DatabaseCatalog;
        public string DatabaseCatalog
        {
            get => _DatabaseCatalog;
            set
            {
                if (_DatabaseCatalog == value)
                    return;

                _DatabaseCatalog = value;
                RaisePropertyChanged(nameof(DatabaseCatalog));
            }
        }

        private string _ADServer;
        public string ADServer
        {
            get => _ADServer;
            set
            {
                if (_ADServer == value)
                    return;

                _ADServer = value;
                RaisePropertyChanged(nameof(ADServer));
            }
        }

        /// <summary>
        /// Holds the object loaded by CarregaConfiguracao. AtualizaConfiguracao later changes this
        /// same instance, and Salvar persists it.
        /// </summary>
        private Configuration _Configuration;
        private Configuration Configuration
        {
            get => _Configuration;
            set
            {
                if (Equals(_Configuration, value))
                    return;

                _Configuration = value;
                RaisePropertyChanged(nameof(Configuration));
            }
        }


        public ICommand SalvarCommand => GetCommand(Salvar);
        public ICommand CancelarCommand => GetCommand(Cancelar);
        public ICommand ResetCommand => GetCommand(Reset);

        public override async Task OnShow()
        {
            await base.OnShow();

            // Loading runs only on the first show, so edits that are not yet saved survive when
            // the page is shown again.
            if (IsFirstShow)
            {
                await LoadData();
            }
        }

        private async Task LoadData()
        {
            try
            {
                IsProcessing = true;

                if (JALBEREXContext.Configuration != null)
                {
                    CarregaConfiguracao(JALBEREXContext.Configuration);
                }
                else
                {
                    await CarregaConfiguracaoSigla();
                }                
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task CarregaConfiguracaoSigla() {
            var sigla = await OpenPopupSigla();
            // An empty or cancelled answer leaves the current fields and Configuration unchanged.
            if (!string.IsNullOrEmpty(sigla))
                CarregaConfiguracao(await Configuration.Load(sigla));
        }
        private async Task<string> OpenPopupSigla()
        {
            return await DisplayInputBox("Informe a sigla de três letras da planta(unidade) ex: AND, DSP, MTZ etc..", "");
        }

        private void CarregaConfiguracao(Configuration configuration)
        {
            Configuration = configuration;
            DatabaseServer = configuration.Dataconnection.Server;
            DatabaseCatalog = configuration.Dataconnection.Catalog;
             ADServer = configuration.Dataconnection.Keyprovider.Server;
        }

        private void AtualizaConfiguracao()
        {
            Configuration.Dataconnection.Server = DatabaseServer;
            Configuration.Dataconnection.Catalog = DatabaseCatalog;
            Configuration.Dataconnection.Keyprovider.Server = ADServer;
            // Both paths are built from ADServer. For example, "srv01" gives
            // \\srv01\SYSD\Mobile\Android and \\srv01\SYSD\File.
            Configuration.Application.PackagePath = @"\\" + ADServer + @"\SYSD\Mobile\Android";
            Configuration.System.Diretorioembarquedesembarque = @"\\" + ADServer + @"\SYSD\File"; 
        }

        private async Task Salvar()
        {
            // A field that is empty or only whitespace blocks the save before anything is written.
            if (string.IsNullOrWhiteSpace(DatabaseServer) ||
                string.IsNullOrWhiteSpace(DatabaseCatalog) ||
                string.IsNullOrWhiteSpace(ADServer))
            {
                DisplayAlert("Todos os parâmetros são obrigatórios!");
                return;
            }

            try
            {
                IsProcessing = true;

                AtualizaConfiguracao();

                await Configuration.Save(Configuration);
                // The app is closed only if the user confirms. Cancelling keeps it running after
                // the save has already happened.
                if (await DisplayAlert("Atenção!", "A aplicação precisa ser reiniciada!", "OK", "Cancelar"))
                {
                    var closeApplication = DependencyContainer.Get<ICloseApplication>();
                    closeApplication.CloseApplication();
                }
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task Cancelar()
        {
            try
            {
                await NavigationService.OpenPage(nameof(AutenticacaoViewModel));
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        private async Task Reset()
        {
            try
            {
                await CarregaConfiguracaoSigla();
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        /// <summary>
        /// Static entry point used by other screens to open this page by its view model name.
        /// </summary>
        public static async Task Open()
        {
            try
            {
                await NavigationService.OpenPage(nameof(ConfiguracaoViewModel));
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }
    }
}
