/*
 * Moves a pallet, or the pallet holding a scanned box, to another stock location for a chosen
 * movement reason. OnShow loads the reasons for the current program and user.
 * CarregarParametrosCommand then loads the sequestration reasons for the selected reason, so a
 * reason must already be selected when it runs. A scan comes in through OnReadBarCode, which
 * stores the text and runs ProcessarCodigoBarras. That method checks the inputs, resolves the
 * barcode through the shared CB parser and asks the stock service for the transfer. It then shows
 * the item and the reason's origin and destination locations.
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
    using JALBEREX.Core.Domain.Business;

    /// <summary>
    /// Classe repsonsabilidade pelo gerenciamento da view  'JALBEREX7112' (Mudança de Localização de Palete(PTI e Armazém))
    /// </summary>
    public class JALBEREX7112ViewModel : BaseViewModel, IBarCodeReader
    {
        /// <summary>
        /// Each service is resolved once from DependencyContainer when the view model is built, and
        /// is kept for its lifetime.
        /// </summary>
        private IProducaoService ProducaoService = DependencyContainer.Get<IProducaoService>();
        private IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
        private IEstoqueService EstoqueService = DependencyContainer.Get<IEstoqueService>();
        private ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();
        private IMotivoMovimentoService MotivoMovimentoService = DependencyContainer.Get<IMotivoMovimentoService>();
        private IMotivoSequestroService SequestroService = DependencyContainer.Get<IMotivoSequestroService>();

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

        /// <summary>
        /// A single parser instance serves every scan; each scan overwrites its Text, so nothing
        /// from a previous read remains once Text is set.
        /// </summary>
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

        private List<MotivoSequestro> motivosSequestro;
        public List<MotivoSequestro> MotivosSequestro
        {
            get { return motivosSequestro; }
            set
            {
                if (Object.Equals(MotivosSequestro, value))
                    return;
                motivosSequestro = value;
                RaisePropertyChanged(nameof(MotivosSequestro));
            }
        }

        private MotivoSequestro sequestroSelecionado;
        public MotivoSequestro SequestroSelecionado
        {
            get { return sequestroSelecionado; }
            set
            {
                if (Object.Equals(sequestroSelecionado, value))
                    return;
                sequestroSelecionado = value;
                RaisePropertyChanged(nameof(SequestroSelecionado));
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

        private string dsLocalOrigem;
        public string DsLocalOrigem
        {
            get
            {
                return this.dsLocalOrigem;
            }
            set
            {
                if (String.Equals(this.dsLocalOrigem, value, System.StringComparison.Ordinal))
                    return;
                this.dsLocalOrigem = value;
                this.RaisePropertyChanged(nameof(this.DsLocalOrigem));
            }
        }

        private string dsLocalDestino;
        public string DsLocalDestino
        {
            get
            {
                return this.dsLocalDestino;
            }
            set
            {
                if (String.Equals(this.dsLocalDestino, value, System.StringComparison.Ordinal))
                    return;
                this.dsLocalDestino = value;
                this.RaisePropertyChanged(nameof(this.DsLocalDestino));
            }
        }

        private bool sequestroEnabled;
        public bool SequestroEnabled
        {
            get
            {
                return this.sequestroEnabled;
            }
            set
            {
                if (this.sequestroEnabled.Equals(value))
                    return;
                this.sequestroEnabled = value;
                this.RaisePropertyChanged(nameof(this.SequestroEnabled));
            }
        }

        public ICommand LerCBCommand => GetCommand(ProcessarCodigoBarras);
        public ICommand CarregarParametrosCommand => GetCommand(CarregarParametros);

        public override async Task OnShow()
        {
            await base.OnShow();
            await this.CarregarMotivos();
        }

        private async Task CarregarParametros()
        {
            await this.CarregarSequestros();
        }

        private async Task CarregarMotivos()
        {
            // The list depends on both the current program and the logged-in user.
            var resultMotivos = await this.MotivoMovimentoService.ListarPorPrograma(base.CdProgramaAtual, UsuarioAtual.CdUsuario);
            this.MotivosTransferencia = resultMotivos as List<MotivoMovimento>;
            // Sorted ascending by Codigo for display; assigning the sorted copy replaces the list
            // and raises PropertyChanged a second time.
            this.MotivosTransferencia = this.MotivosTransferencia.OrderBy(o => o.Codigo).ToList();
        }

        private async Task CarregarSequestros()
        {
            // Cleared first so a sequestration chosen under the previous reason is not kept when
            // the reason changes.
            SequestroSelecionado = null;
            // Dereferences MotivoSelecionado, so this needs a selected reason before
            // CarregarParametrosCommand runs.
            MotivosSequestro = await this.SequestroService.ListarPorMovimento(MotivoSelecionado.Codigo);

            // Example: no sequestration reasons and movement type "X" gives a preselected
            // placeholder with Codigo 0. The list stays empty, so SequestroEnabled is false and
            // the check in ProcessarCodigoBarras is skipped. The transfer then receives 0 rather
            // than null. With an empty list and any other type, the selection stays null and null
            // is sent.
            if (MotivosSequestro.Count == 0 && MotivoSelecionado.IdTipoMovimentacao == "X")
            {
                SequestroSelecionado = new MotivoSequestro()
                {
                    Codigo = 0,
                    Descricao = "Sem Motivo de Sequestro"
                };
            }
            else
            {
                MotivosSequestro = MotivosSequestro.OrderBy(o => o.Codigo).ToList();
            }

            // True only when at least one sequestration reason exists; this is what makes a
            // sequestration choice mandatory when processing a scan.
            SequestroEnabled = MotivosSequestro.Count > 0;
        }

        /// <summary>
        /// Fills the origin and destination texts for the reason, scoped to the company, branch and
        /// item of the pallet just transferred.
        /// </summary>
        private async Task CarregarDadosMotivoSelecionado(int cdMotivo, int cdEmpresa, int cdFilial, int cdItem)
        {
            var motivo = await this.MotivoMovimentoService.Obter(cdMotivo, cdEmpresa, cdFilial, cdItem);

            // Only the origin code is tested; when it is positive both texts are built. For
            // example, origin code 12 with description D shows "12 - D".
            if (motivo.CdLocalEstoqueOrigem > 0)
            {
                this.DsLocalOrigem = motivo.CdLocalEstoqueOrigem + " - " + motivo.DsLocalEstoqueOrigem;
                this.DsLocalDestino = motivo.CdLocalEstoqueDestino + " - " + motivo.DsLocalEstoqueDestino;
            }
            else
            {
                this.DsLocalOrigem = "Local de estoque não encontrado.";
                this.DsLocalDestino = "Local de estoque não encontrado.";
            }
        }

        private async Task ProcessarCodigoBarras()
        {
            try
            {
                this.IsProcessing = true;

                // The checks run in order: the barcode first, then a reason with a nonzero code,
                // then a sequestration reason only if SequestroEnabled is set; the first failure
                // is what gets shown.
                if (string.IsNullOrEmpty(this.CodigoBarras)) { throw new JALBEREXException("Informe o código de barras."); }
                if (this.MotivoSelecionado == null || this.MotivoSelecionado.Codigo == 0) { throw new JALBEREXException("Motivo não informado."); }
                if (this.SequestroEnabled && this.SequestroSelecionado == null) { throw new JALBEREXException("Motivo de sequestro não informado."); }

                // The local variable and CB refer to the same parser, so setting cb.Text here is
                // what CB.IsCaixa and CB.Text read below.
                var cb = this.CB;
                // The scanned text is converted by the service into the sequential barcode used
                // for transfers. The parser works on that converted value, not on the raw scan.
                var cbSeq = await this.CbService.RetornarCbSequencial(BaseViewModel.FilialLogada.CdEmpresa, BaseViewModel.FilialLogada.Codigo, Common.Enum.TipoCodigoBarraEnum.TRANSFERENCIA, this.CodigoBarras);
                cb.Text = cbSeq;

                //Verifica de passada código de barras é de Caixa, se for caixa, obtem o palete destino e pergunta ao usuário se confirma transferência.

                if (CB.IsCaixa)
                {
                    // Looks up the stock record of the box in the logged-in branch, which gives
                    // the barcode of the pallet it sits on.
                    var estoque = await this.EstoqueService.ObterEstoqueCaixa(BaseViewModel.FilialLogada.CdEmpresa, BaseViewModel.FilialLogada.Codigo, CB.Text.Trim());

                    var palete = await this.PaleteService.ObterPalete(estoque.CdEmpresa, estoque.CdFilial, estoque.CdBarraPalete, true);

                    // The confirmation shows the item count and code of the whole pallet.
                    // Declining returns early, and the finally block still clears the barcode and
                    // IsProcessing.
                    if (!await BaseViewModel.DisplayConfirm($"Confirma a transferência de {palete.QtItens} caixa(s) existente no palete {palete.Codigo} ?")) return;

                    // The box barcode is replaced by its pallet's barcode, so the transfer below
                    // moves the whole pallet rather than the single box.
                    CB.Text = estoque.CdBarraPalete;
                }

                // The sequestration code is null when no sequestration reason is selected, or 0
                // for the placeholder set in CarregarSequestros.
                Result<Palete> paleteAltLocal = await this.EstoqueService.TransferirLocalEstoquePalete(BaseViewModel.FilialLogada.CdEmpresa,
                                                                                        BaseViewModel.FilialLogada.Codigo,
                                                                                        CB.Text.Trim(),
                                                                                        MotivoSelecionado.Codigo,
                                                                                        SequestroSelecionado?.Codigo,
                                                                                        base.UsuarioAtual.CdUsuario,
                                                                                        this.DsObservacao,
                                                                                        base.CdProgramaAtual,
                                                                                        null);

                // A failed result is turned into an exception so its message reaches the user
                // through the catch block, and no item or location text is updated.
                if (!paleteAltLocal.Success) { throw new JALBEREXException(paleteAltLocal.Message); }

                DsItem = paleteAltLocal.Data.CdItem + " - " + paleteAltLocal.Data.NmItem;

                // The location texts are loaded only after a successful transfer, from the data of
                // the pallet that was moved.
                await CarregarDadosMotivoSelecionado(MotivoSelecionado.Codigo, paleteAltLocal.Data.CdEmpresa, paleteAltLocal.Data.CdFilial, paleteAltLocal.Data.CdItem);

                BaseViewModel.DisplayMessageSuccess();
            }
            catch (Exception ex)
            {
                // Validation messages, service failures and unexpected exceptions all reach the
                // user through this one path.
                BaseViewModel.DisplayError(ex);
            }
            finally
            {
                // Runs after success, failure or a declined confirmation, leaving the field empty
                // for the next scan. The item and location texts stay as they were.
                this.CodigoBarras = string.Empty;
                this.IsProcessing = false;
            }
        }

        /// <summary>
        /// Entry point for scanner input: the read text becomes the barcode and is processed at
        /// once, as if the command had been invoked from the view.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            this.CodigoBarras = data;
            this.LerCBCommand.Execute(null);
        }
    }
}
