/*
 * Drives a scanning screen that assembles boxes onto pallets: each scanned code is resolved by the
 * barcode service, then either loads a pallet or assigns a box to the current pallet. LerCB is the
 * single entry point; it dispatches to CarregarPalete or ApontamentoProducaoPaletizacaoCaixa
 * according to the parser's flags. The loaded Palete, the cached ItemBipado and the
 * permiteBloqueado flag carry over from one scan to the next, so a pallet scanned first becomes
 * the target for the boxes that follow. A box can only be assigned after ValidarDtProducaoCommand
 * has marked the production date as valid, and reopening a closed pallet needs the movement
 * reasons loaded in OnShow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using JALBEREX.UI.ViewModel;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Implements IBarCodeReader, so hardware scans arrive through OnReadBarCode and go through the
    /// same command as manual entry.
    /// </summary>
    public class JALBEREX7123ViewModel : BaseViewModel, IBarCodeReader
    {
        /// <summary>
        /// Services are resolved from the dependency container once, when the view model is
        /// constructed.
        /// </summary>
        private IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();

        private IEstoqueService EstoqueService = DependencyContainer.Get<IEstoqueService>();

        private IItemService ItemService = DependencyContainer.Get<IItemService>();

        private IProducaoService ProducaoService = DependencyContainer.Get<IProducaoService>();

        private ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();

        private IMotivoMovimentoService MovitoService = DependencyContainer.Get<IMotivoMovimentoService>();

        private DateTime? dtProducao;
        private string _codigoBarras;
        private Palete palete;
        private Item itemBipado;
        /// <summary>
        /// Created up front, so CB is never null and LerCB can assign its Text directly.
        /// </summary>
        private BarCodeParser cb = new BarCodeParser();
        /// <summary>
        /// Set when the user accepts adding boxes to a blocked pallet or blocked boxes to a pallet;
        /// while true, later blocked boxes are assigned without asking again.
        /// </summary>
        private bool _permiteBloqueado;
        private ControleEstoque _caixaBipada;
        /// <summary>
        /// Only ValidarDataProducao sets this to true, and box assignment refuses to run while it
        /// is false.
        /// </summary>
        private bool _dtProducaoValida;
        /// <summary>
        /// While true, LerCB ignores incoming scans; it is raised only while an unexpected error is
        /// being shown.
        /// </summary>
        private bool isBlockRead;
        private List<MotivoMovimento> motivosMovimento;

        private BarCodeParser CB
        {
            get => cb;
            set
            {
                if (Equals(cb, value))
                {
                    return;
                }

                cb = value;
                RaisePropertyChanged();
            }
        }

        public DateTime? DtProducao
        {
            get => dtProducao;
            set
            {
                if (DtProducao == value)
                {
                    return;
                }

                dtProducao = value;
                RaisePropertyChanged();
            }
        }

        public string CodigoBarras
        {
            get => _codigoBarras;
            set
            {
                if (string.Equals(_codigoBarras, value, StringComparison.Ordinal))
                {
                    return;
                }

                _codigoBarras = value;
                RaisePropertyChanged();
            }
        }

        public Palete Palete
        {
            get => palete;
            set
            {
                if (Equals(palete, value))
                {
                    return;
                }

                palete = value;
                RaisePropertyChanged();
            }
        }

        public Item ItemBipado
        {
            get => itemBipado;
            set
            {
                if (Equals(itemBipado, value))
                {
                    return;
                }

                itemBipado = value;
                RaisePropertyChanged();
            }
        }

        private bool permiteBloqueado
        {
            get => _permiteBloqueado;
            set
            {
                if (_permiteBloqueado == value)
                {
                    return;
                }

                _permiteBloqueado = value;
                RaisePropertyChanged();
            }
        }

        private ControleEstoque CaixaBipada
        {
            get => _caixaBipada;
            set
            {
                if (Equals(_caixaBipada, value))
                {
                    return;
                }

                _caixaBipada = value;
                RaisePropertyChanged();
            }
        }

        private bool dtProducaoValida
        {
            get => _dtProducaoValida;
            set
            {
                if (_dtProducaoValida == value)
                {
                    return;
                }

                _dtProducaoValida = value;
                RaisePropertyChanged();
            }
        }

        private bool blockRead
        {
            get => isBlockRead;
            set
            {
                if (isBlockRead == value)
                {
                    return;
                }

                isBlockRead = value;
                RaisePropertyChanged();
            }
        }

        private List<MotivoMovimento> MotivosMovimento
        {
            get => motivosMovimento;
            set
            {
                if (Equals(MotivosMovimento, value))
                {
                    return;
                }

                motivosMovimento = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Each command wraps its method through GetCommand, so buttons and the scanner run the
        /// same logic.
        /// </summary>
        public ICommand ValidarDtProducaoCommand => GetCommand(ValidarDataProducao);
        public ICommand LerCBCommand => GetCommand(LerCB);

        public ICommand LimparPaleteCommand => GetCommand(LimparPalete);
        public ICommand FecharPaleteCommand => GetCommand(FecharPalete);

        public async Task LerCB()
        {
            try
            {
                // A null code means nothing was scanned; a blocked read means an error dialog is
                // still open.
                if (CodigoBarras == null || blockRead)
                {
                    return;
                }

                // The raw text is resolved by the barcode service first, and the parser then
                // decides whether the result is a pallet or a box code.
                CB.Text = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo,
                    TipoCodigoBarraEnum.Any, CodigoBarras);

                if (CB.IsPalete)
                {
                    await CarregarPalete();
                }
                else if (CB.IsCaixa)
                {
                    await ApontamentoProducaoPaletizacaoCaixa();
                }
                else
                {
                    await DisplayErrorBlock("Código de barras inválido.");
                }
            }
            catch (Exception ex)
            {
                // Blocking reads while the error is displayed stops further scans from stacking on
                // top of the dialog; the flag is cleared once the display call returns.
                blockRead = true;
                await DisplayErrorBlock(ex);
                blockRead = false;
            }
        }

        /// <summary>
        /// Loads the movement reasons when the screen appears; a failure is shown but does not stop
        /// the screen from opening.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;
                await CarregarMotivoMovimento();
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

        private async Task CarregarMotivoMovimento()
        {
            var retorno = await MovitoService.ListarPorPrograma(FilialLogada.CdEmpresa, FilialLogada.Codigo, CdProgramaAtual, 0);

            // The as cast leaves MotivosMovimento null if the result is not a
            // List<MotivoMovimento>, and ValidarMotivoMovimento then rejects any reopen attempt.
            MotivosMovimento = retorno as List<MotivoMovimento>;
        }

        /// <summary>
        /// Loads the scanned pallet and, depending on its status, asks about blocked boxes, reopens
        /// it or offers to close it; on any exception the pallet is dropped so later boxes are not
        /// assigned to it.
        /// </summary>
        public async Task CarregarPalete()
        {
            try
            {
                IsProcessing = true;
                Palete = await PaleteService.ObterPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue, true);

                // An unknown pallet clears the input and shows an alert without raising an error.
                if (Palete == null)
                {
                    CodigoBarras = string.Empty;
                    DisplayMessageAlert("Palete não encontrado");
                    return;
                }

                // The item is loaded between the two service validations because the later
                // branches read its IdPaletizaSequestro flag.
                PaleteService.ValidarPaleteCompleto(Palete);
                await ObterItem(Palete.CdItem);
                PaleteService.ValidarPalete(Palete);

                // For a complete pallet the blocked permission is reset first, so a choice made on
                // an earlier pallet does not carry over.
                if (Palete.Status == StatusPaleteEnum.Completo)
                {
                    permiteBloqueado = false;
                    // Only items with this flag set to 1 ask the question; if the user declines,
                    // the pallet is unloaded.
                    if (ItemBipado.IdPaletizaSequestro == 1)
                    {
                        var bloqueado = await DisplayConfirm("Palete Bloqueado, deseja adicionar mais caixas?");

                        if (!bloqueado)
                        {
                            permiteBloqueado = false;
                            Palete = null;
                            return;
                        }

                        permiteBloqueado = true;
                    }
                }
                else if (Palete.Status == StatusPaleteEnum.Fechado)
                {
                    if (!await DisplayConfirm("Palete esta Fechado, deseja Reabrir ?"))
                    {
                        Palete = null;
                        return;
                    }

                    //Reabrir o palete
                    ValidarMotivoMovimento();
                    // The first reason whose movement type is P, compared without regard to case,
                    // is used as the palletizing configuration.
                    var motivoReabrir = (IMotivoMovimento)MotivosMovimento
                        .Where(w => w.IdTipoMovimentacao.Equals("P", StringComparison.InvariantCultureIgnoreCase))
                        .FirstOrDefault();

                    if (motivoReabrir == null)
                    {
                        throw new JALBEREXException("Configuração de movimento de Paletização não encontrada.");
                    }

                    // The pallet must sit in the reason's destination stock location; otherwise
                    // reopening is refused.
                    if (motivoReabrir.CdLocalEstoqueDestino != Palete.CdLocalEstoque)
                    {
                        throw new JALBEREXException($"Atenção. Palete não está no local {motivoReabrir.CdLocalEstoqueOrigem}. Operação não pode ser realizada.");
                    }

                    //Passamos para aberto primeiro, para poder inserir mais caixas
                    Palete.Status = StatusPaleteEnum.Aberto;

                    // The status change is saved before any box is added, so the service sees an
                    // open pallet on the next scan.
                    await PaleteService.Alterar(Palete);
                }
                else if (Palete.QtParaCompletar == 0)
                {
                    // A pallet with nothing left to complete is offered for closing straight away.
                    var confirm = await DisplayConfirm("Palete já esta Completo, deseja Fechar ?");
                    if (confirm)
                    {
                        await FecharPalete();
                    }
                }
            }
            catch (Exception ex)
            {
                // Clearing the pallet after an error means the next box scan asks whether to
                // create a new pallet instead of reusing the failed one.
                Palete = null;
                DisplayError(ex);
            }
            finally
            {
                // The input is always cleared, whether the load worked or failed, so the next scan
                // starts from an empty field.
                CodigoBarras = null;
                IsProcessing = false;
            }

        }

        /// <summary>
        /// Throws when no movement reasons are configured for the current program, which stops a
        /// closed pallet from being reopened.
        /// </summary>
        private void ValidarMotivoMovimento()
        {
            if (MotivosMovimento == null || MotivosMovimento.Count == 0)
            {
                throw new JALBEREXException("Nenhum motivo de movimento cadastrado para o programa.");
            }

        }

        /// <summary>
        /// Assigns a scanned box to the current pallet, either producing it first when it has no
        /// stock record or palletizing existing stock.
        /// </summary>
        public async Task ApontamentoProducaoPaletizacaoCaixa()
        {
            // Returns quietly when the parser holds no value.
            if (!CB.HasValue)
            {
                return;
            }

            try
            {
                IsProcessing = true;

                // Checked before any service call, so no stock lookup happens until a production
                // date has been validated.
                if (!dtProducaoValida)
                {
                    throw new JALBEREXException("Data de produção inválida.");
                }

                // A missing stock record, or one without a volume barcode, means the box was never
                // recorded as produced and goes through the temporary-barcode path.
                CaixaBipada = await EstoqueService.ObterEstoqueCaixa(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue);

                //Momento de Produção da CB.
                if (CaixaBipada == null || string.IsNullOrEmpty(CaixaBipada.CdBarraVolume))
                {
                    // A temporary code that is missing or has item 0 cannot be produced.
                    var cbTemp = await this.CbService.ObterCBTemporario(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue);
                    if (cbTemp == null || cbTemp.CdItem == 0)
                    {
                        throw new JALBEREXException("Informe uma caixa válida.");
                    }

                    await ObterItem(cbTemp.CdItem);

                    // Items with IdExibeMsgApontarNaPaletizacao set to 1 ask before recording
                    // production; declining leaves the pallet unchanged.
                    if (ItemBipado.IdExibeMsgApontarNaPaletizacao == 1)
                    {
                        var confirm = await DisplayConfirm("Caixa não apontada. Deseja apontar ?");
                        if (!confirm)
                        {
                            return;
                        }
                    }

                    // If no pallet is loaded, the user must agree to create one; Palete may still
                    // be null when passed to the service.
                    if (!await ValidarPaleteBipado())
                    {
                        return;
                    }

                    // The temporary record is filled with the item, program, user, platform and
                    // terminal production date before the combined produce-and-palletize call.
                    cbTemp.Item = ItemBipado;
                    cbTemp.CdPrograma = CdProgramaAtual;
                    cbTemp.CdUsuario = UsuarioAtual.CdUsuario;
                    cbTemp.CdPlataforma = PlataformaAtual.Codigo;
                    cbTemp.DtProducaoTerminal = DtProducao;

                    // The returned pallet replaces the current one, so later scans see its updated
                    // quantities and status.
                    Palete = await PaleteService.ProduzirPaletizarCaixa(Palete, cbTemp);
                }
                else
                {
                    //Caso caixa já exista.
                    await ObterItem(CaixaBipada.CdItem);

                    // An existing box needs the same pallet check as a new one.
                    if (!await ValidarPaleteBipado())
                    {
                        return;
                    }

                    // A blocked box on a sequestration item needs confirmation once per pallet,
                    // because accepting it blocks every box on the pallet.
                    if (!permiteBloqueado && CaixaBipada.StatusVolume == StatusEstoque.Bloqueado && ItemBipado.IdPaletizaSequestro == 1)
                    {
                        if (!await DisplayConfirm("Todas as caixas desse palete serão bloqueadas automaticamente. Deseja continuar ?"))
                        {
                            permiteBloqueado = false;
                            return;
                        }

                        permiteBloqueado = true;
                    }

                    Palete = await PaleteService.PaletizarCaixa(Palete, CaixaBipada, ItemBipado, PlataformaAtual.Codigo, CdProgramaAtual, UsuarioAtual.CdUsuario);
                }

                // Example: after the call QtParaCompletar is 0, QtPecasVolume is 12 and the status
                // is Aberto, so the user is offered closing; a negative QtParaCompletar or a
                // closed pallet skips the prompt.
                if (Palete.QtParaCompletar >= 0 && Palete.QtPecasVolume > 0 && Palete.Status != StatusPaleteEnum.Fechado)
                {
                    if (await DisplayConfirm("Quantidade já atingida, deseja fechar Palete?"))
                    {
                        await FecharPalete();
                    }
                }

                DisplayMessageSuccess();
            }
            catch (Exception ex)
            {
                // The box is discarded on failure, but the current pallet is kept for the next
                // scan.
                CaixaBipada = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
                CodigoBarras = string.Empty;
            }

        }

        /// <summary>
        /// Stores the scanned text and runs it through LerCBCommand, the same path a manual entry
        /// takes.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            CodigoBarras = data;
            LerCBCommand.Execute(null);
        }

        /// <summary>
        /// Does nothing without a loaded pallet.
        /// </summary>
        private async Task FecharPalete()
        {
            if (Palete == null)
            {
                return;
            }

            // A non-null result from the close dialog counts as success and unloads the pallet, so
            // the next box starts a new one.
            var teste = await FecharPaleteViewModel.Open(Palete.Codigo, CdProgramaAtual);
            if (teste != null)
            {
                Palete = null;
            }
        }

        private void LimparPalete()
        {
            Palete = null;
        }

        /// <summary>
        /// Returns false only when no pallet is loaded and the user declines to create one.
        /// </summary>
        private async Task<bool> ValidarPaleteBipado()
        {
            if (Palete == null)
            {
                var criarPalete = await DisplayAlert("Atenção", "Palete não informado, Deseja criar um novo?", "Sim", "Não");
                if (!criarPalete)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Validation is reset to false first, so an empty or rejected date blocks box assignment
        /// until it is validated again.
        /// </summary>
        private async Task ValidarDataProducao()
        {
            try
            {
                dtProducaoValida = false;

                if (!DtProducao.HasValue)
                {
                    return;
                }

                // The service signals an invalid date by throwing, which skips the line that marks
                // the date valid.
                await ProducaoService.ValidarDataProducao(FilialLogada.CdEmpresa, FilialLogada.Codigo, DtProducao.Value);

                dtProducaoValida = true;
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
        /// Acts as a one-item cache: the item service is called only when the code differs from the
        /// cached item.
        /// </summary>
        private async Task ObterItem(int cdItem)
        {
            // Example: with item 10 cached, a box of item 10 makes no call and a box of item 12
            // fetches and replaces it.
            if (ItemBipado == null || ItemBipado.Codigo != cdItem)
            {
                var itemTemp = await ItemService.Obter(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdItem);

                ItemBipado = itemTemp;
            }
        }
    }
}
