/*
 * Writes off a single pallet from stock for a chosen movement reason and an observation. OnShow
 * loads the reasons for the current program and user, sorted by code. A scan, arriving through
 * OnReadBarCode or LerCBCommand, loads the pallet and accepts it only in Produzido status.
 * BaixarPaleteCommand then confirms and posts the write-off through the production service. The
 * scanned Palete is the state shared between the scan and the write-off. Selecting a reason or
 * completing a write-off clears it, so the order is reason, then scan, then observation, then
 * write-off.
 */
namespace JALBEREX.UI.ViewModel
{
    using JALBEREX.Common;
    using JALBEREX.Core.Domain.Entity;
    using JALBEREX.Core.Domain.Enum;
    using JALBEREX.Services;                  
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using System.Collections.Generic;

    /// <summary>
    /// Classe repsonsabilidade pelo gerenciamento da view  'JALBEREX7158' Entrega de cadernos  (Baixa Saída)
    /// </summary>
    public class JALBEREX7158ViewModel : BaseViewModel, IBarCodeReader
    {
        private IProducaoService ProducaoService = DependencyContainer.Get<IProducaoService>();
        private IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
        private IMotivoMovimentoService MotivoMovimentoService = DependencyContainer.Get<IMotivoMovimentoService>();

        private string codigoBarras;
        public string CodigoBarras
        {
            get
            {
                return this.codigoBarras;
            }
            set
            {
                if (String.Equals(this.codigoBarras, value, System.StringComparison.Ordinal))
                    return;
                this.codigoBarras = value;
                this.RaisePropertyChanged(nameof(this.CodigoBarras));
            }
        }

        private BarCodeParser cb = new BarCodeParser();
        private BarCodeParser CB
        {
            get
            {
                return this.cb;
            }
            set
            {
                if (Object.Equals(this.cb, value))
                    return;
                this.cb = value;
                this.RaisePropertyChanged(nameof(this.CB));
            }
        }

        private List<MotivoMovimento> motivosTransferencia;
        public List<MotivoMovimento> MotivosTransferencia
        {
            get { return motivosTransferencia; }
            set
            {
                if (Object.Equals(MotivosTransferencia, value))
                    return;
                motivosTransferencia = value;
                RaisePropertyChanged(nameof(MotivosTransferencia));
            }
        }

        private MotivoMovimento motivoSelecionado;
        public MotivoMovimento MotivoSelecionado
        {
            get { return motivoSelecionado; }
            set
            {
                if (Object.Equals(motivoSelecionado, value))
                    return;
                motivoSelecionado = value;
                RaisePropertyChanged(nameof(MotivoSelecionado));
            }
        }

        private Palete palete;
        public Palete Palete
        {
            get { return this.palete; }
            set
            {
                if (Object.Equals(this.palete, value))
                    return;
                this.palete = value;
                RaisePropertyChanged(nameof(this.Palete));
            }
        }

        private string dsObservacao;
        public string DsObservacao
        {
            get
            {
                return this.dsObservacao;
            }
            set
            {
                if (String.Equals(this.dsObservacao, value, System.StringComparison.Ordinal))
                    return;
                this.dsObservacao = value;
                this.RaisePropertyChanged(nameof(this.DsObservacao));
            }
        }

        private string dsItem;
        public string DsItem
        {
            get
            {
                return this.dsItem;
            }
            set
            {
                if (String.Equals(this.dsItem, value, System.StringComparison.Ordinal))
                    return;
                this.dsItem = value;
                this.RaisePropertyChanged(nameof(this.DsItem));
            }
        }

        /// <summary>
        /// The view binds these commands; SelecionarMotivoCommand runs when a reason is chosen, and
        /// it discards any pallet already scanned.
        /// </summary>
        public ICommand LerCBCommand => GetCommand(ProcessarCodigoBarras);
        public ICommand SelecionarMotivoCommand => GetCommand(SelecionarMotivo);
        public ICommand BaixarPaleteCommand => GetCommand(BaixarPalete);

        public override async Task OnShow()
        {
            await base.OnShow();
            await this.CarregarMotivos();
        }

        private async Task CarregarMotivos()
        {
            var resultMotivos = await this.MotivoMovimentoService.ListarPorPrograma(base.CdProgramaAtual, UsuarioAtual.CdUsuario);
            this.MotivosTransferencia = resultMotivos as List<MotivoMovimento>;
            // Sorted ascending by Codigo for display, which replaces the list and raises
            // PropertyChanged a second time.
            this.MotivosTransferencia = this.MotivosTransferencia.OrderBy(o => o.Codigo).ToList();
        }

