/*
 * Shows a modal screen that prints inspection labels for the receiving lots marked for printing.
 * Open fills in the inspection, its lots, the received quantity and the unit, then pushes the
 * screen. OnShow loads the printer platforms for the inspection's company and branch and
 * preselects the first one. ImprimirEtiquetas adds up the label counts of the marked lots and asks
 * for confirmation. It then narrows the inspection's lot list to those lots and sends the
 * inspection to the print service with the chosen platform's code.
 */
namespace JALBEREX.UI.ViewModel
{
    using JALBEREX.Common;
    using JALBEREX.Core.Domain.Entity;
    using JALBEREX.Core.Domain.Enum;
    using JALBEREX.Services;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    public class JALBEREX7233_ImprimirEtiquetaViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved from the dependency container when the view model is constructed.
        /// </summary>
        private readonly IImpressaoService ImpressaoService = DependencyContainer.Get<IImpressaoService>();

        private IEnumerable<IPlataforma> _plataformas;
        /// <summary>
        /// Filled only by OnShow. The private setter skips the change notification when the new
        /// value equals the current one.
        /// </summary>
        public IEnumerable<IPlataforma> Plataformas
        {
            get => _plataformas;
            private set
            {
                if (Equals(Plataformas, value))
                {
                    return;
                }
                _plataformas = value;
                RaisePropertyChanged("Plataformas");
            }
        }

        private IPlataforma _plataformaSelecionada;
        public IPlataforma PlataformaSelecionada
        {
            get => _plataformaSelecionada;
            set
            {
                if (Equals(_plataformaSelecionada, value))
                {
                    return;
                }
                _plataformaSelecionada = value;
                RaisePropertyChanged("PlataformaSelecionada");
            }
        }

        /// <summary>
        /// Lots handed in by Open. The Imprimir flag and QtImpressao of each lot decide what gets
        /// printed.
        /// </summary>
        private List<InspecaoRecebimentoLotes> _inspRecebimentoLotes;
        public List<InspecaoRecebimentoLotes> InspRecebimentoLotes
        {
            get => _inspRecebimentoLotes;
            set
            {
                if (Equals(InspRecebimentoLotes, value))
                {
                    return;
                }
                _inspRecebimentoLotes = value;
                RaisePropertyChanged("InspRecebimentoLotes");
            }
        }

        private InspecaoRecebimento _inspRecebimento;
        public InspecaoRecebimento InspRecebimento
        {
            get => _inspRecebimento;
            set
            {
                if (Equals(InspRecebimento, value))
                {
                    return;
                }
                _inspRecebimento = value;
                RaisePropertyChanged("InspRecebimento");
            }
        }

        private decimal? _qtItemRecebido;
        public decimal? QtItemRecebido
        {
            get => _qtItemRecebido;
            set
            {
                if (QtItemRecebido.Equals(value)) return;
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
                if (string.Equals(_cdUnidadeMedida, value, StringComparison.Ordinal)) return;
                _cdUnidadeMedida = value;
                RaisePropertyChanged("CdUnidadeMedida");
            }
        }

        public ICommand ImprimirEtiquetasCommand => GetCommand(ImprimirEtiquetas);

        public async Task ImprimirEtiquetas()
        {
            try
            {
                IsProcessing = true;
                // LINQ Sum over nullable values skips nulls and returns 0 for an empty sequence,
                // so .Value gets a number even when nothing is marked. For example, marked lots
                // with 2 and 3 labels give 5.
                var qtPrint = InspRecebimentoLotes.Where(w => w.Imprimir).Sum(s => s.QtImpressao).Value;
                // This exception goes to the catch below and is shown through DisplayError, so the
                // print service is never called.
                if (qtPrint == 0) { throw new JALBEREXException("Nenhuma Impressão Selecionada"); }
                var result = await DisplayConfirm($"Confirma a Impressão de {qtPrint} Etiqueta(s)?");
                // If the user declines, the method returns early and the finally block still
                // clears IsProcessing.
                if (!result) { return; }

                var etiquetas = InspRecebimentoLotes.Where(w => w.Imprimir).ToList();
                // Replaces the inspection's Lots with only the marked lots before it is sent for
                // printing.
                InspRecebimento.Lotes = etiquetas;
                // When a manufacturing supplier code is present, the label carries the
                // manufacturing supplier's name instead of the supplier name.
                if (InspRecebimento.CdFornecFabricacao != null)
                {
                    InspRecebimento.NmFornecedor = InspRecebimento.NmFornecFabr;
                }
                // Needs a selected platform, which OnShow preselects from the listed printers.
                await ImpressaoService.ImprimirEtiquetaInspecao(InspRecebimento, PlataformaSelecionada.Codigo);
                DisplayMessageSuccess("Operação Realizada com sucesso!");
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

        /// <summary>
        /// The base OnShow runs outside the try, so errors from it are not caught here.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();
            try
            {
                IsProcessing = true;
                // Lists printer-type equipment for the inspection's company and branch, the
                // current user and the current program. This depends on Open having set
                // InspRecebimento first.
                Plataformas = await DependencyContainer.Get<IPlataformaService>()
                   .Listar(InspRecebimento.CdEmpresa,
                          InspRecebimento.CdFilial,
                          false,
                          UsuarioAtual.CdUsuario,
                          TipoEquipamentoEnum.Impressora,
                          CdProgramaAtual);
                // With an empty list, nothing is selected.
                PlataformaSelecionada = Plataformas.FirstOrDefault();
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

        /// <summary>
        /// Sets all state on the view model before pushing the modal. QtItemRecebido and
        /// CdUnidadeMedida are kept for binding only; the printing logic here does not read them.
        /// </summary>
        public static async Task Open(List<InspecaoRecebimentoLotes> lotes, InspecaoRecebimento InspRecebimentoSelecionada, decimal? QtItemRecebido, string CdUnidadeMedida)
        {
            var vm = NavigationService.GetViewModel<JALBEREX7233_ImprimirEtiquetaViewModel>();
            vm.InspRecebimento = InspRecebimentoSelecionada;
            vm.InspRecebimentoLotes = lotes;
            vm.CdUnidadeMedida = CdUnidadeMedida;
            vm.QtItemRecebido = QtItemRecebido;
            await NavigationService.PushModalAsync(vm);
        }
    }
}
