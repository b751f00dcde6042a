/*
 * Runs the receiving screen for one loading order, either a transfer or third-party purchase or a
 * return, scanned box by box or pallet by pallet. Open stores the order and pushes the screen, and
 * the first OnShow loads the stock locations, storage chambers, order items and the received and
 * checked pallets. Each scan, typed or read through OnReadBarCode, goes through LerCB: the code is
 * resolved into CB, an aggregator pallet is taken up, basic checks run, and the entry type chooses
 * Transferencia or Devolucao, with optional putaway and a list refresh after. ConferenciaFato
 * closes the fact check for the order. CB, ItemSelecionado, _itemInferido, PaleteAgrupador, Camara
 * and DialogPaletizar are shared between scans, so each scan can depend on what earlier ones left
 * behind.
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
    /// Implementing IBarCodeReader lets the scanner deliver reads to OnReadBarCode, which feeds
    /// them into the same path as manual entry.
    /// </summary>
    public class JALBEREX7426_ReceberViewModel : BusinessViewModel, IBarCodeReader
    {
        /// <summary>
        /// The services are resolved from DependencyContainer in field initializers, so each
        /// instance of this view model gets its references when it is constructed.
        /// </summary>
        private readonly IRecebimentoService RecebimentoService = DependencyContainer.Get<IRecebimentoService>();
        private readonly IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
        private readonly ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();
        private readonly IMovimentoEstocagemService EstocagemService = DependencyContainer.Get<IMovimentoEstocagemService>();
        private readonly IEstoqueService EstoqueService = DependencyContainer.Get<IEstoqueService>();
        private readonly IItemService ItemService = DependencyContainer.Get<IItemService>();

        private string _paleteAgrupador;
        private string _codigoBarras;
        /// <summary>
        /// LerCB assigns Text on this object for every scan. Devolucao, Transferencia, Enderecar
        /// and ValidarPaleteAgrupador then read IsCaixa, IsPalete, IsPaleteAgrupador, HasValue and
        /// TextValue from it, so they always see the most recent scan.
        /// </summary>
        private BarCodeParser _CB = new BarCodeParser();
        private OrdemCarregamento _ordemCarregamento;
        private List<ItemOrdemCarregamento> _itensOrdem;
        private ItemOrdemCarregamento _itemSelecionado;
        private List<LocalEstoque> _locaisEstoque;
        private LocalEstoque _localEstoque;
        private List<EstocagemFisica> _camaras;
        private EstocagemFisica _camara;
        /// <summary>
        /// False by default, so no putaway form opens after a receipt until the view turns this on.
        /// </summary>
        private bool _enderecarPalete = false;
        private List<string> _cdBarraPaletesConferidos;
        private List<SubItemOrdemCarregamento> _subitensRecebidos;
        /// <summary>
        /// Starts false, so the first box found on a loaded pallet asks the operator before moving
        /// it.
        /// </summary>
        private bool _dialogPaletizar;
        /// <summary>
        /// Holds the item that Devolucao picked automatically from a scanned box or pallet. This
        /// separates an inferred selection from one the operator chose, so only the inferred one is
        /// dropped at the next scan.
        /// </summary>
        private ItemOrdemCarregamento _itemInferido;

        public string PaleteAgrupador
        {
            get { return _paleteAgrupador; }
            set
            {
                // Ordinal comparison means identical text, including null against null, raises no
                // change notification.
                if (string.Equals(_paleteAgrupador, value, StringComparison.Ordinal)) return;
                _paleteAgrupador = value;
                RaisePropertyChanged(nameof(PaleteAgrupador));
            }
        }

        public string CodigoBarras
        {
            get { return _codigoBarras; }
            set
            {
                if (string.Equals(_codigoBarras, value, StringComparison.Ordinal)) return;
                _codigoBarras = value;
                RaisePropertyChanged(nameof(CodigoBarras));
            }
        }

        private BarCodeParser CB
        {
            get { return _CB; }
            set
            {
                if (Equals(_CB, value)) return;
                _CB = value;
                RaisePropertyChanged(nameof(CB));
            }
        }

        /// <summary>
        /// IsLocalEstoqueEnabled, CompraDevolTrasnf and IsConferenciaFato are computed from the
        /// order, so they are raised here whenever the order changes. Open sets this before the
        /// screen is pushed, and that lets the first OnShow load data for the order.
        /// </summary>
        public OrdemCarregamento OrdemSelecionada
        {
            get { return _ordemCarregamento; }
            set
            {
                if (Equals(_ordemCarregamento, value)) return;
                _ordemCarregamento = value;

                RaisePropertyChanged(nameof(IsLocalEstoqueEnabled));
                RaisePropertyChanged(nameof(CompraDevolTrasnf));
                RaisePropertyChanged(nameof(IsConferenciaFato));
                RaisePropertyChanged(nameof(OrdemSelecionada));
            }
        }

        public List<ItemOrdemCarregamento> ItensOrdem
        {
            get { return _itensOrdem; }
            set
            {
                // List<T> does not override Equals, so this compares references. A new list with
                // the same contents still raises a change, while the same instance assigned again
                // does not.
                if (Equals(ItensOrdem, value)) return;
                _itensOrdem = value;
                RaisePropertyChanged(nameof(ItensOrdem));
            }
        }

        public ItemOrdemCarregamento ItemSelecionado
        {
            get { return _itemSelecionado; }
            set
            {
                if (Equals(_itemSelecionado, value)) return;
                _itemSelecionado = value;
                RaisePropertyChanged(nameof(ItemSelecionado));
            }
        }

        public List<LocalEstoque> LocaisEstoque
        {
            get { return _locaisEstoque; }
            set
            {
                if (Equals(LocaisEstoque, value)) return;
                _locaisEstoque = value;
                RaisePropertyChanged(nameof(LocaisEstoque));
            }
        }

        public LocalEstoque LocalEstoque
        {
            get { return _localEstoque; }
            set
            {
                if (Equals(_localEstoque, value)) return;
                _localEstoque = value;
                RaisePropertyChanged(nameof(LocalEstoque));
            }
        }

        public List<EstocagemFisica> Camaras
        {
            get { return _camaras; }
            set
            {
                if (Equals(Camaras, value)) return;
                _camaras = value;
                RaisePropertyChanged(nameof(Camaras));
            }
        }

        public EstocagemFisica Camara
        {
            get { return _camara; }
            set
            {
                if (Equals(_camara, value)) return;
                _camara = value;
                RaisePropertyChanged(nameof(Camara));
            }
        }

        public bool EnderecarPalete
        {
            get => _enderecarPalete;
            set
            {
                if (_enderecarPalete == value) return;
                _enderecarPalete = value;
                RaisePropertyChanged(nameof(EnderecarPalete));
            }
        }

        public bool IsLocalEstoqueEnabled
        {
            get
            {
                // Stock location selection is disabled only for returns whose order status is
                // Transmitido (CompraDevolTrasnf 1).
                return !(OrdemSelecionada?.TipoEntrada == TipoEntradaPortariaEnum.Devolucao && CompraDevolTrasnf > 0);
            }
        }

        /// <summary>
        /// 0 means no order, or purchase/return not transmitted. 1 means purchase or return
        /// transmitted. 2 means transfer with traffic.
        /// </summary>
        private int CompraDevolTrasnf
        {
            // The entry type is tested before the status. A return in any status other than
            // Transmitido falls through to 0, and a transfer with traffic gives 2 whatever its
            // status. For example, a purchase in Transmitido gives 1 and the same purchase before
            // transmission gives 0.
            get
            {
                if (OrdemSelecionada is null) { return 0; }

                if (OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.CompradeTerceiros ||
                    OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.Devolucao)
                {
                    if (OrdemSelecionada.StatusCgt == StatusCarregamentoEnum.Transmitido)
                    {
                        return 1;
                    }
                }
                else if (OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.Transferenciacomtrafego)
                {
                    return 2;
                }
                return 0;
            }
        }

        public List<string> CdBarraPaletesConferidos
        {
            get { return _cdBarraPaletesConferidos; }
            set
            {
                if (Equals(CdBarraPaletesConferidos, value)) return;
                _cdBarraPaletesConferidos = value;
                RaisePropertyChanged(nameof(CdBarraPaletesConferidos));
            }
        }

        public List<SubItemOrdemCarregamento> SubitensRecebidos
        {
            get { return _subitensRecebidos; }
            // The totals are derived from this list, so they are raised along with it.
            set
            {
                if (Equals(SubitensRecebidos, value)) return;
                _subitensRecebidos = value;

                RaisePropertyChanged(nameof(TotalPalete));
                RaisePropertyChanged(nameof(TotalVolume));
                RaisePropertyChanged(nameof(TotalPeso));

                RaisePropertyChanged(nameof(SubitensRecebidos));
            }
        }

        /// <summary>
        /// Each of these is 0 when no subitems are received. TotalPalete counts distinct pallet
        /// codes, so two subitems on one pallet give 1.
        /// </summary>
        public int TotalPalete => Convert.ToInt32(SubitensRecebidos?.Select(s => s.CdBarraPalete).Distinct().Count());
        /// <summary>
        /// The null-conditional yields a null int? when there is no list, and Convert.ToInt32 turns
        /// that into 0. Otherwise QtVolume is summed over every subitem, so subitems with 10 and 5
        /// volumes give 15.
        /// </summary>
        public int TotalVolume => Convert.ToInt32(SubitensRecebidos?.Sum(s => s.QtVolume));
        /// <summary>
        /// This one needs an explicit null check because it returns a decimal directly, without
        /// going through Convert.
        /// </summary>
        public decimal TotalPeso => SubitensRecebidos is null ? 0 : SubitensRecebidos.Sum(s => s.QtPesoLiquido);

        public bool DialogPaletizar
        {
            get => _dialogPaletizar;
            set
            {
                if (_dialogPaletizar == value) return;
                _dialogPaletizar = value;
                RaisePropertyChanged(nameof(DialogPaletizar));
            }
        }
        /// <summary>
        /// True only while the order's receiving status is AguardandoConferencia. It is re-raised
        /// from the OrdemSelecionada setter.
        /// </summary>
        public bool IsConferenciaFato => OrdemSelecionada?.StatusRcb == StatusRecebimentoEnum.AguardandoConferencia;

        /// <summary>
        /// Each command wraps one private async method of this class through GetCommand.
        /// </summary>
        public ICommand LocalEstoqueCommand => GetCommand(LocalEstoqueSelecionado);
        public ICommand LerCBCommand => GetCommand(LerCB);
        public ICommand CriarPaleteCommand => GetCommand(CriarPalete);
        public ICommand LimparPaleteAgrupadorCommand => GetCommand(LimparPaleteAgrupador);
        public ICommand EfetivarConferenciaFato => GetCommand(ConferenciaFato);

        /// <summary>
        /// Closes the fact check. It reads the fact-check rows, runs ConferirRecebimento, asks for
        /// one or two confirmations depending on that result and on the pending pallets, then calls
        /// FinalizarConferenciaFato and reloads both pallet lists. A declined confirmation returns
        /// from inside the try, so the finally still clears IsProcessing.
        /// </summary>
        private async Task ConferenciaFato()
        {
            try
            {
                IsProcessing = true;

                // The rows are filtered to Pendente, grouped by pallet code and sorted. For
                // example, pending rows for pallets B, A and B give the list A, B.
                var conferenciaFatoPaletes = await RecebimentoService.ListarConferenciaFatoOC(FilialLogada.CdEmpresa, FilialLogada.Codigo, OrdemSelecionada.CdOrdemCgt);
                // Pending pallets are collected before ConferirRecebimento runs, so the list
                // reflects the state before that check.
                var lstPaletesPendentes = conferenciaFatoPaletes
                     .FindAll(f => f.IdSituacaoConferencia == (int)SituacaoPaleteRegistroFatoEnum.Pendente)
                         .GroupBy(x => new { x.CdBarraPalete })
                             .Select(x => x.Key.CdBarraPalete)
                             .OrderBy(x => x)
                             .ToList();

                // On success, pending pallets get the list dialog and no pending pallets get a
                // plain yes/no question. On failure, the branch below decides.
                var result = await RecebimentoService.ConferirRecebimento(OrdemSelecionada.CdOrdemCgt);

                if (result.Success)
                {
                    if (lstPaletesPendentes.Count > 0)
                    {
                        if (!await ConfirmarConferenciaFatoPalete(lstPaletesPendentes)) return;
                    }
                    else
                    {
                        if (!await DisplayConfirm("Deseja finalizar a conferência?")) return;
                    }
                }
                else
                {
                    // An Error result aborts the process. Any other failure type is a warning that
                    // needs two confirmations: the pending pallets, then the message itself.
                    if (result.Type is ResultTypeEnum.Error)
                    {
                        // The throw reaches the catch below, which shows the error without
                        // finalizing anything.
                        throw new Exception(result.Message);
                    }

                    // With an empty pending list, ConfirmarConferenciaFatoPalete returns true
                    // without a dialog, so only the warning message is asked about.
                    if (!await ConfirmarConferenciaFatoPalete(lstPaletesPendentes)) return;
                    if (!await DisplayConfirm(result.Message + "\n\n Deseja continuar?")) return;
                }

                // Reached only after every confirmation was accepted. Camara?.Codigo passes null
                // when no chamber is selected, and PaleteAgrupador passes whatever aggregator the
                // last scans left.
                await RecebimentoService.FinalizarConferenciaFato(
                                                (Filial)FilialLogada,
                                                OrdemSelecionada,
                                                UsuarioAtual.CdUsuario,
                                                CdProgramaAtual,
                                                PlataformaAtual.Codigo,
                                                Camara?.Codigo,
                                                PaleteAgrupador
                                            );
                // Both reloads reset their list before querying. An exception here goes to the
                // catch, so the success message is skipped even though finalization already ran.
                await ListarPaletesConferidos();
                await ListarPaletesRecebidos();

                DisplayMessageSuccess();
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
        /// An empty list counts as confirmed, and no dialog is shown.
        /// </summary>
        private async Task<bool> ConfirmarConferenciaFatoPalete(List<string> lstPaletesPendentes)
        {
            // The dialog shows the question followed by the pending pallet codes, one per line.
            // Declining returns false, and the caller then stops.
            if (lstPaletesPendentes.Count > 0)
            {
                if (!await frmDialogViewModel.Open
                        (
                            "Os paletes estão pendente de conferência."
                            + Environment.NewLine
                            + "Confirma a finalização?"
                            + Environment.NewLine + Environment.NewLine
                            + string.Join(Environment.NewLine, lstPaletesPendentes.ToArray())
                        ))
                    return false;
            }

            return true;
        }

        private async Task LimparPaleteAgrupador()
        {
            // Later receipts and forms receive null as the aggregator until a new aggregator
            // pallet is scanned.
            PaleteAgrupador = null;
            await Task.CompletedTask;
        }

        /// <summary>
        /// The base OnShow runs first. The loads run only on the first show, so later shows of this
        /// screen reload nothing here. They run in sequence, and a failure in one skips the rest
        /// and shows the error.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();
            try
            {
                IsProcessing = true;

                if (IsFirstShow)
                {
                    await CarregarComboLocalEstoque();
                    await CarregarComboLocalEstocagem();
                    await CarregarItensOrdem();
                    await ListarPaletesRecebidos();
                    await ListarPaletesConferidos();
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

        /// <summary>
        /// For example, three fact-check rows spread over two pallets give two codes.
        /// </summary>
        private async Task ListarPaletesConferidos()
        {
            // This is null when the order has no fact-check rows, not an empty list.
            CdBarraPaletesConferidos = null;
            // With no order the list stays null.
            if (OrdemSelecionada is null) { return; }

            var conferenciaFatoPaletes = await RecebimentoService.ListarConferenciaFatoOC(FilialLogada.CdEmpresa, FilialLogada.Codigo, OrdemSelecionada.CdOrdemCgt);
            if (conferenciaFatoPaletes.Count > 0)
            {
                CdBarraPaletesConferidos = conferenciaFatoPaletes.Select(s => s.CdBarraPalete).Distinct().ToList();
            }
        }

        private async Task CarregarItensOrdem()
        {
            if (OrdemSelecionada is null) { return; }

            // The item list is loaded once, on the first show. Items are not reloaded after later
            // receipts.
            var retorno = await RecebimentoService.ListarItem(OrdemSelecionada.CdOrdemCgt, 2, null, null, true);
            // Reassigning the list replaces any previous item list and raises the change.
            ItensOrdem = retorno;
        }

        /// <summary>
        /// The view model is taken from NavigationService, and the order is set before PushAsync,
        /// so OnShow finds it already in place.
        /// </summary>
        public static async Task Open(OrdemCarregamento ordemCgt)
        {
            var frmJALBEREX7426 = NavigationService.GetViewModel<JALBEREX7426_ReceberViewModel>();
            frmJALBEREX7426.OrdemSelecionada = ordemCgt;
            await NavigationService.PushAsync(frmJALBEREX7426);
        }

        /// <summary>
        /// Handles one scan from start to end: resolve the code, take up an aggregator, validate,
        /// receive by entry type, clear the field, optionally put away, then refresh. Every
        /// exception is shown through the awaited DisplayErrorBlock, and IsProcessing is cleared in
        /// finally.
        /// </summary>
        private async Task LerCB()
        {
            try
            {
                IsProcessing = true;

                // The code from CodigoBarras is passed with the logged branch and
                // TipoCodigoBarraEnum.Nenhum, and the service's answer becomes CB.Text. Every
                // later step reads the code from CB, not from CodigoBarras.
                CB.Text = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo, TipoCodigoBarraEnum.Nenhum, CodigoBarras);

                // An aggregator-pallet scan first sets PaleteAgrupador and then continues through
                // the normal flow with the same code.
                if (CB.IsPaleteAgrupador)
                {
                    PaleteAgrupador = CB.TextValue;
                    // A failed aggregator lookup throws here, and the rest of the scan is skipped.
                    await ValidarPaleteAgrupador();
                }

                // This check runs after the aggregator step. An aggregator scan with no order
                // selected therefore still sets PaleteAgrupador before it is rejected.
                await ValidacaoBasicaForm();
                // ValidarCsnRecebimento is a service check on the order. If it throws, nothing is
                // received.
                await ValidarCsnRecebimento();

                // Third-party purchases use the transfer path. Only Devolucao has a path of its
                // own, and any other entry type is refused.
                if (OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.Transferenciacomtrafego
                    || OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.CompradeTerceiros)
                {
                    await Transferencia();
                }
                else
                if (OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.Devolucao)
                {
                    await Devolucao();
                }
                else
                {
                    throw new JALBEREXException("Tipo de entrada do registro de portaria inválido");
                }

                // The field is cleared only after a successful receipt. On an error the code stays
                // so it can be read again.
                CodigoBarras = null;

                // Putaway uses the code just scanned and runs only for pallets. It is skipped when
                // the pallet already has a storage schedule.
                if (EnderecarPalete)
                {
                    await Enderecar();
                }

                // Transferencia and Devolucao return normally when the operator declines a
                // confirmation. In that case the field is also cleared, and the lists are
                // refreshed here.
                await ListarPaletesConferidos();
                await ListarPaletesRecebidos();
            }
            catch (Exception ex)
            {
                await DisplayErrorBlock(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Receives a return. A box goes through stock lookup, item match, service validation and
        /// the box palletizing form. A pallet is checked more fully and received here after
        /// confirmation and the check form. A code that is neither a box nor a pallet does nothing.
        /// </summary>
        private async Task Devolucao()
        {
            // Drops an item inferred by the previous scan, so it cannot reject the next one. For
            // example, a box of item 10 infers 10; a following box of item 20 clears that choice
            // and infers 20, rather than failing with "Item não previsto na ordem." An item the
            // operator picked is kept.
            if (ItemSelecionado != null && Equals(ItemSelecionado, _itemInferido))
            {
                ItemSelecionado = null;
            }

            if (CB.IsCaixa)
            {
                // Stock is looked up once, recovered from the head office if missing, and looked
                // up again. Only the second miss is an error.
                ControleEstoque caixaCE = await EstoqueService.ObterEstoqueCaixa(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue);
                if (caixaCE == null)
                {
                    // A return is recovered from the head office using the logged branch as both
                    // source and destination. Transfers use the order's origin branch instead.
                    await RecebimentoService.RecuperarEstoqueMatriz(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue, FilialLogada.CdEmpresa, FilialLogada.Codigo);

                    caixaCE = await EstoqueService.ObterEstoqueCaixa(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue);
                    if (caixaCE == null)
                    {
                        throw new JALBEREXException("Código de barras inválido.");
                    }
                }

                // A preselected item is kept and must match the scanned box. Otherwise the item is
                // inferred from the box.
                if (ItemSelecionado == null)
                {
                    // Find returns null when the box's item is not among the order items, and the
                    // check below then throws.
                    ItemSelecionado = _itemInferido = ItensOrdem.Find(f => f.CdItem == caixaCE.CdItem);
                }

                if (ItemSelecionado == null || caixaCE.CdItem != ItemSelecionado.CdItem)
                {
                    throw new JALBEREXException("Item não previsto na ordem.");
                }

                // The service validates the return of this box for the order before the
                // palletizing form opens.
                await RecebimentoService.ValidarDevolucaoCaixa(caixaCE, OrdemSelecionada.CdOrdemCgt);

                await PaletizarCaixa();
            }
            else if (CB.IsPalete)
            {
                // The same lookup, recover and retry pattern as for boxes, this time on the pallet
                // record.
                var paleteCE = await PaleteService.ObterPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue, true);
                if (paleteCE is null)
                {
                    await RecebimentoService.RecuperarEstoqueMatriz(
                        FilialLogada.CdEmpresa,
                        FilialLogada.Codigo,
                        CB.TextValue,
                        FilialLogada.CdEmpresa,
                        FilialLogada.Codigo
                    );

                    paleteCE = await PaleteService.ObterPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue, true);
                    if (paleteCE is null)
                    {
                        throw new JALBEREXException("Código de barras inválido.");
                    }
                }

                if (ItemSelecionado == null)
                {
                    ItemSelecionado = _itemInferido = ItensOrdem.Find(f => f.CdItem == paleteCE.CdItem);
                }

                if (ItemSelecionado == null || paleteCE.CdItem != ItemSelecionado.CdItem)
                {
                    throw new JALBEREXException("Item não previsto na ordem.");
                }

                // Service validation runs before the local checks on boxes and deliveries.
                await RecebimentoService.ValidarDevolucaoPalete(paleteCE, OrdemSelecionada.CdOrdemCgt);

                // Segurança para evitar Palete inválido sem Caixa
                if (paleteCE.Itens.Count == 0)
                {
                    throw new JALBEREXException("Palete não possui caixas.");
                }

                List<string> entregasNaoParametrizadas = new List<string>();
                // The undelivered-item check runs only when the pallet's first box belongs to this
                // same order. A pallet from another order skips it and goes straight to
                // confirmation.
                if (OrdemSelecionada.CdOrdemCgt == paleteCE.Itens[0].CdOrdemCgt)
                {
                    // Boxes are grouped by order and order item, so each delivery is checked once.
                    // For example, boxes from order items 7, 7 and 8 give two deliveries.
                    foreach (var _entrega in paleteCE.Itens.GroupBy(g => new { g.CdOrdemCgt, g.CdItemOrdemCgt })
                                                            .Select(s => new ControleEstoque { CdOrdemCgt = s.Key.CdOrdemCgt, CdItemOrdemCgt = s.Key.CdItemOrdemCgt }).ToList())
                    {
                        // Any delivery on the pallet whose order item is not in Devolvido status
                        // blocks the return. The error lists every such delivery, singular or
                        // plural.
                        if (ItensOrdem.Any(a => a.CdItemOrdemCgt == _entrega.CdItemOrdemCgt && a.IdStatusItemCgt != (int)StatusItemCargaEnum.Devolvido))
                        {
                            // A delivery whose order item is not in ItensOrdem at all does not
                            // match Any, so it does not block.
                            entregasNaoParametrizadas.Add(_entrega.CdItemOrdemCgt.ToString());
                        }
                    }
                }

                // Declining the confirmation returns normally, and nothing is received.
                if (entregasNaoParametrizadas.Count == 0)
                {
                    if (await DisplayConfirm($"Deseja receber todo o palete {paleteCE.Codigo} com {paleteCE.QtPecasVolume} caixas(s)?"))
                    {
                        // The SKU supplies the temperature limits copied below and the NrSIF
                        // passed to the receipt.
                        var SKU = await ItemService.Obter(FilialLogada.CdEmpresa, FilialLogada.Codigo, paleteCE.CdItem, null);
                        //receber devolução

                        paleteCE.CdBarraPaleteAgrupador = PaleteAgrupador;
                        paleteCE.QtTemperaturaMinima = SKU.QtTemperaturaMinima;
                        paleteCE.QtTemperaturaMaxima = SKU.QtTemperaturaMaxima;

                        // Reset before the expiry test, so only that test decides the reason sent
                        // with the receipt.
                        paleteCE.CdMotivoSequestro = null;

                        // The server date is used so that the expired-stock test does not depend
                        // on the handheld clock. Even one expired box quarantines the whole
                        // pallet.
                        var hoje = await GetDate();
                        // For example, boxes valid until tomorrow and until yesterday make Any
                        // true, and the whole pallet gets the reason.
                        if (paleteCE.Itens.Any(p => p.DtValidade < hoje))
                            paleteCE.CdMotivoSequestro = 564; //Devolução de vencidos

                        // A null result means the check form was cancelled, and nothing is
                        // received.
                        Palete paleteConf = await JALBEREX7426_ConferirPaleteRcbViewModel.Open(OrdemSelecionada, paleteCE);
                        if (paleteConf is null)
                            return;

                        // The receipt takes the checked pallet from the form, an empty box list,
                        // the SIF number converted to int, the chamber, the aggregator and the
                        // quarantine reason set above.
                        paleteCE = await RecebimentoService.ReceberDevolucao(
                                                                FilialLogada.CdEmpresa,
                                                                FilialLogada.Codigo,
                                                                ItemSelecionado.CdItem,
                                                                Convert.ToInt32(SKU.NrSIF),
                                                                OrdemSelecionada.NrRegistroPortaria,
                                                                OrdemSelecionada.CdOrdemCgt,
                                                                new List<CaixaOrdemCarregamento>(),
                                                                UsuarioAtual.CdUsuario,
                                                                0,
                                                                paleteConf,
                                                                CdProgramaAtual,
                                                                PlataformaAtual.Codigo,
                                                                Camara?.Codigo,
                                                                PaleteAgrupador,
                                                                paleteCE.CdMotivoSequestro
                                                            );
                        DisplayMessageSuccess();
                    }
                }
                else
                {
                    // For example, deliveries 12 and 15 give "As entregas 12, 15 …", and a single
                    // delivery uses the singular message.
                    string entregasStr = string.Join(", ", entregasNaoParametrizadas.ToArray());
                    if (entregasNaoParametrizadas.Count > 1)
                    {
                        throw new JALBEREXException(string.Format("As entregas {0} desse palete não estão parametrizadas para devolução.", entregasStr));
                    }
                    else
                    {
                        throw new JALBEREXException(string.Format("A entrega {0} desse palete não está parametrizada para devolução.", entregasStr));
                    }
                }
            }
        }

        /// <summary>
        /// Receives a transfer or purchase. A box is checked against the order and stock and then
        /// handed to the palletizing form. A pallet is checked for prior receipt, load status, item
        /// and control type, and is then received through the consistency forms or as a whole
        /// pallet.
        /// </summary>
        private async Task Transferencia()
        {
            // Both are declared outside the checks so that the item lookup can match on either
            // one.
            ControleEstoque caixaCE = null;
            CaixaOrdemCarregamento CaixaOC = null;

            if (CB.IsCaixa)
            {
                // The first query ("R") looks for the box as already received on a pallet and
                // stops a second receipt. The second query ("C") looks for it as loaded on the
                // order.
                Result<CaixaOrdemCarregamento> retorno = await RecebimentoService.RetornaCaixaOrdemPorCB(OrdemSelecionada.CdOrdemCgt, CB.TextValue, "R", 2);
                if (retorno.Success)
                {
                    if (!string.IsNullOrEmpty(retorno.Data.CdBarraPalete))
                        throw new JALBEREXException($"Caixa já recebida no palete {retorno.Data.CdBarraPalete.ToString()}.");
                }

                // The result from the first query is overwritten here.
                retorno = await RecebimentoService.RetornaCaixaOrdemPorCB(OrdemSelecionada.CdOrdemCgt, CB.TextValue, "C", 2);
                if (retorno.Success)
                {
                    if (!string.IsNullOrEmpty(retorno.Data.CdBarraPalete))
                    {
                        // DialogPaletizar is never reset in the shown code, so once the operator
                        // agrees, later boxes that were loaded on a pallet are moved without
                        // asking again for as long as this screen lives.
                        if (!DialogPaletizar)
                        {
                            DialogPaletizar = await DisplayConfirm("Caixa pertence a um palete. Deseja transferir as caixas para um palete novo?.");

                            if (!DialogPaletizar)
                                return;
                        }
                        // Blanking the pallet code makes the box count as loose, so it is moved
                        // onto a new pallet instead of staying on the one it was loaded on.
                        retorno.Data.CdBarraPalete = string.Empty;
                    }
                    // CaixaOC is set only when the "C" query succeeds and the operator did not
                    // decline. Otherwise it stays null, and the item search widens below.
                    CaixaOC = retorno.Data;
                }
                caixaCE = await EstoqueService.ObterEstoqueCaixa(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue);
                // A box that is missing locally, or already shipped from the origin, is pulled
                // from the head office stock of the order's origin branch
                // (CdEmpresaOrg/CdFilialOrg). Only after that does it count as unknown.
                if (caixaCE == null || caixaCE.StatusVolume == StatusEstoque.Expedido)
                {
                    await RecebimentoService.RecuperarEstoqueMatriz(OrdemSelecionada.CdEmpresaOrg, OrdemSelecionada.CdFilialOrg, CB.TextValue, FilialLogada.CdEmpresa, FilialLogada.Codigo);

                    caixaCE = await EstoqueService.ObterEstoqueCaixa(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue);
                    if (caixaCE == null)
                        throw new JALBEREXException("Caixa não encontrada na base de dados.");
                }
                else if (caixaCE.StatusVolume == StatusEstoque.Recebido || caixaCE.StatusVolume == StatusEstoque.Disponivel)
                {
                    throw new JALBEREXException("Caixa já está no estoque.");
                }

                // The first lookup matches on the loading-order box or on the stock box, whichever
                // exists. When the box was not loaded on the order (CaixaOC null), the result is
                // replaced by a search over every item of the same gate entry
                // (NrRegistroPortaria).
                ItemSelecionado = ItensOrdem.Find(f => f.CdItem == CaixaOC?.CdItem || f.CdItem == caixaCE?.CdItem);
                if (CaixaOC == null)
                {
                    var listaItens = await RecebimentoService.ListarItem(null, 2, null, OrdemSelecionada.NrRegistroPortaria, true);
                    // CaixaOC is null on this path, so only the stock box's item can match.
                    ItemSelecionado = listaItens.Find(f => f.CdItem == CaixaOC?.CdItem || f.CdItem == caixaCE?.CdItem);
                    if (ItemSelecionado == null)
                        throw new JALBEREXException("Item da caixa não previsto na Ordem.");
                }

                // Reached only when CaixaOC exists and neither the loaded box's item nor the stock
                // box's item is among the order items.
                if (ItemSelecionado == null)
                {
                    throw new JALBEREXException("Informe o item.");
                }

                // caixaCE cannot be null here. Every null path above either recovers the stock or
                // throws.
                if (ItemSelecionado.CdItem != caixaCE.CdItem)
                {
                    throw new JALBEREXException("Item informado diferente do item do palete.");
                }

                // The box receipt itself continues in the palletizing form.
                await PaletizarCaixa();
            }
            else if (CB.IsPalete)
            {
                // Both a successful lookup and a pallet code are needed to refuse the pallet as
                // already received.
                Result<SubItemOrdemCarregamento> subItemRecebido = await RecebimentoService.RetornaSubItemOrdemPorCB(OrdemSelecionada.CdOrdemCgt, CB.TextValue, "R", 2);
                if (subItemRecebido.Success && !string.IsNullOrEmpty(subItemRecebido.Data.CdBarraPalete))
                {
                    throw new JALBEREXException("Palete já recebido.");
                }

                bool isRecebimentoPrevisto = true;
                // An empty or null result means the pallet is not loaded on the order. After
                // confirmation it is received as unplanned, and the item is then taken from the
                // pallet itself.
                var SubItensOC = await RecebimentoService.ListarSubItemOrdemPorCB(OrdemSelecionada.CdOrdemCgt, 0, CB.TextValue, "C", 2);
                if (SubItensOC is null || SubItensOC.Count == 0)
                {
                    if (!await DisplayConfirm("Este palete não esta carregado na ordem. Confirma o recebimento?"))
                    {
                        return;
                    }
                    else
                    {
                        isRecebimentoPrevisto = false;
                    }
                }

                Palete paleteCE = await PaleteService.ObterPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue, true);
                // A local pallet with no boxes, or one left in Recebido status, is treated like a
                // missing one and is recovered again from the origin branch. Disponivel or
                // ParcialmenteRecebido means it is already in stock and is refused.
                if (paleteCE is null || paleteCE.Itens.Count == 0 || paleteCE.Status == StatusPaleteEnum.Recebido)
                {
                    await RecebimentoService.RecuperarEstoqueMatriz(OrdemSelecionada.CdEmpresaOrg, OrdemSelecionada.CdFilialOrg, CB.TextValue, FilialLogada.CdEmpresa, FilialLogada.Codigo);

                    paleteCE = await PaleteService.ObterPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue, true);

                    if (paleteCE is null)
                    {
                        throw new JALBEREXException("Palete bipado não encontrado para realizar o recebimento.");
                    }
                }
                else if (paleteCE.Status == StatusPaleteEnum.Disponivel || paleteCE.Status == StatusPaleteEnum.ParcialmenteRecebido)
                {
                    throw new JALBEREXException("Palete já esta no estoque.");
                }

                if (isRecebimentoPrevisto)
                {
                    // SubItensOC has at least one element when isRecebimentoPrevisto is true, so
                    // FirstOrDefault is not null here.
                    ItemSelecionado = ItensOrdem.Find(f => f.CdItem == SubItensOC?.FirstOrDefault().CdItem);
                    if (ItemSelecionado is null)
                    {
                        throw new JALBEREXException($"Item não encontrado na OC {OrdemSelecionada.CdOrdemCgt}");
                    }
                }
                else
                {
                    // For an unplanned pallet, the item comes from the pallet record rather than
                    // from the loaded subitems.
                    ItemSelecionado = ItensOrdem.Find(f => f.CdItem == paleteCE.CdItem);
                }

                // If the item is not on this order, it is looked up across the whole gate entry
                // before the pallet is rejected.
                if (ItemSelecionado is null)
                {
                    var retorno = await RecebimentoService.ListarItem(null, 2, null, OrdemSelecionada.NrRegistroPortaria, true);
                    ItemSelecionado = retorno.Find(f => f.CdItem == paleteCE?.CdItem);
                }

                if (ItemSelecionado is null)
                    throw new JALBEREXException("Item não encontrado.");

                // The SKU's IdControleCB drives the conversion check below and is passed to
                // ReceberPaleteTransferencia.
                Item itemSKU = await ItemService.Obter(FilialLogada.CdEmpresa, FilialLogada.Codigo, ItemSelecionado.CdItem, null);

                List<CaixaOrdemCarregamento> Caixas = new List<CaixaOrdemCarregamento>();
                if (isRecebimentoPrevisto)
                {
                    // Lists the boxes loaded on the order under this pallet code. For example, an
                    // item with IdControleCB 0 that has 12 boxes listed asks for conversion to
                    // volume.
                    Caixas = await RecebimentoService.ListarCaixa(OrdemSelecionada.CdOrdemCgt, 0, 0, "C", null, CB.TextValue);
                    // IdControleCB 0 means the item is controlled by volume. Any other value means
                    // box by box. A mismatch with how the pallet was loaded (boxes listed or not)
                    // needs confirmation before the type is converted.
                    if (itemSKU.IdControleCB == 0)
                    {
                        if (Caixas is not null && Caixas.Count > 0)
                        {
                            if (!await DisplayConfirm("Este item está parametrizado como volume e foi carregado como caixa a caixa. \nConfirme a conversão para volume no recebimento?."))
                                return;
                        }
                    }
                    else
                    {
                        if (Caixas is null || Caixas.Count == 0)
                        {
                            if (!await DisplayConfirm("Este item está parametrizado como caixa a caixa e foi carregado como volume. \nConfirme a conversão para caixa a caixa no recebimento?."))
                                return;
                        }
                    }
                }

                List<CaixaOrdemCarregamento> caixasRecebimento = new List<CaixaOrdemCarregamento>();
                // Lists every box already received on the order, on any pallet. The empty list
                // created on the line above is replaced by this result.
                caixasRecebimento = await RecebimentoService.ListarCaixa(OrdemSelecionada.CdOrdemCgt, 0, 0, "R", null, null);

                if (paleteCE != null)
                {
                    // Pallets whose boxes must be checked one by one go through the consistency
                    // form, and the fact check is recorded. This branch never calls
                    // ReceberPaleteTransferencia, so the receipt itself is left to the forms it
                    // opens.
                    if (paleteCE.QtCaixaConsisteRecebimento > 0)
                    {
                        // ValidarCaixasPalete records the fact check and returns the validated
                        // pallet, which then opens in the check form. The form's result replaces
                        // paleteCE.
                        paleteCE = await ValidarCaixasPalete(OrdemSelecionada, paleteCE, isRecebimentoPrevisto); //Abrir Formulario de consistencia (por palete)
                        paleteCE = await JALBEREX7426_ConferirPaleteRcbViewModel.Open(OrdemSelecionada, paleteCE);
                    }
                    else
                    {
                        // A whole-pallet receipt is refused once any of its boxes was already
                        // received box by box. Otherwise that box would be counted twice.
                        foreach (var item in paleteCE.Itens)
                        {
                            // For example, if one box on the label was already received on pallet
                            // P2 box by box, the whole-pallet receipt stops and names P2.
                            var caixa = caixasRecebimento.Find(f => f.CdBarraCaixa == item.CdBarraVolume);
                            if (caixa != null)
                            {
                                throw new JALBEREXException($"Palete não tem mais todas as caixas da etiqueta. O recebimento já foi iniciado caixa a caixa no palete {caixa.CdBarraPalete}");
                            }
                        }

                        // The count sums QtPecasVolume over the boxes, so boxes holding 3 and 2
                        // show as 5.
                        if (!await DisplayConfirm($"Confirma o recebimento do palete com {paleteCE.Itens.Sum(s => s.QtPecasVolume)} caixas?"))
                            return;
                        Palete paleteConf = await JALBEREX7426_ConferirPaleteRcbViewModel.Open(OrdemSelecionada, paleteCE);
                        if (paleteConf is null)
                            return;

                        // Only these six check-form fields and the quarantine reason below are
                        // copied back. The receipt is sent with paleteCE, not with paleteConf.
                        paleteCE.DsObservacao = paleteConf.DsObservacao;
                        paleteCE.DsLacre = paleteConf.DsLacre;
                        paleteCE.QtTemperatura = paleteConf.QtTemperatura;
                        paleteCE.IdStretch = paleteConf.IdStretch;
                        paleteCE.IdRemonte = paleteConf.IdRemonte;
                        paleteCE.IdTemperaturaForaPadrao = paleteConf.IdTemperaturaForaPadrao;

                        // The quarantine reason from the check form is copied to the boxes only
                        // when none of them already carries a reason of its own.
                        if (!paleteCE.Itens.Any(a => a.CdMotivoSequestro != null))
                        {
                            // For example, when no box has a reason, every box gets the form's
                            // reason, which may itself be null.
                            paleteCE.Itens.ForEach(f => { f.CdMotivoSequestro = paleteConf.CdMotivoSequestro; });
                        }

                        await RecebimentoService.ReceberPaleteTransferencia(FilialLogada as Filial, OrdemSelecionada, paleteCE, UsuarioAtual.CdUsuario, CdProgramaAtual, PlataformaAtual.Codigo, paleteCE.DsObservacao, itemSKU.IdControleCB, Camara?.Codigo, PaleteAgrupador);
                        DisplayMessageSuccess();
                    }
                }
                else
                {
                    throw new JALBEREXException("Palete bipado não encontrado para realizar o recebimento.");
                }
            }
        }

        /// <summary>
        /// Opens the box validation form for the pallet as a forecast order and turns a failed
        /// result into an exception. On success it stamps the current user and the order on every
        /// validated box, inserts them as fact-check rows, and returns the validated pallet.
        /// </summary>
        private async Task<Palete> ValidarCaixasPalete(OrdemCarregamento ordemCgt, Palete palete, bool isRecebimentoPrevisto)
        {
            var resultValidacao = await ValidacaoCaixaPaleteViewModel.Open(ordemCgt, TipoOrdemEnum.Previsao, palete, CdProgramaAtual, isRecebimentoPrevisto);
            if (!resultValidacao.Success)
            {
                throw new JALBEREXException(resultValidacao.Message);
            }

            resultValidacao.Data.Itens.ForEach(f =>
            {
                f.CdUsuario = UsuarioAtual.CdUsuario;
                f.CdOrdemCgt = ordemCgt.CdOrdemCgt;
            });

            await RecebimentoService.InserirConferenciaFato(resultValidacao.Data.Itens);

            return resultValidacao.Data;
        }

        private async Task<Palete> PaletizarCaixa()
        {
            // Passes the order, its items, the scanned code, the aggregator and the chamber to the
            // palletizing form and returns that form's pallet.
            return await JALBEREX7426_PaletizarCaixaViewModel.Open(OrdemSelecionada, ItensOrdem, CB.TextValue, PaleteAgrupador, Camara);
        }

        /// <summary>
        /// Acts only when the last scan was a pallet. It opens the putaway form with the pallet
        /// code, the fixed value 9 and the selected chamber, unless a storage schedule already
        /// exists for the pallet.
        /// </summary>
        public async Task Enderecar()
        {
            if (CB.HasValue && CB.IsPalete)
            {
                if (await VerificarExisteAgendamentoPalete(CB.TextValue))
                {
                    return;
                }
                await JALBEREX7401ViewModel.Open(CB.TextValue, 9, Camara?.Codigo);
            }
        }

        private async Task<bool> VerificarExisteAgendamentoPalete(string palete)
        {
            // A non-empty schedule code means a schedule exists. Null or empty means none.
            var cdSolaAgendamento = await EstocagemService.RetornaAgendamentoPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, palete);

            return !string.IsNullOrEmpty(cdSolaAgendamento);
        }

        private async Task ValidarCsnRecebimento()
        {
            // Any exception from the service check propagates to LerCB, which shows it and stops
            // the scan.
            await RecebimentoService.ValidarCsnRecebimento(OrdemSelecionada.CdOrdemCgt);
        }

        /// <summary>
        /// Replaces the raw scanned text held in PaleteAgrupador with the aggregator code from the
        /// stored record, or throws when no record exists.
        /// </summary>
        private async Task ValidarPaleteAgrupador()
        {
            if (CB.IsPaleteAgrupador)
            {
                // The value is cleared before the null check, so a failed lookup leaves no stale
                // aggregator in place.
                PaleteAgrupador paleteAgrupador = await PaleteService.ObterPaleteAgrupador(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue);
                PaleteAgrupador = null;
                if (paleteAgrupador is null)
                    throw new JALBEREXException("Palete agrupador não encontrado.");
                PaleteAgrupador = paleteAgrupador.CdPaleteAgrupador;
            }
        }

        private async Task CarregarComboLocalEstoque()
        {
            // The locations offered for receipt at the logged branch fill the stock location
            // combo.
            LocaisEstoque = await RecebimentoService.ListarLocalEstoqueRecebimento(FilialLogada.CdEmpresa, FilialLogada.Codigo);
        }

        private async Task CarregarComboLocalEstocagem()
        {
            // The chamber list fills the chamber combo, from which Camara is chosen and then
            // passed to receipts, forms and putaway.
            Camaras = await PopularLocalEstocagem();
        }

        private async Task CriarPalete()
        {
            // Opens the pallet creation form with the order, the stock location and the chamber.
            // The pallet lists are not reloaded afterwards here.
            await JALBEREX7426_CriarPaleteViewModel.Open(OrdemSelecionada, LocalEstoque, Camara);
        }

        /// <summary>
        /// Requires a destination stock location for purchases and for returns with
        /// CompraDevolTrasnf 0. A location with Codigo 0 counts as missing. For example, a return
        /// in Transmitido gives 1 and skips the check.
        /// </summary>
        private async Task ValidarLocalDestino()
        {
            if (OrdemSelecionada is not null)
            {
                if (OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.CompradeTerceiros
                    || (OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.Devolucao && CompraDevolTrasnf == 0))
                {
                    if (LocalEstoque == null || LocalEstoque.Codigo == 0)
                    {
                        throw new JALBEREXException("Selecione o Local de Estoque de Destino");
                    }
                }
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Runs when a stock location is chosen. A validation error is shown, but the selection is
        /// not undone.
        /// </summary>
        private async Task LocalEstoqueSelecionado()
        {
            try
            {
                await ValidarLocalDestino();
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        /// <summary>
        /// Checks that an order exists and that a purchase has a location. Unlike
        /// ValidarLocalDestino, a location with Codigo 0 passes here, and returns are not checked.
        /// </summary>
        private async Task ValidacaoBasicaForm()
        {
            if (OrdemSelecionada is null)
            {
                throw new JALBEREXException("Ordem de recebimento não informada.");
            }
            if (OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.CompradeTerceiros && LocalEstoque == null)
            {
                throw new JALBEREXException("Local de estoque de destino não informado.");
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Loads the order's received ("R") subitems. Setting SubitensRecebidos also re-raises the
        /// pallet, volume and weight totals.
        /// </summary>
        private async Task ListarPaletesRecebidos()
        {
            if (OrdemSelecionada == null) { return; }

            // The list is reset before the query. An empty result leaves it null rather than an
            // empty list.
            SubitensRecebidos = null;
            // The list is set only when the query returns one or more subitems.
            var subItensOC = await RecebimentoService.ListarSubItem(OrdemSelecionada.CdOrdemCgt, 0, "R", 2);

            if (subItensOC?.Count > 0)
            {
                SubitensRecebidos = subItensOC;
            }
        }

        /// <summary>
        /// A scanner read goes through the same command as manual entry.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            // The code is stored first because LerCB reads CodigoBarras. The command then runs it
            // with a null parameter.
            CodigoBarras = data;
            LerCBCommand.Execute(null);
        }
    }
}