        private void LimparCampos()
        {
            // Palete is cleared here too, so a later BaixarPalete needs a new scan.
            this.Palete = null;
            // The item text, observation and barcode are reset with the pallet, so the screen
            // shows no data from a previous pallet.
            this.DsItem = null;
            this.DsObservacao = null;
            this.CodigoBarras = null;
        }

        /// <summary>
        /// Only clears the screen; the await on a completed task just lets the method match the
        /// asynchronous command signature.
        /// </summary>
        public async Task SelecionarMotivo()
        {
            try
            {
                this.IsProcessing = true;
                LimparCampos();

                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                BaseViewModel.DisplayError(ex);
            }
            finally
            {
                this.IsProcessing = false;
            }
        }

        private async Task ProcessarCodigoBarras()
        {
            try
            {
                this.IsProcessing = true;

                // The reason must exist and have a nonzero code before any pallet lookup is made.
                if (string.IsNullOrEmpty(this.CodigoBarras)) { throw new JALBEREXException("Informe o código de barras."); }
                if (this.MotivoSelecionado == null || this.MotivoSelecionado.Codigo == 0) { throw new JALBEREXException("Motivo não informado."); }

                // The barcode is passed as typed or scanned, without trimming, and the result is
                // stored at once in Palete.
                Palete = await PaleteService.ObterPalete(BaseViewModel.FilialLogada.CdEmpresa, BaseViewModel.FilialLogada.Codigo, CodigoBarras, true);

                // A missing pallet leaves Palete null, so BaixarPalete will refuse to run until a
                // valid scan is made.
                if (Palete == null) { throw new JALBEREXException("Palete não encontrado."); }

                // Only pallets in Produzido status may be written off. Any other status stops the
                // write-off and clears Palete.
                if (Palete.Status != StatusPaleteEnum.Produzido)
                {
                    // The status is saved before Palete is cleared because the message is built
                    // after the clearing.
                    var status = Palete.Status;
                    Palete = null;
                    throw new JALBEREXException($"Atenção. Palete com status {status.ToString()} não pode ser processado.");
                }

                // Shown only for an accepted pallet; a rejected scan leaves the previous item text
                // in place.
                this.DsItem = Palete.NmItemLabel.ToString();
            }
            catch (Exception ex)
            {
                BaseViewModel.DisplayError(ex);
            }
            finally
            {
                // Only the busy flag is reset here; the scanned barcode stays in CodigoBarras
                // until LimparCampos runs.
                this.IsProcessing = false;
            }
        }

        private async Task BaixarPalete()
        {
            try
            {
                this.IsProcessing = true;

                // Checked in order: reason, then observation, then a scanned pallet; the first
                // missing one is reported.
                if (this.MotivoSelecionado == null) { throw new JALBEREXException("Motivo não informado"); }
                if (string.IsNullOrEmpty(this.DsObservacao)) { throw new JALBEREXException("Observação não informada"); }
                if (this.Palete == null) { throw new JALBEREXException("Palete não informado"); }

                // Declining leaves every field as it is, so the user can confirm again without
                // rescanning.
                if (!await BaseViewModel.DisplayConfirm($"Confirma baixa do palete?"))
                    return;

                // Posts the write-off with the logged-in branch, the current platform, the chosen
                // reason, the pallet code, the user, the program and the observation.
                await this.ProducaoService.GerarBaixaEstoque(BaseViewModel.FilialLogada.CdEmpresa,
                                                        BaseViewModel.FilialLogada.Codigo,
                                                        base.PlataformaAtual.Codigo,
                                                        this.MotivoSelecionado.Codigo,
                                                        this.Palete.Codigo,
                                                        base.UsuarioAtual.CdUsuario,
                                                        base.CdProgramaAtual, this.DsObservacao);

                BaseViewModel.DisplayMessageSuccess();
                // Fields are cleared only after a successful write-off; on error they are kept so
                // the user can retry.
                this.LimparCampos();
            }
            catch (Exception ex)
            {
                // Write-off errors go through the awaited DisplayErrorBlock, while scan errors use
                // DisplayError.
                await base.DisplayErrorBlock(ex);
            }
            finally
            {
                this.IsProcessing = false;
            }
        }

        /// <summary>
        /// Scanner input becomes the barcode and is processed at once through the same command the
        /// view uses.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            this.CodigoBarras = data;
            this.LerCBCommand.Execute(null);
        }
    }
}
