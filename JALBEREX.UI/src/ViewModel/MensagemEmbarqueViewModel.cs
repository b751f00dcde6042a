using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Shows a loading message with the pallet's item and boxes and asks the operator to confirm
    /// it; the caller gets true only when the operator confirms.
    /// </summary>
    public class MensagemEmbarqueViewModel : BaseViewModel
    {
        Palete _palete;
        string _mensagem;

        /// <summary>
        /// Also notifies Caixas and TotalCaixas because both are read from the pallet.
        /// </summary>
        public Palete Palete { get => _palete; set { if (Equals(_palete, value)) return; _palete = value; RaisePropertyChanged(nameof(Caixas)); RaisePropertyChanged(nameof(TotalCaixas)); RaisePropertyChanged(nameof(Palete)); } }
        public string Mensagem { get => _mensagem; set { if (String.Equals(_mensagem, value, StringComparison.Ordinal)) return; _mensagem = value; RaisePropertyChanged(nameof(Mensagem)); } }

        public List<ControleEstoque> Caixas => Palete?.Itens;

        /// <summary>
        /// Sums boxes, not entries; a pallet without items counts as zero.
        /// </summary>
        public int TotalCaixas => Caixas == null ? 0 : Caixas.Sum(x => x.QtPecasVolume);

        public override ICommand DefaultCommand => GetCommand(Confirmar);

        #region Methods
        /// <summary>
        /// Awaits until the modal closes; closing the screen without confirming gives false.
        /// </summary>
        public static async Task<bool> Open(Palete palete, string dsMensagem)
        {
            var vm = NavigationService.GetViewModel<MensagemEmbarqueViewModel>();
            vm.Palete = palete;
            vm.Mensagem = dsMensagem;
            return await NavigationService.PushModalAsync(vm) as bool? ?? false;
        }

        async Task Confirmar()
        {
            await NavigationService.PopModalAsync(true);
        }
        #endregion
    }
}
