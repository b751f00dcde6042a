/*
 * Periodically asks the server whether the logged-in user's access is still valid, and closes the
 * app when it is not. Iniciar arms a System.Timers.Timer only when a FilialLogada exists with a
 * positive QtTempoConexao. Each tick pauses the timer while ValidarAcesso runs. ValidarAcesso
 * resolves IAcessoService from a child Unity container. On a negative answer it tells the user the
 * account is connected on another device, then closes the app.
 */
using JALBEREX.Common;
using JALBEREX.Services;
using System;
using System.Threading.Tasks;
using System.Timers;
using Unity;
using Xamarin.Forms;

namespace JALBEREX.Mobile
{
    /// <summary>
    /// Servico para ValidarAcesso
    /// </summary>
    public class TimerAcessoService : ITimerAcessoService
    {
        private Timer TimerAcesso;

        /// <summary>
        /// Iniciar o timer.
        /// </summary>
        public void Iniciar()
        {
            if (JALBEREXContext.Perfil.FilialLogada is not null && JALBEREXContext.Perfil.FilialLogada.QtTempoConexao > 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (TimerAcesso == null)
                    {
                        TimerAcesso = new Timer();

                        TimerAcesso.Elapsed += Validar;
                    }

                    // QtTempoConexao is multiplied by 1000 to get milliseconds, so a value of 30
                    // gives an interval of 30000 ms, one check every 30 seconds.
                    TimerAcesso.Interval = 1000 * JALBEREXContext.Perfil.FilialLogada.QtTempoConexao;

                    TimerAcesso.Enabled = true;
                });
            }
        }

        /// <summary>
        /// Parar o timer.
        /// </summary>
        public void Parar()
        {
            if (TimerAcesso is not null)
                TimerAcesso.Enabled = false;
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
                TimerAcesso.Enabled = false;

                await ValidarAcesso();
            }
            catch
            {
                return;
            }
            finally
            {
                TimerAcesso.Enabled = true;
            }
        }

        /// <summary>
        /// Validação do acesso.
        /// </summary>
        public async Task ValidarAcesso()
        {
            var connectivityJALBEREX = new Conectivity();

            // Checked again on every tick, so clearing FilialLogada or setting QtTempoConexao to 0
            // stops further validation even while the timer keeps firing; ticks while offline are
            // skipped.
            if (!connectivityJALBEREX.IsConnected() || JALBEREXContext.Perfil.FilialLogada is null || JALBEREXContext.Perfil.FilialLogada.QtTempoConexao == 0)
                return;

            UnityDependencyService depService = (UnityDependencyService)DependencyContainer.DependencyService;

            // A disposable child container gives the access service, and anything it resolves with
            // hierarchical lifetime, a scope limited to this one check.
            using (var child = ((IUnityContainer)depService.unityContainer).CreateChildContainer())
            {
                var _acessoService = child.Resolve<IAcessoService>();

                var valido = await _acessoService.Validar(JALBEREXContext.Perfil.Usuario.CdUsuario, "C", JALBEREXContext.Perfil.DtAcesso);

                if (!valido)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DependencyContainer.Get<IDialogService>().DisplayAlert("Aviso", "Usuário conectado em outro dispositivo", "Fechar");
                        this.CloseApplication();
                    });
                }
            }
        }
        /// <summary>
        /// Fecha o app
        /// </summary>
        private void CloseApplication()
        {
            DependencyContainer.Get<ICloseApplication>()?.CloseApplication();
        }
    }
}
