/*
 * Shows a failure screen with the exception message and stack trace. From there the user can close
 * the application or open the configuration page. Open fills a view model obtained from
 * NavigationService before navigating to it.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;

namespace JALBEREX.UI.ViewModel
{
    public class ErroViewModel : BaseViewModel
    {
        private string _Titulo = "Atenção!";
        public string Titulo
        {
            get => _Titulo;
            set
            {
                if (_Titulo == value)
                    return;

                _Titulo = value;
                RaisePropertyChanged(nameof(Titulo));
            }
        }

        private string _Mensagem;
        public string Mensagem
        {
            get => _Mensagem;
            set
            {
                if (_Mensagem == value)
                    return;

                _Mensagem = value;
                RaisePropertyChanged(nameof(Mensagem));
            }
        }

        private string _Detalhe;
        public string Detalhe
        {
            get => _Detalhe;
            set
            {
                if (_Detalhe == value)
                    return;

                _Detalhe = value;
                RaisePropertyChanged(nameof(Detalhe));
            }
        }

        public ICommand FecharCommand => GetCommand(Fechar);
        public ICommand ConfigurarCommand => GetCommand(Configurar);
        
        /// <summary>
        /// Gets the view model instance, copies the message and stack trace into the bound
        /// properties, and only then opens it, so the page shows them when it appears.
        /// </summary>
        public static async Task Open(Exception ex)
        {
            var vm = NavigationService.GetViewModel<ErroViewModel>();
            vm.Mensagem = ex.Message;
            vm.Detalhe = ex.StackTrace;
            await NavigationService.OpenAsync(vm);
        }

        private async Task Fechar()
        {
            try
            {
                // Closing is delegated to the platform service that is registered as
                // ICloseApplication.
                var closeApplication = DependencyContainer.Get<ICloseApplication>();
                closeApplication.CloseApplication();
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        private async Task Configurar()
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
