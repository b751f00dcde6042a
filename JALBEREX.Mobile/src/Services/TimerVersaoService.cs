/*
 * Periodically checks whether the installed app version still matches the server's, and shuts the
 * app down when it does not. Iniciar creates a System.Timers.Timer on the main thread and arms it.
 * Each tick runs Validar, which pauses the timer around ValidarVersao and re-arms it afterwards.
 * ValidarVersao checks only when the device is connected and a FilialLogada is set. It asks
 * IUpdateService through VerificaVersao, and on a failed result alerts the user on the main thread
 * and closes the app. Every check stamps the current time into the Application properties.
 */
using JALBEREX.Common;
using System;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Forms;

namespace JALBEREX.Mobile.Services
{
    public class TimerVersaoService : ITimerVersaoService
    {
        private Timer TimerVersao;

        private IDialogService _dialogService;
        /// <summary>
        /// Resolved from DependencyContainer on first read and then cached; the setter lets a
        /// different dialog service be supplied instead.
        /// </summary>
        public IDialogService DialogService
        {
            get
            {
                if (_dialogService == null)
                    _dialogService = DependencyContainer.Get<IDialogService>();

                return _dialogService;
            }
            set
            {
                _dialogService = value;
            }
        }

        /// <summary>
        /// Iniciar o timer.
        /// </summary>
        public void Iniciar()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // The timer is created and the Elapsed handler attached only once, so calling
                // Iniciar again just resets the interval and re-enables the timer without
                // attaching Validar a second time.
                if (TimerVersao == null)
                {
                    TimerVersao = new Timer();

                    TimerVersao.Elapsed += Validar;
                }

                // Interval is in milliseconds, so 600000 ms gives one check every 10 minutes.
                TimerVersao.Interval = 600000;

                TimerVersao.Enabled = true;
            });
        }

        /// <summary>
        /// Parar o timer.
        /// </summary>
        public void Parar()
        {
            if (TimerVersao is not null)
                TimerVersao.Enabled = false;
        }

        /// <summary>
        /// Executar a validação
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Validar(object sender, EventArgs e)
        {
            try
            {
                // Disabled while the awaited check runs, so a slow check does not overlap with the
                // next tick.
                TimerVersao.Enabled = false;

                await ValidarVersao();
            }
            catch
            {
                // Exceptions from the check are dropped, and the finally block still re-enables
                // the timer.
                return;
            }
            finally
            {
                TimerVersao.Enabled = true;
            }
        }

        /// <summary>
        /// Validar versão do APP.
        /// </summary>
        public async Task ValidarVersao()
        {
            var connectivityJALBEREX = new Conectivity();

            //Valida se existe conexão com JALBEREX.
            if (connectivityJALBEREX.IsConnected() && JALBEREXContext.Perfil.FilialLogada is not null)
            {
                var updateOK = await this.VerificaVersao();

                if (!updateOK)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        TimerVersao.Enabled = false;
                        await this.DialogService.DisplayAlert("Nova versão", "Nova versão disponível. Reiniciando a aplicação.", "Ok");
                        await Task.Delay(5000);
                        this.CloseApplication();
                    });
                }
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Verificar a versão do APP.
        /// </summary>
        private async Task<bool> VerificaVersao()
        {
            // Starts as true, so a general exception from the update service is reported but still
            // counts as up to date; only a JALBEREXException or a false result leads to closing
            // the app.
            var updateOK = true;
            var ULTIMA_VERIFICACAO = "UltimaVerificacao";

            try
            {
                updateOK = await DependencyContainer.Get<IUpdateService>().VerificaVersao();
            }
            catch (JALBEREXException ex)
            {
                // A JALBEREXException, such as a missing PackagePath, counts as a failed update
                // and leads to closing the app.
                updateOK = false;
                this.DisplayAlert("Não foi possível atualizar o sistema: " + ex.Message);
            }
            catch (Exception ex)
            {
                this.DisplayAlert("Não foi possível verificar atualizações do sistema! " + ex.ToString());
            }
            finally
            {
                // Runs whether the check succeeded, failed or threw.
                Application.Current.Properties[ULTIMA_VERIFICACAO] = DateTime.Now;
            }

            return updateOK;
        }

        /// <summary>
        /// Fecha o app
        /// </summary>
        private void CloseApplication()
        {
            DependencyContainer.Get<ICloseApplication>()?.CloseApplication();
        }

        private void DisplayAlert(string message)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await this.DialogService.DisplayAlert("Aviso", message, "Fechar");
            });
        }
    }
}
