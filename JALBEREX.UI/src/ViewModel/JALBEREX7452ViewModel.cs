/*
 * Lists the open loading orders of the logged-in branch, optionally narrowed to one dock, and
 * opens the shipment or cancellation screen for the selected order. A scan or typed dock text goes
 * through ConsultarDoca, which resolves it to a dock code in CdDoca and reloads. Every load goes
 * through CarregarOrdens, which passes CdDoca as the dock filter, sorts the result and selects its
 * first order. Each command handler sets IsProcessing around its work, clears it in finally and
 * shows any exception with DisplayError.
 */
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7452ViewModel : BaseViewModel, IBarCodeReader
    {
        /// <summary>
        /// Services are resolved once per view model instance, when its fields are initialised.
        /// </summary>
        private readonly ICarregamentoService CgtService = DependencyContainer.Get<ICarregamentoService>();
        private readonly IEnderecoService EnderecoService = DependencyContainer.Get<IEnderecoService>();

        /// <summary>
        /// Dock text typed or scanned by the user; ConsultarDoca turns it into CdDoca.
        /// </summary>
        private string dsDoca;
        public string DsDoca
        {
            get => dsDoca;
            set
            {
                if (string.Equals(dsDoca, value))
                    return;

                dsDoca = value;
                RaisePropertyChanged(nameof(DsDoca));
            }
        }

        private OrdemCarregamento ordem;
        public OrdemCarregamento Ordem
        {
            get => ordem;
            set
            {
                if (Equals(ordem, value))
                    return;

                ordem = value;
                RaisePropertyChanged(nameof(Ordem));
            }
        }

        private List<OrdemCarregamento> ordens;
        public List<OrdemCarregamento> Ordens
        {
            get => ordens;
            set
            {
                if (Equals(Ordens, value))
                    return;

                ordens = value;
                RaisePropertyChanged(nameof(Ordens));
            }
        }

        /// <summary>
        /// Resolved dock code. It starts at 0, ConsultarDoca sets it back to 0 when the dock text
        /// is cleared, and CarregarOrdens passes it as the dock argument on every load.
        /// </summary>
        private int cdDoca = 0;
        private int CdDoca
        {
            get => cdDoca;
            set
            {
                if (cdDoca == value)
                    return;

                cdDoca = value;
                RaisePropertyChanged(nameof(CdDoca));
            }
        }

        public ICommand ListarOrdemCommand => GetCommand(ListarOrdem);
        public ICommand ConsultarDocaCommand => GetCommand(ConsultarDoca);
        public ICommand AbrirEmbarqueCommand => GetCommand(AbrirEmbarque);
        public ICommand AbrirCancelamentoCommand => GetCommand(AbrirCancelamento);

        /// <summary>
        /// Orders load only on the first show, so coming back from the shipment or cancellation
        /// screen keeps the current list and selection.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                if (IsFirstShow)
                    await CarregarOrdens();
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
        /// A scan replaces the dock text and then runs the same command as a manual lookup.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            DsDoca = data;
            ConsultarDocaCommand.Execute(null);
        }

        public async Task ListarOrdem()
        {
            try
            {
                IsProcessing = true;

                await CarregarOrdens();
            }
            catch (Exception ex)
            {
                // Both are cleared on failure, so the screen does not keep the previous list and
                // selection.
                Ordens = null;
                Ordem = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task ConsultarDoca()
        {
            try
            {
                IsProcessing = true;

                if (!string.IsNullOrEmpty(DsDoca))
                {
                    // Reset before the lookup, so a failed lookup leaves no earlier dock code
                    // behind, although the order list is not reloaded then.
                    CdDoca = 0;
                    var doca = await EnderecoService.ConsultarDoca(FilialLogada.CdEmpresa, FilialLogada.Codigo, DsDoca);
                    CdDoca = doca.Codigo;

                    await CarregarOrdens();
                }
                else if (CdDoca != 0)
                {
                    CdDoca = 0;

                    await CarregarOrdens();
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

        public async Task AbrirEmbarque()
        {
            try
            {
                IsProcessing = true;
                // Throws when no order is selected; the catch below shows the message.
                ValidarOrdemSelecionada();

                // Cancelled orders cannot be shipped. The return still runs the finally block, so
                // IsProcessing is reset.
                if (Ordem.StatusCgt == StatusCarregamentoEnum.Cancelado)
                {
                    DisplayMessageAlert("Situação não permite embarque");
                    return;
                }

                await JALBEREX7452_EmbarqueViewModel.Open(Ordem);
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

        public async Task AbrirCancelamento()
        {
            try
            {
                IsProcessing = true;
                ValidarOrdemSelecionada();

                // Unlike AbrirEmbarque, no status check is made before opening the cancellation
                // screen.
                await JALBEREX7452_CancelamentoViewModel.Open(Ordem);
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

        private async Task CarregarOrdens()
        {
            // Only the branch and the dock code vary between calls; the null and 0 arguments are
            // fixed.
            var lista = await CgtService.ListarOrdemAberta(FilialLogada.CdEmpresa, FilialLogada.Codigo, null, 0, CdDoca);
            // Orders with a higher IdPrioritario come first, then lower CdOrdemCgt. For example, A
            // (higher, 9), B (higher, 3) and C (lower, 5) come out as B, A, C.
            Ordens = lista
                .OrderByDescending(x => x.IdPrioritario)
                .ThenBy(o => o.CdOrdemCgt)
                .ToList();

            // Selects the first order after sorting, or null when the list is empty.
            Ordem = Ordens.FirstOrDefault();
        }

        /// <summary>
        /// Shared by both Abrir commands and throws the JALBEREXException that their catch blocks
        /// display.
        /// </summary>
        public void ValidarOrdemSelecionada()
        {
            if (Ordem == null)
                throw new JALBEREXException("Ordem não informada.");
        }
    }
}
