/*
 * Backs the login screen: it holds the typed user code and password and the branch chosen from the
 * shared configuration. It runs the sign-in sequence behind the OK command. Filial reads and
 * writes JALBEREXContext.Configuration.FilialXML directly instead of a local field, so the choice
 * is stored in the shared configuration. Confirmar runs its steps in a fixed order, and any
 * exception ends the sequence with an alert.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Common.XML;
using JALBEREX.Core.Domain.Entity;
using Xamarin.Essentials;

namespace JALBEREX.UI.ViewModel
{
    public class AutenticacaoViewModel : BaseViewModel
    {
        private string _CdUsuario = "USUARIO";
        private string _DsSenha = "<senha>";

        public string CdUsuario
        {
            get => _CdUsuario;
            set
            {
                if (_CdUsuario == value)
                    return;

                _CdUsuario = value;
                RaisePropertyChanged(nameof(CdUsuario));
            }
        }

        public string DsSenha
        {
            get => _DsSenha;
            set
            {
                if (_DsSenha == value)
                    return;

                _DsSenha = value;
                RaisePropertyChanged(nameof(DsSenha));
            }
        }

        public string Versao => DependencyContainer.Get<JALBEREXEnvironment>().ClientVersion;

        public AutenticacaoViewModel()
        {
            // Overrides the field default with the profile's last user ID. If Perfil is null this
            // assigns null, so Confirmar will do nothing until a code is typed.
            CdUsuario = JALBEREXContext.Perfil?.UltimoUsuarioID;
        }

        public System.Collections.Generic.List<FilialXML> Filiais
        {
            get
            {
                // When the configuration lists exactly one branch, it is selected automatically.
                // The Equals guard in the setter stops repeated reads from raising notifications
                // again.
                if (JALBEREXContext.Configuration?.FiliaisXML?.Count == 1)
                {
                    Filial = JALBEREXContext.Configuration.FiliaisXML.FirstOrDefault();
                }
                return JALBEREXContext.Configuration?.FiliaisXML;
            }
        }

        public FilialXML Filial
        {
            get => JALBEREXContext.Configuration?.FilialXML;
            set
            {
                if (Equals(Filial, value))
                    return;

                if (JALBEREXContext.Configuration != null)
                {
                    JALBEREXContext.Configuration.FilialXML = value;
                }
                RaisePropertyChanged(nameof(Filial));
            }
        }

        public ICommand OKCommand => GetCommand(Confirmar);
        public ICommand ConfigurarCommand => GetCommand(Configurar);

        private async Task Confirmar()
        {
            // A missing input makes the command return silently, before IsProcessing is set.
            if (CdUsuario == null || DsSenha == null || Filial == null) return;

            try
            {
                IsProcessing = true;

              
                // Upper-cases the code once, so "abc" becomes "ABC" for every later call, and the
                // bound field shows the new value.
                CdUsuario = CdUsuario.ToUpper();

                await ConfigurarServicos();
                await JALBEREXContext.Perfil.ConfigurarLoginServico(CdUsuario, DsSenha);
                await DownloadConfig();
                var major = DeviceInfo.Version.Major;
                // Fails the login when the OS major version is below 13 and the manufacturer
                // string contains the fixed name. For example, major 11 throws, and the catch
                // shows the message ending in "11".
                if (major < 13 && DeviceInfo.Manufacturer.Contains("Zebra"))
                {
                    throw new JALBEREXException("O seu Coletor Android precisa ser atualizado para a versão 13. Procure seu TI LOCAL! \nVersão: " + major);
                }
                // ValidarUsuario reports failure as text instead of throwing. Any non-empty text
                // is shown and login stops, and finally still clears IsProcessing.
                string erroValidaAcesso = await JALBEREXContext.Perfil.ValidarUsuario(CdUsuario, DsSenha);
                if (!string.IsNullOrEmpty(erroValidaAcesso))
                {
                    DisplayAlert(erroValidaAcesso);
                    return;
                }

                await JALBEREXContext.Perfil.CarregaUsuario(CdUsuario, DsSenha);
                
                await JALBEREXContext.Perfil.CarregaPlataformas(Filial.CdEmpresa, Filial.CdFilial, false, CdUsuario);
                await JALBEREXContext.Perfil.CarregaPrefixoCodigoBarras();

              
                await JALBEREXContext.Perfil.CarregarFilialLogada(Filial.CdEmpresa, Filial.CdFilial);
                await JALBEREXContext.Perfil.InserirAcesso(CdUsuario);

                await IniciarTimerAcesso();
                await IniciarTimerVersao();
                await JALBEREXContext.Navigation.Initialize();
                await JALBEREXContext.Navigation.OpenPage("Welcome");
               
            }
            catch (Exception ex)
            {
                DisplayAlert(ex.Message);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task DownloadConfig()
        {
            var updateService = DependencyContainer.Get<IUpdateService>();
            await updateService.DownloadConfig();
        }
        
        private async Task IniciarTimerAcesso()
        {
            var timerAcessoService = DependencyContainer.Get<ITimerAcessoService>();
            timerAcessoService.Iniciar();
            await Task.CompletedTask;
        }
        
        private async Task IniciarTimerVersao()
        {
            var timerAcessoService = DependencyContainer.Get<ITimerVersaoService>();
            timerAcessoService.Iniciar();
            await Task.CompletedTask;
        }
        private async Task Configurar()
        {
            await ConfiguracaoViewModel.Open();
        }
        
        private async Task ConfigurarServicos()
        {
            bool validaSwitchWS = false; //Setar para true somente para teste.
            // Decrypts the selected branch's stored connection string and matches substrings in it
            // to decide how the switch service is registered.
            var connectionString = DependencyContainer.Get<ICrypto>().Decrypt(JALBEREXContext.Configuration.FilialXML.DsConexaoDB);
            var serviceSwitch = DependencyContainer.Get<ISwitchService>();
            // With validaSwitchWS false the last term is always false, so a string matching only
            // "c0090" reaches the else-if and registers true without asking. The other matches let
            // the user choose.
            if (connectionString.Contains("PSCFHML") 
                || connectionString.Contains("10.252.131.215")
                ||  connectionString.Contains("c0828") 
                ||  connectionString.Contains("C0827DB")
                ||  (connectionString.Contains("c0090") && validaSwitchWS))
            {
                bool useWs = await DisplayConfirm("Deseja utilizar conexão via Web Service?");
                await serviceSwitch.Register(useWs);
            }
            else if(connectionString.Contains("c0090")){
                await serviceSwitch.Register(true);
            }
            else
            {
                await serviceSwitch.Register();
            }
        }
    }
}
