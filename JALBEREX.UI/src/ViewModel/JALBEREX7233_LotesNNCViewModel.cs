/*
 * Lets the user pick lots of a receiving inspection for a non-conformity record and enter their
 * deviation quantities. Open stores the inspection, its Lotes list, unit and branch, then pushes
 * this view model as a modal; OnShow shows the lots' received total. AtualizarTotal replaces that
 * total with the sum of deviations. AbrirNNC checks connection, selection and quantity, opens the
 * NNC screen with the selected lots, and closes this modal with that screen's result.
 */
using System.Data;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Linq;
using System.Collections.Generic;
using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7233_LotesNNCViewModel : BaseViewModel
    {
        private IFilial filialSelecionada;
        public IFilial FilialSelecionada
        {
            get => filialSelecionada;
            set
            {
                if (Equals(filialSelecionada, value))
                    return;
                filialSelecionada = value;
                RaisePropertyChanged("FilialSelecionada");
            }
        }
        /// <summary>
        /// Holds the inspection's own Lotes list, not a copy, so SelecionaNNC and QtDesvio edits
        /// change the inspection's lot objects.
        /// </summary>
        private List<InspecaoRecebimentoLotes> inspecaoRecebimentoLotes;
        public List<InspecaoRecebimentoLotes> InspRecebimentoLotes
        {
            get => inspecaoRecebimentoLotes;
            set
            {
                if (Equals(InspRecebimentoLotes, value))
                    return;
                inspecaoRecebimentoLotes = value;
                RaisePropertyChanged("InspRecebimentoLotes");
            }
        }
        private InspecaoRecebimento inspRecebimentoSelecionada;
        public InspecaoRecebimento InspecaoRecebimentoSelecionada
        {
            get => inspRecebimentoSelecionada;
            set
            {
                if (Equals(inspRecebimentoSelecionada, value))
                    return;
                inspRecebimentoSelecionada = value;
                RaisePropertyChanged("InspecaoRecebimentoSelecionada");
            }
        }

        private decimal? _qtItemRecebido;
        public decimal? QtItemRecebido
        {
            get => _qtItemRecebido;
            set
            {
                if (Equals(QtItemRecebido, value))
                    return;
                _qtItemRecebido = value;
                RaisePropertyChanged("QtItemRecebido");
            }
        }

        private string _cdUnidadeMedida;
        public string CdUnidadeMedida
        {
            get => _cdUnidadeMedida;
            set
            {
                if (Equals(_cdUnidadeMedida, value))
                    return;
                _cdUnidadeMedida = value;
                RaisePropertyChanged("CdUnidadeMedida");
            }
        }

        public ICommand AbrirNNCCommand => GetCommand(AbrirNNC);

        public async Task AbrirNNC()
        {
            try
            {
                IsProcessing = true;
                ValidaConexao();

                // At least one lot must have SelecionaNNC set; otherwise the message is displayed
                // and nothing opens.
                if (!InspRecebimentoLotes.Any(a => a.SelecionaNNC))
                    throw new JALBEREXException("Nenhum Lote selecionado");

                // Sum skips null QtDesvio values. Example: selected deviations 3 and 4 against
                // QtItemRcb 6 give 7 > 6 and are rejected. If QtItemRcb is null, the lifted
                // comparison is false and the check passes.
                var qtdesvio = InspRecebimentoLotes.Where(a => a.SelecionaNNC).Sum(s => s.QtDesvio);
                if (qtdesvio > InspecaoRecebimentoSelecionada.QtItemRcb)
                    throw new JALBEREXException("A quantidade com desvio não pode ser superior a quantidade recebida");

                // Only the flagged lots go to the NNC screen; unflagged lots stay in the shared
                // list unchanged.
                var listaLotes = InspRecebimentoLotes.Where(w => w.SelecionaNNC).ToList();

                // FilialSelecionada must hold a Filial at run time for this cast to succeed.
                var result = await JALBEREX7233_InspecaoNNCViewModel.Open(InspecaoRecebimentoSelecionada, listaLotes, (Filial) FilialSelecionada);

                // The success message is shown only on success, but the modal closes in every case
                // and returns the child's result to whoever opened this screen.
                if (result.Success)                    
                    DisplayMessageSuccess("Operação Realizada com sucesso!");
                
                await JALBEREXContext.Navigation.PopModalAsync(result);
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

                // Initial total is the received quantity summed over all lots; it is null when no
                // lot list was set.
                QtItemRecebido = InspRecebimentoLotes?.Sum(s => s.QtItemRecebido);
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

        public static async Task Open(InspecaoRecebimento InspRecebimentoSelecionada, decimal? QtItemRecebido, string CdUnidadeMedida, Filial filialSelecionada)
        {
            var model = NavigationService.GetViewModel<JALBEREX7233_LotesNNCViewModel>();
            model.InspecaoRecebimentoSelecionada = InspRecebimentoSelecionada;
            // The lot list is taken from the inspection itself and shares its reference.
            model.InspRecebimentoLotes = InspRecebimentoSelecionada.Lotes;
            model.CdUnidadeMedida = CdUnidadeMedida;
            model.FilialSelecionada = filialSelecionada;
            // Properties are set before the push so OnShow can compute the total from them.
            await NavigationService.PushModalAsync(model);
        }

        public ICommand AtualizarTotalCommand => GetCommand(AtualizarTotal);
        public async Task AtualizarTotal()
        {
            try
            {
                IsProcessing = true;

                // Sums QtDesvio over every lot, flagged or not, skipping nulls; e.g. 2, null and 5
                // give 7. This replaces the received total set in OnShow.
                QtItemRecebido = InspRecebimentoLotes?.Sum(s => s.QtDesvio);
                // The explicit raise notifies bindings even when the sum equals the previous value
                // and the setter raised nothing.
                RaisePropertyChanged(nameof(QtItemRecebido));
                // Awaiting a completed task keeps the async Task signature that GetCommand is
                // given, without doing any real asynchronous work.
                await Task.CompletedTask;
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
    }
}
