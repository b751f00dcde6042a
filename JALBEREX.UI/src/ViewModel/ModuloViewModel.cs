/*
 * Lists the programs of the module chosen in navigation and opens one when it is tapped. On first
 * show it reads the current module code, looks it up in the profile's modules, and sorts the
 * module's programs by code. Before opening a program it reloads the environment rule for that
 * program, user and logged-in branch. On platforms other than Android and iOS it refuses access
 * when the rule allows neither desktop nor user-profile access.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using Xamarin.Forms;

namespace JALBEREX.UI.ViewModel
{
    public class ModuloViewModel : BaseViewModel
    {
        private int _CdModulo;
        public int CdModulo
        {
            get => _CdModulo;
            set
            {
                if (_CdModulo == value)
                    return;

                _CdModulo = value;
                RaisePropertyChanged(nameof(CdModulo));
            }
        }

        private IModuloProcessoGerencial _Modulo;

        public IModuloProcessoGerencial Modulo
        {
            get => _Modulo;
            set
            {
                if (Equals(_Modulo, value))
                    return;

                _Modulo = value;
                RaisePropertyChanged(nameof(Modulo));
            }
        }

        private System.Collections.Generic.List<IPrograma> _Programas;

        public System.Collections.Generic.List<IPrograma> Programas
        {
            get => _Programas;
            set
            {
                if (Equals(Programas, value))
                    return;

                _Programas = value;
                RaisePropertyChanged(nameof(Programas));
            }
        }

        public ICommand AbrirProgramaCommand => GetCommand(item => AbrirPrograma((Programa)item));

        private async Task AbrirPrograma(Programa programa)
        {
            try
            {
                IsProcessing = true;
                // A false result becomes an exception, so the catch shows the message and the page
                // is not pushed.
                if (!await ValidarAmbiente(programa.Codigo)) 
                {
                    throw new JALBEREXException("O Programa só pode ser acessado pelo coletor físico.");
                }
                var viewModel = JALBEREXContext.Navigation.GetViewModel(programa.ViewModelType);
                await JALBEREXContext.Navigation.PushAsync(viewModel);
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

        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                // Only the first show loads the module, so returning from a program keeps the list
                // that was already built.
                if (IsFirstShow)
                {
                    CdModulo = JALBEREXContext.Navigation.CurrentModule;
                    await CarregarModulo();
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

        private async Task CarregarModulo()
        {
            // Find returns null when no module has this code. The null-conditional chain then sets
            // Programas to null.
            Modulo = JALBEREXContext.Perfil.Modulos.Find(x => x.Codigo == CdModulo);
            Programas = Modulo?.ListaProgramas?.OrderBy(x => x.Codigo)?.ToList();
            await Task.CompletedTask;
        }

        private async Task<bool> ValidarAmbiente(string cdPrograma) 
        {
            await JALBEREXContext.Perfil.CarregarValidacaoAmbiente(BaseViewModel.FilialLogada.CdEmpresa, BaseViewModel.FilialLogada.Codigo, cdPrograma, UsuarioAtual.CdUsuario);
            // A null rule, or running on Android or iOS, always allows access. On other platforms,
            // for example with PermiteAcessoDesktop 0 and PermitePerfilUsuario 1, access is still
            // allowed. Only both flags at 0 deny it.
            if(JALBEREXContext.Perfil.ValidaAmbiente != null && Device.RuntimePlatform != Device.Android  && Device.RuntimePlatform != Device.iOS) {
                if(JALBEREXContext.Perfil.ValidaAmbiente.PermiteAcessoDesktop == 0 && JALBEREXContext.Perfil.ValidaAmbiente.PermitePerfilUsuario == 0) {
                    return false;
                }
            }
            return true;
        }
    }
}
