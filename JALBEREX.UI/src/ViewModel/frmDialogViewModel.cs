/*
 * Modal confirmation dialog that shows a message; Open returns true when the dialog closes with a
 * non-null result, as Confirmar produces, and false otherwise.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;

namespace JALBEREX.UI.ViewModel
{
    public class frmDialogViewModel : BaseViewModel
    {
        private string _Mensagem;

        public string Mensagem
        {
            get { return _Mensagem; }
            set
            {
                if (string.Equals(_Mensagem, value, StringComparison.Ordinal))
                {
                    return;
                }

                _Mensagem = value;
                RaisePropertyChanged();
            }
        }

        public override ICommand DefaultCommand
        {
            get { return GetCommand(Confirmar); }
        }

        /// <summary>
        /// Any non-null modal result counts as confirmation, and a null result gives false.
        /// </summary>
        public static async Task<bool> Open(string mensagem)
        {
            var viewModel = NavigationService.GetViewModel<frmDialogViewModel>();
            viewModel.Mensagem = mensagem;

            var result = await NavigationService.PushModalAsync(viewModel);
            if (result != null)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Closes the modal with true, which Open turns into its return value.
        /// </summary>
        private async Task Confirmar()
        {
            await NavigationService.PopModalAsync(true);
        }
    }
}
