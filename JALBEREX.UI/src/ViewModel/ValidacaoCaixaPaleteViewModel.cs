/*
 * Runs a modal, box-by-box check of one pallet against a loading or receiving order and hands back
 * a Result<Palete> to the caller. Open fills the order, order type, pallet and program code, then
 * pushes the view model. On first show it loads the order's conference records and builds the list
 * of pallets under review. The entered volume decides how many boxes must be scanned, or closes at
 * once with success. Each scanned box goes through the receiving or loading check and is added to
 * lstConferido. Confirmar then finalizes, and Close returns whatever the shared Result field holds
 * at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Implements IBarCodeReader, so scanner input arrives through OnReadBarCode and follows the
    /// same path as a code typed by hand.
    /// </summary>
    public class ValidacaoCaixaPaleteViewModel : BaseViewModel, IBarCodeReader
    {
        /// <summary>
        /// Services are resolved from DependencyContainer when the field initializers run, so every
        /// instance gets them at construction.
        /// </summary>
        private readonly ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();
        private readonly IEstoqueService EstoqueService = DependencyContainer.Get<IEstoqueService>();
        private readonly IItemService ItemService = DependencyContainer.Get<IItemService>();
        private readonly IProducaoService ProducaoService = DependencyContainer.Get<IProducaoService>();
        private readonly ICarregamentoService CgtService = DependencyContainer.Get<ICarregamentoService>();
        private readonly IRecebimentoService RcbService = DependencyContainer.Get<IRecebimentoService>();
        private readonly IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();

        #region Propriedades

        /// <summary>
        /// Text is set from the sequential code returned by the barcode service, and IsCaixa and
        /// TextValue are read right after that.
        /// </summary>
        private BarCodeParser CB { get; set; } = new BarCodeParser();
        /// <summary>
        /// Cached for the lifetime of the view model, so ConsultarItem calls ItemService only the
        /// first time.
        /// </summary>
        private Item Produto { get; set; }
        /// <summary>
        /// Fetched only for products weighed by range, and only while it is still null.
        /// </summary>
        private ItemFaixa FaixaItem { get; set; }
        /// <summary>
        /// Starts true when the entered volume equals Palete.QtPecasVolume. It is set to false
        /// whenever a full count becomes required, and it decides whether finishing the scans
        /// yields a success result.
        /// </summary>
        private bool QuantidadeCorreta { get; set; }
        /// <summary>
        /// Read only in receiving, where it allows a partial box count smaller than the full
        /// volume.
        /// </summary>
        private bool IsRecebimentoPrevisto { get; set; }
        /// <summary>
        /// Number of boxes to scan before the check completes. It stays 0 until ValidarQuantidade
        /// sets it, and ValidarCaixa refuses scans while it is 0.
        /// </summary>
        private int QuantidadeConferir { get; set; }
        public OrdemCarregamento Ordem { get; set; }
        public TipoOrdemEnum TipoOrdem { get; set; }
        public Palete Palete { get; set; }
        public string CdPrograma { get; set; }

        #region View

        /// <summary>
        /// Nullable so an empty entry can be told apart from a typed number; ValidarQuantidade
        /// rejects both null and values of 0 or less.
        /// </summary>
        private int? qtVolume;
        private int qtConferida;
        private string dsAviso;
        private bool volumeEnabled = true;
        private bool caixaEnabled = true;
        private bool pendenciaVisible;
        private bool confirmarVisible;
        private string codigoBarras;
        private List<ControleEstoque> paletesRevisao = new List<ControleEstoque>();

        /// <summary>
        /// Each view setter raises PropertyChanged only when the value actually changes.
        /// </summary>
        public int? QtVolume { get => qtVolume; set { if (Equals(qtVolume, value)) return; qtVolume = value; RaisePropertyChanged(nameof(QtVolume)); } }
        public int QtConferida { get => qtConferida; set { if (qtConferida == value) return; qtConferida = value; RaisePropertyChanged(nameof(QtConferida)); } }
        public string DsAviso { get => dsAviso; set { if (string.Equals(dsAviso, value)) return; dsAviso = value; RaisePropertyChanged(nameof(DsAviso)); } }
        public string CodigoBarras { get => codigoBarras; set { if (string.Equals(codigoBarras, value)) return; codigoBarras = value; RaisePropertyChanged(nameof(CodigoBarras)); } }
        public bool VolumeEnabled { get => volumeEnabled; set { if (volumeEnabled == value) return; volumeEnabled = value; RaisePropertyChanged(nameof(VolumeEnabled)); } }
        public bool CaixaEnabled { get => caixaEnabled; set { if (caixaEnabled == value) return; caixaEnabled = value; RaisePropertyChanged(nameof(CaixaEnabled)); } }
        public bool PendenciaVisible { get => pendenciaVisible; set { if (pendenciaVisible == value) return; pendenciaVisible = value; RaisePropertyChanged(nameof(PendenciaVisible)); } }
        public bool ConfirmarVisible { get => confirmarVisible; set { if (confirmarVisible == value) return; confirmarVisible = value; RaisePropertyChanged(nameof(ConfirmarVisible)); } }

        #endregion

        #endregion

        #region Command

        public ICommand ValidarVolumeCommand => GetCommand(ValidarVolume);
        public ICommand LerCBCommand => GetCommand(ProcessarCodigoBarras);
        public ICommand ConfirmarCommand => GetCommand(Confirmar);

        #endregion

        /// <summary>
        /// Loading and the re-conference prompt run only on the first show, so returning to the
        /// screen neither reloads the data nor asks again.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;
                if (IsFirstShow)
                {
                    await ConsultarPendencias();
                    // Must run after ConsultarPendencias because it searches lstConferencia. With
                    // no order the list stays empty and nothing matches.
                    await VerificarPaleteJaConferido();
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

        public void OnReadBarCode(string data)
        {
            CodigoBarras = data;
            LerCBCommand.Execute(null);
        }

        /// <summary>
        /// Unlike the other view properties, this setter raises PropertyChanged on every
        /// assignment.
        /// </summary>
        public List<ControleEstoque> PaletesRevisao { get => paletesRevisao; set { paletesRevisao = value; RaisePropertyChanged(nameof(PaletesRevisao)); } }

        /// <summary>
        /// The order's conference records. During receiving this list is also changed locally, by
        /// added copies and by situation flips.
        /// </summary>
        private List<ControleEstoque> lstConferencia = new List<ControleEstoque>();
        /// <summary>
        /// Boxes accepted in this session. Its count drives QtConferida and tells when the check is
        /// complete.
        /// </summary>
        private List<ControleEstoque> lstConferido = new List<ControleEstoque>();
        /// <summary>
        /// Boxes already flagged as not expected by the order, so each such box is queued and
        /// recalculated only once.
        /// </summary>
        private List<ControleEstoque> lstPendencia = new List<ControleEstoque>();
        /// <summary>
        /// Actions the user accepted during loading finalization; they are sent back to the service
        /// on each retry.
        /// </summary>
        private List<AcaoRetornoEnum> lstAcao = new List<AcaoRetornoEnum>();

        /// <summary>
        /// Starts as a cancellation error, so closing before any success hands back "Operação
        /// cancelada.".
        /// </summary>
        private Result<Palete> Result = new ErrorResult<Palete>("Operação cancelada.");

        public async Task ValidarVolume()
        {
            try
            {
                IsProcessing = true;

                await ValidarQuantidade();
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
        /// Errors are shown with the blocking display. The finally block clears CodigoBarras even
        /// after a failure, so the next scan starts empty.
        /// </summary>
        public async Task ProcessarCodigoBarras()
        {
            try
            {
                IsProcessing = true;

                if (string.IsNullOrEmpty(CodigoBarras)) { throw new JALBEREXException("Informe o código de barras."); }

                // Turns the raw input into the sequential logistics code for the logged-in branch
                // before the parser checks whether it is a box code.
                CB.Text = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo, TipoCodigoBarraEnum.Logistica, CodigoBarras);

                if (CB.IsCaixa)
                { await ValidarCaixa(CB.TextValue); }
                else
                { await DisplayErrorBlock("Código de barras inválido."); }
            }
            catch (Exception ex)
            { await DisplayErrorBlock(ex); }
            finally
            {
                CodigoBarras = null;
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Closes only when Result is successful once finalization has run; an exception from
        /// finalization keeps the screen open.
        /// </summary>
        public async Task Confirmar()
        {
            try
            {
                IsProcessing = true;

                await FinalizarValidacaoCaixasPalete();

                if (Result.Success)
                { await Close(); }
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
        /// Navega para outra tela, sendo apresentada de forma modal e esperando o retorno.
        /// </summary>
        public static async Task<Result<Palete>> Open(OrdemCarregamento ordem, TipoOrdemEnum tipoOrdem, Palete palete, string cdPrograma, bool isRecebimentoPrevisto = false)
        {
            var viewModel = NavigationService.GetViewModel<ValidacaoCaixaPaleteViewModel>();
            viewModel.Ordem = ordem;
            viewModel.TipoOrdem = tipoOrdem;
            viewModel.Palete = palete;
            viewModel.CdPrograma = cdPrograma;
            viewModel.IsRecebimentoPrevisto = isRecebimentoPrevisto;

            var retorno = await NavigationService.PushModalAsync(viewModel);
            // A null return means the modal was dismissed without a result, which is reported as a
            // cancellation.
            if (retorno == null)
            { return new ErrorResult<Palete>("Operação cancelada."); }

            // The cast uses "as", so a return value of any other type becomes null.
            var result = retorno as Result<Palete>;
            return result;
        }

        /// <summary>
        /// Hands the current Result field to the modal pop, and that value becomes Open's return.
        /// </summary>
        private async Task Close()
        { await JALBEREXContext.Navigation.PopModalAsync(Result); }

        private async Task ConsultarPendencias()
        {
            if (Ordem != null)
            {
                lstConferencia = await RcbService.ListarConferenciaFatoOC(FilialLogada.CdEmpresa, FilialLogada.Codigo, Ordem.CdOrdemCgt);

                // Refreshes PaletesRevisao and PendenciaVisible from the records just loaded.
                ListarPendencias();
            }
        }

        private async Task VerificarPaleteJaConferido()
        {
            // A situation-0 record for this order and this pallet code triggers the prompt.
            if (lstConferencia.Any(a => a.CdOrdemCgt == Ordem.CdOrdemCgt && a.CdBarraPalete == Palete.Codigo && a.IdSituacaoConferencia == 0))
            {
                if (await DisplayConfirm("ATENÇÃO! Palete já conferido." + Environment.NewLine + "Deseja conferir novamente?"))
                {
                    // Deletes the stored conference for this pallet and order so it can be checked
                    // again. Declining closes with the still-cancelled Result.
                    await RcbService.ExcluirConferenciaFato(Palete.CdEmpresa, Palete.CdFilial, Palete.CdItem, Palete.Codigo, null, Ordem.CdOrdemCgt, 0);
                }
                else
                {
                    await Close();
                }
            }
        }

        /// <summary>
        /// Example for a complete loading pallet with QtPecasVolume 40. Entering 40 with
        /// QtCaixaConsisteEmbarque 5 means 5 boxes must be scanned; a consist of 50 means 40; a
        /// consist of 0 closes at once with success. Entering 38 clears QuantidadeCorreta and all
        /// 38 boxes must be scanned.
        /// </summary>
        private async Task ValidarQuantidade()
        {
            // After the first box is accepted VolumeEnabled is false, so later calls, including
            // the one from ValidaCaixaPrevistaOC, return here without recalculating.
            if (!VolumeEnabled) { return; }

            if (!QtVolume.HasValue || QtVolume.Value <= 0) { throw new JALBEREXException("Volume inválido."); }
            if (Palete == null) { throw new JALBEREXException("Palete não informado."); }

            await ConsultarItem();

            // Only receiving refreshes QtCaixaConsisteRecebimento from the order's consistency
            // data.
            if (TipoOrdem == TipoOrdemEnum.Recebimento)
            { await ConsultarConsistencia(); }

            var qtVolume = QtVolume.Value;
            QuantidadeCorreta = (Palete.QtPecasVolume == qtVolume);
            string msg = null;

            if (Palete.Tipo == TipoPaleteEnum.Completo)
            {
                if (QuantidadeCorreta)
                {
                    if (TipoOrdem == TipoOrdemEnum.Recebimento)
                    {
                        // If any situation-1 record exists for this pallet, every box must be
                        // checked even though the count matched.
                        if (lstConferencia.Any(a => a.CdBarraPalete == Palete.Codigo && a.IdSituacaoConferencia == 1))
                        {
                            msg = "Palete com divergência." + Environment.NewLine + "Confira todas as caixas.";
                            QuantidadeConferir = qtVolume;
                            QuantidadeCorreta = false;
                        }
                        else if (Palete.QtCaixaConsisteRecebimento > 0)
                        {
                            // A partial count is used only for an expected receipt whose consist
                            // is below the piece count. For example, consist 3 with 40 pieces
                            // means 3 boxes, while an unexpected receipt must check all 40.
                            if (Palete.QtCaixaConsisteRecebimento < Palete.QtPecasVolume && IsRecebimentoPrevisto)
                            {
                                QuantidadeConferir = Palete.QtCaixaConsisteRecebimento;
                                msg = string.Format("Quantidade correta." + Environment.NewLine + "Confira {0} caixas.", QuantidadeConferir);
                            }
                            else
                            {
                                QuantidadeConferir = qtVolume;
                                msg = "Quantidade correta." + Environment.NewLine + "Confira todas as caixas.";
                            }
                        }
                        else
                        {
                            // No consistency is required, so the check ends with success without
                            // scanning any box.
                            Result = new SuccessResult<Palete>("Processo realizado com sucesso.", AcaoRetornoEnum.Manter, Palete);
                            await Close();
                            return;
                        }
                    }
                    else if (TipoOrdem != TipoOrdemEnum.Recebimento && Palete.QtCaixaConsisteEmbarque > 0)
                    {
                        if (Palete.QtCaixaConsisteEmbarque < Palete.QtPecasVolume)
                        {
                            QuantidadeConferir = Palete.QtCaixaConsisteEmbarque;
                            msg = string.Format("Quantidade correta." + Environment.NewLine + "Confira {0} caixas.", QuantidadeConferir);
                        }
                        else
                        {
                            QuantidadeConferir = Palete.QtPecasVolume;
                            msg = "Quantidade correta." + Environment.NewLine + "Confira todas as caixas.";
                        }
                    }
                    else
                    {
                        Result = new SuccessResult<Palete>("Processo realizado com sucesso.", AcaoRetornoEnum.Manter, Palete);
                        await Close();
                        return;
                    }
                }
                else
                {
                    // When the count differs from the pallet, every entered volume must be
                    // scanned.
                    QuantidadeConferir = qtVolume;
                    msg = "Quantidade diferente do palete." + Environment.NewLine + "Confira todas as caixas.";
                }

                DsAviso = msg;
            }
            else
            {
                // A non-complete pallet is never scanned: a match closes with success, and a
                // mismatch only shows an alert while QuantidadeConferir stays as it was.
                if (QuantidadeCorreta)
                {
                    Result = new SuccessResult<Palete>("Processo realizado com sucesso.", AcaoRetornoEnum.Manter, Palete);
                    await Close();
                    return;
                }

                if (TipoOrdem == TipoOrdemEnum.Recebimento)
                { msg = "Quantidade divergênte." + Environment.NewLine + "Crie um novo palete."; }
                else
                { msg = "Quantidade diferente do palete." + Environment.NewLine + "Corrija o palete antes de continuar."; }

                DisplayMessageAlert(msg);
            }
        }

        /// <summary>
        /// Loads the product once. The range lookup uses the net weight of the pallet's first item
        /// and passes the current, null, range.
        /// </summary>
        private async Task ConsultarItem()
        {
            if (Produto == null)
            {
                var item = await ItemService.Obter(Palete.CdEmpresa, Palete.CdFilial, Palete.CdItem);
                Produto = item;
            }

            if (Produto.TipoPeso == TipoPesoEnum.VariacaoPorFaixa && FaixaItem == null)
            {
                FaixaItem = await ProducaoService.ValidarPeso(Palete.CdEmpresa, Palete.CdFilial, Produto, Palete.Itens[0].QtPesoLiquido, FaixaItem);
            }
        }

        private async Task ConsultarConsistencia()
        {
            // Queried for the logged-in branch, the order, the pallet's item and the order type
            // cast to int.
            var consistencia = await CgtService.ObterConsistencia(FilialLogada.CdEmpresa, FilialLogada.Codigo, Ordem.CdOrdemCgt, Palete.CdItem, (int)TipoOrdem);

            // The pallet's receiving consist is overwritten only when a market code is present and
            // the situation is 1; a null QtConsiste becomes 0.
            if (consistencia.CdMercado != null)
            {
                if (consistencia.IdSituacao == 1)
                { Palete.QtCaixaConsisteRecebimento = consistencia.QtConsiste.GetValueOrDefault(); }
            }
        }

        /// <summary>
        /// Rejects duplicate scans by volume code. Once the target count is reached, a count that
        /// is still correct sets success; otherwise PendenciaVisible reflects situation-1 records
        /// on other pallets.
        /// </summary>
        private async Task ValidarCaixa(string cdBarraVolume)
        {
            if (QuantidadeConferir == 0) { throw new JALBEREXException("Informe a quantidade de volumes."); }
            if (lstConferido.Any(x => x.CdBarraVolume == cdBarraVolume)) { throw new JALBEREXException("Caixa já conferida."); }

            ControleEstoque ce;

            if (TipoOrdem == TipoOrdemEnum.Recebimento)
            { ce = await ValidarCaixaRecebimento(cdBarraVolume); }
            else
            { ce = await ValidarCaixaCarregamento(cdBarraVolume); }

            lstConferido.Add(ce);
            // Locks the volume entry after the first accepted box, so the target count can no
            // longer be reset from the screen.
            VolumeEnabled = false;
            QtConferida = lstConferido.Count;

            if (lstConferido.Count == QuantidadeConferir)
            {
                if (QuantidadeCorreta)
                { Result = new SuccessResult<Palete>("Processo realizado com sucesso.", AcaoRetornoEnum.Manter, Palete); }
                else
                { PendenciaVisible = lstConferencia.Any(a => a.IdSituacaoConferencia == 1 && a.CdBarraPalete != Palete.Codigo); }

                // Example: with 5 boxes sampled out of 40, 5 < 40 keeps Confirmar hidden and the
                // screen closes at once with the success result. With all 40 boxes scanned, the
                // user must press Confirmar.
                ConfirmarVisible = lstConferido.Count >= QtVolume.Value;
                CaixaEnabled = false;

                if (!ConfirmarVisible)
                { await Close(); }
            }
        }

        /// <summary>
        /// If the service rejects the box, the first rejection switches to a full count of
        /// QtPecasVolume and sets the warning. The exception is then rethrown, so the box is not
        /// added and ProcessarCodigoBarras shows the error.
        /// </summary>
        private async Task<ControleEstoque> ValidarCaixaCarregamento(string cdBarraVolume)
        {
            ControleEstoque ce;

            try
            { ce = await PaleteService.ValidarCaixaPalete(Palete, cdBarraVolume, Produto, FaixaItem); }
            catch (Exception ex)
            {
                if (QuantidadeCorreta)
                {
                    QuantidadeCorreta = false;
                    QuantidadeConferir = Palete.QtPecasVolume;
                }

                DsAviso = "Caixa não permitida neste palete." + Environment.NewLine + "Corrija o palete antes de embarcar.";

                throw ex;
            }

            // The first box found on a different pallet turns a sampled check into a full count;
            // later foreign boxes only pass through.
            if (ce.CdBarraPalete != Palete.Codigo && QuantidadeCorreta)
            {
                QuantidadeCorreta = false;
                QuantidadeConferir = Palete.QtPecasVolume;
                DsAviso = "Caixa não pertence a este palete." + Environment.NewLine + "Confira todas as caixas.";
            }

            return ce;
        }

        /// <summary>
        /// Steps run in order: service validation, the check against the order's box list, the
        /// sequester-transfer check against boxes already accepted, and then any reassignment from
        /// another pallet.
        /// </summary>
        private async Task<ControleEstoque> ValidarCaixaRecebimento(string cdBarraVolume)
        {
            var res = await PaleteService.ValidarConferenciaRcb(Palete, cdBarraVolume, Ordem);
            var ce = res;

            await ValidaCaixaPrevistaOC(ce);

            await RcbService.ValidarTransferenciaPaleteSequestro(lstConferido, ce);

            // A box with no pallet code is simply taken as belonging to the current pallet.
            if (string.IsNullOrEmpty(ce.CdBarraPalete))
            {
                ce.CdBarraPalete = Palete.Codigo;
            }
            else if (ce.CdBarraPalete != Palete.Codigo)
            {
                // A copy is recorded when the origin pallet has no records in this order, or when
                // this exact box is already recorded under that pallet.
                if (!lstConferencia.Any(a => a.CdOrdemCgt == Ordem.CdOrdemCgt && a.CdBarraPalete == ce.CdBarraPalete) ||
                     lstConferencia.Any(a => a.CdOrdemCgt == Ordem.CdOrdemCgt && a.CdBarraPalete == ce.CdBarraPalete && a.CdBarraVolume == ce.CdBarraVolume))
                {
                    ControleEstoque cEstoque = new ControleEstoque()
                    {
                        CdEmpresa = ce.CdEmpresa,
                        CdFilial = ce.CdFilial,
                        CdItem = ce.CdItem,
                        CdBarraPalete = ce.CdBarraPalete,
                        CdBarraVolume = ce.CdBarraVolume,
                        CdOrdemCgt = ce.CdOrdemCgt,
                        CdItemOrdemCgt = ce.CdItemOrdemCgt,
                        IdSituacaoConferencia = ce.IdSituacaoConferencia
                    };
                    lstConferencia.Add(cEstoque);
                }

                // Situation-0 records of this box under other pallets are flipped to 1, so
                // ListarPendencias then lists those pallets for review.
                var lstConferenciaAux = lstConferencia.Where(a => a.CdOrdemCgt == Ordem.CdOrdemCgt && a.CdBarraPalete != Palete.Codigo && a.CdBarraVolume == ce.CdBarraVolume && a.IdSituacaoConferencia == 0);
                foreach (var cOrdem in lstConferenciaAux) { cOrdem.IdSituacaoConferencia = 1; }

                ListarPendencias();

                // The box is reassigned to the current pallet, and the full entered volume must be
                // checked.
                ce.CdBarraPalete = Palete.Codigo;
                QuantidadeCorreta = false;
                QuantidadeConferir = QtVolume.Value;
                DsAviso = string.Format("Confira {0} caixas.", QuantidadeConferir);

                // This box is not in lstConferido yet, so the alert is skipped only when the count
                // already equals the target.
                if (lstConferido.Count != QuantidadeConferir)
                { DisplayMessageAlert("Caixa não pertence a este palete." + Environment.NewLine + "Confira todas as caixas."); }
            }

            return ce;
        }

        /// <summary>
        /// Rejects a box that the order's list shows as received ("R") on some pallet. A box with
        /// no "C" entry, or one without a box code, is handled as not expected.
        /// </summary>
        private async Task ValidaCaixaPrevistaOC(ControleEstoque ce)
        {
            var lstOc = await CgtService.ListarCaixa(Ordem.CdOrdemCgt, 0, 0, null, ce.CdBarraVolume, null);
            var caixaOC = lstOc.Find(f => f.IdStatus == "R");
            if (caixaOC != null && !string.IsNullOrEmpty(caixaOC.CdBarraPalete))
            {
                throw new JALBEREXException(string.Format("Caixa já recebida no palete {0}.", caixaOC.CdBarraPalete));
            }

            var caixa = lstOc.Find(f => f.IdStatus == "C");
            if (caixa == null || string.IsNullOrEmpty(caixa.CdBarraCaixa))
            {
                // The first time an unexpected box is seen, it takes the order and the first
                // pallet item's order item and pallet code when it has no order. It is then
                // queued, and the quantity and Confirmar visibility are recalculated.
                if (!lstPendencia.Any(a => a.CdBarraVolume == ce.CdBarraVolume))
                {
                    if (ce.CdOrdemCgt == 0)
                    {
                        ce.CdOrdemCgt = Ordem.CdOrdemCgt;
                        ControleEstoque item = Palete.Itens.FirstOrDefault();
                        if (item != null)
                        {
                            ce.CdItemOrdemCgt = item.CdItemOrdemCgt;
                            ce.CdBarraPalete = item.CdBarraPalete;
                        }
                    }

                    lstPendencia.Add(ce);
                    await ValidarQuantidade();
                    ConfirmarVisible = lstConferido.Count >= QtVolume.Value;
                }

                // Runs on every unexpected scan, using the order's origin company and branch and
                // the logged-in branch.
                await EstoqueService.RecuperarEstoqueMatriz(Ordem.CdEmpresaOrg, Ordem.CdFilialOrg, ce.CdBarraVolume, FilialLogada.CdEmpresa, FilialLogada.Codigo);

                QuantidadeConferir = QtVolume.Value;
                DsAviso = "Confira todas as caixas.";
                DisplayMessageAlert("Caixa não prevista na ordem. Confira todas as caixas.");
            }
        }

        /// <summary>
        /// Builds one entry per distinct pallet code among situation-1 records, and sets
        /// PendenciaVisible from that list. An empty or null lstConferencia leaves both unchanged.
        /// </summary>
        private void ListarPendencias()
        {
            if (lstConferencia != null && lstConferencia.Count > 0)
            {
                PaletesRevisao = (from ItemData in lstConferencia.Where(w => w.IdSituacaoConferencia == 1).GroupBy(g => new { g.CdBarraPalete })
                                  select new ControleEstoque()
                                  {
                                      CdBarraPalete = ItemData.Key.CdBarraPalete
                                  }).ToList();

                if (PaletesRevisao.Count > 0)
                { PendenciaVisible = true; }
                else
                { PendenciaVisible = false; }
            }
        }

        private async Task FinalizarValidacaoCaixasPalete()
        {
            // The confirmation is asked only on the first pass; retries triggered by accepted
            // actions skip it. Declining returns without changing Result.
            if (lstAcao.Count == 0)
            {
                if (!await DisplayConfirm("Confirma a conferência do palete?")) { return; }
            }

            if (TipoOrdem == TipoOrdemEnum.Recebimento)
            {
                // In receiving, the pallet's items are replaced by the scanned boxes and nothing
                // is sent to the pallet service here.
                Palete.Itens = lstConferido;
                Result = new SuccessResult<Palete>("Processo realizado com sucesso.", AcaoRetornoEnum.Manter, Palete);
            }
            else
            {
                Result = await PaleteService.FinalizarValidacaoCaixasPalete(Palete.CdEmpresa, Palete.CdFilial, Palete.Codigo, lstConferido, PlataformaAtual.Codigo, UsuarioAtual.CdUsuario, CdPrograma, lstAcao);
                if (!Result.Success)
                {
                    // For the two remove-excess actions, each one the user accepts is added to
                    // lstAcao and the service call is retried with the whole list. Declining
                    // throws, and Confirmar displays the error.
                    if (Result.Action == AcaoRetornoEnum.RemoverExcedenteOC || Result.Action == AcaoRetornoEnum.RemoverExcedenteCarretaInteira)
                    {
                        if (!await DisplayConfirm(Result.Message))
                        { throw new Exception("Processo cancelado."); }

                        lstAcao.Add(Result.Action);
                        await FinalizarValidacaoCaixasPalete();
                    }
                    else
                    {
                        throw new JALBEREXException(Result.Message);
                    }
                }
            }
        }
    }
}
