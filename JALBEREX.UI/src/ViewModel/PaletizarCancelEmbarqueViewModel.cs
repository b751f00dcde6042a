/*
 * Collects scanned boxes from a loading order and cancels their shipment, optionally placing them
 * onto a destination pallet. Open stores the order, its delivery items, an initial box barcode and
 * a program code, and the first OnShow looks up that box. Each later scan is converted by a
 * service, parsed, and sent either to the pallet lookup, which sets PaleteDestino, or to the box
 * lookup, which validates the box and appends it to Caixas and CaixasCe together. Item is set by
 * the box lookup and the pallet lookup requires it. Finalizar sends the boxes to the loading
 * service, adopts the returned pallet as destination, clears both lists and offers to close that
 * pallet.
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

namespace JALBEREX.UI.ViewModel
{
    public class PaletizarCancelEmbarqueViewModel : BaseViewModel, IBarCodeReader
    {
        #region [ Services ]

        /// <summary>
        /// Each service is resolved from the dependency container when the view model is
        /// constructed.
        /// </summary>
        private readonly ICarregamentoService CgtService = DependencyContainer.Get<ICarregamentoService>();
        private readonly ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();
        private readonly IEstoqueService EstoqueService = DependencyContainer.Get<IEstoqueService>();
        private readonly IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
        private readonly IItemService ItemService = DependencyContainer.Get<IItemService>();

        #endregion [ Services ]

        #region [ ViewModel ]

        /// <summary>
        /// One parser instance is reused for every scan: its Text is overwritten with the converted
        /// barcode and IsPalete, IsCaixa and TextValue are read back.
        /// </summary>
        private BarCodeParser _cb = new BarCodeParser();
        private BarCodeParser CB
        {
            get => _cb; set
            {
                if (Equals(_cb, value)) return;
                _cb = value;
                RaisePropertyChanged(nameof(CB));
            }
        }

        /// <summary>
        /// Loaded on demand by ValidarControleLoteMontagemPalete from the item of the first stock
        /// record, then reused for all later lot checks.
        /// </summary>
        private Item _produto;
        private Item Produto
        {
            get => _produto; set
            {
                if (Equals(_produto, value)) return;
                _produto = value;
                RaisePropertyChanged(nameof(Produto));
            }
        }

        /// <summary>
        /// Stock records kept parallel to Caixas: both get one entry per accepted box and both are
        /// cleared in Finalizar. Element 0 is the reference for origin and lot validation of every
        /// later box or pallet.
        /// </summary>
        private List<ControleEstoque> _caixasCe = new List<ControleEstoque>();
        private List<ControleEstoque> CaixasCe
        {
            get => _caixasCe; set
            {
                if (Equals(_caixasCe, value)) return;
                _caixasCe = value;
                RaisePropertyChanged(nameof(CaixasCe));
            }
        }

        /// <summary>
        /// Stays null until the box lookup first needs the boxes of a delivery, then is reused for
        /// all later scans.
        /// </summary>
        private List<CaixaOrdemCarregamento> _caixasEntrega;
        private List<CaixaOrdemCarregamento> CaixasEntrega
        {
            get => _caixasEntrega; set
            {
                if (Equals(_caixasEntrega, value)) return;
                _caixasEntrega = value;
                RaisePropertyChanged(nameof(CaixasEntrega));
            }
        }

        /// <summary>
        /// Starts true so a box already on a pallet triggers a prompt; once the user agrees to
        /// change pallet it becomes false and later boxes are added without asking.
        /// </summary>
        private bool _caixaComPalete = true;
        private bool CaixaComPalete
        {
            get => _caixaComPalete; set
            {
                if (_caixaComPalete == value) return;
                _caixaComPalete = value;
                RaisePropertyChanged(nameof(CaixaComPalete));
            }
        }

        #endregion [ ViewModel ]

        #region [ Propriedades ]

        private OrdemCarregamento _ordem;
        public OrdemCarregamento Ordem
        {
            get => _ordem; set
            {
                if (Equals(_ordem, value)) return;
                _ordem = value;
                RaisePropertyChanged(nameof(Ordem));
            }
        }

        private List<ItemOrdemCarregamento> _itens;
        public List<ItemOrdemCarregamento> Itens
        {
            get => _itens; set
            {
                if (Equals(_itens, value)) return;
                _itens = value;
                RaisePropertyChanged(nameof(Itens));
            }
        }

        /// <summary>
        /// Delivery matched to the most recently consulted box; ConsultarPalete throws if it is
        /// still null, so a box must be read before a pallet.
        /// </summary>
        private ItemOrdemCarregamento _item;
        public ItemOrdemCarregamento Item
        {
            get => _item; set
            {
                if (Equals(_item, value)) return;
                _item = value;
                RaisePropertyChanged(nameof(Item));
            }
        }

        private string _cdPrograma;
        public string CdPrograma
        {
            get => _cdPrograma; set
            {
                if (string.Equals(_cdPrograma, value, StringComparison.Ordinal)) return;
                _cdPrograma = value;
                RaisePropertyChanged(nameof(CdPrograma));
            }
        }

        private string _codigoBarras;
        public string CodigoBarras
        {
            get => _codigoBarras; set
            {
                if (string.Equals(_codigoBarras, value, StringComparison.Ordinal)) return;
                _codigoBarras = value;
                RaisePropertyChanged(nameof(CodigoBarras));
            }
        }

        private Palete _paleteDestino;
        public Palete PaleteDestino
        {
            get => _paleteDestino; set
            {
                if (Equals(_paleteDestino, value)) return;
                _paleteDestino = value;
                RaisePropertyChanged(nameof(PaleteDestino));
            }
        }

        private List<CaixaOrdemCarregamento> _caixas = new List<CaixaOrdemCarregamento>();
        public List<CaixaOrdemCarregamento> Caixas
        {
            get => _caixas; set
            {
                if (Equals(_caixas, value)) return;
                _caixas = value;
                RaisePropertyChanged(nameof(Caixas));
            }
        }

        /// <summary>
        /// Sum of QtVolume over Caixas, recomputed by AtualizarCaixas after every change to the
        /// list.
        /// </summary>
        private decimal _totalCaixas = 0;
        public decimal TotalCaixas
        {
            get => _totalCaixas; set
            {
                if (Equals(_totalCaixas, value)) return;
                _totalCaixas = value;
                RaisePropertyChanged(nameof(TotalCaixas));
            }
        }


        #endregion [ Propriedades ]

        #region [ Commands ]

        public ICommand LerCBCommand => GetCommand(ProcessarCodigoBarras);

        /// <summary>
        /// The default action of the screen runs Finalizar.
        /// </summary>
        public override ICommand DefaultCommand => GetCommand(Finalizar);

        public ICommand LimparDestinoCommand => GetCommand(LimparDestino);

        #endregion [ Commands ]

        #region [ Overrides ]

        /// <summary>
        /// On the first display only, the box barcode handed to Open is looked up; on later
        /// displays nothing is consulted. The barcode is cleared afterwards so the next scan starts
        /// empty, and errors are shown without being rethrown.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                if (IsFirstShow)
                {
                    await ConsultarCaixa(CodigoBarras);
                }
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
            finally
            {
                CodigoBarras = null;
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Scanner callback: stores the raw data and runs the same command as a manual entry.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            CodigoBarras = data;
            LerCBCommand.Execute(null);
        }

        #endregion [ Overrides ]

        #region [ Other Methods ]

        /// <summary>
        /// Turns the current barcode into either a destination pallet or a new box; errors,
        /// including those from Message, are shown as blocking errors and the barcode is always
        /// cleared.
        /// </summary>
        public async Task ProcessarCodigoBarras()
        {
            try
            {
                IsProcessing = true;
                // Message throws, so an empty barcode goes straight to the catch block and no
                // service call is made.
                if (string.IsNullOrEmpty(CodigoBarras))
                {
                    Message("Informe o código de barras.");
                }

                var cb = CB;
                // The raw scan is first converted by the barcode service for the logged branch
                // before parsing, so the parser sees the converted text.
                var cbConvertido = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo, TipoCodigoBarraEnum.Entrada, CodigoBarras);
                cb.Text = cbConvertido;

                // Pallet is tested before box; a code that is neither ends in an invalid barcode
                // error.
                if (CB.IsPalete)
                {
                    await ConsultarPalete(CB.TextValue);
                    return;
                }

                if (CB.IsCaixa)
                {
                    await ConsultarCaixa(CB.TextValue);
                    return;
                }

                await DisplayErrorBlock("Código de barras inválido.");
            }
            catch (Exception ex)
            {
                await DisplayErrorBlock(ex);
            }
            finally
            {
                CodigoBarras = null;
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Confirms with the user, cancels the shipment of all collected boxes and prepares for the
        /// next batch.
        /// </summary>
        public async Task Finalizar()
        {
            try
            {
                IsProcessing = true;

                // Message throws here, so an empty list aborts before the confirmation prompt.
                if (Caixas.Count == 0)
                    Message("Informe ao menos uma caixa para cancelamento.");

                var continuar = await DisplayConfirm("Confirma a execução do desembarque?");
                if (!continuar) return;

                // PaleteDestino is optional and passed as null when none was chosen; the pallet
                // returned by the service becomes the destination used by
                // VerificarFechamentoPalete.
                var itLocal = await CgtService.CancelarEmbarqueComPaletizacao(
                    FilialLogada.CdEmpresa,
                    FilialLogada.Codigo,
                    Caixas,
                    UsuarioAtual.CdUsuario,
                    PaleteDestino?.Codigo,
                    CdPrograma,
                    Ordem.IdPossuiReserva,
                    PlataformaAtual.Codigo
                );

                PaleteDestino = itLocal;
                // Both lists are cleared together so CaixasCe stays aligned with Caixas;
                // AtualizarCaixas then refreshes the grid and sets the total to zero.
                CaixasCe.Clear();
                Caixas.Clear();
                await AtualizarCaixas();

                DisplayMessageSuccess();
                await VerificarFechamentoPalete();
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
        /// Asks whether to close the current destination pallet and, if confirmed, opens the pallet
        /// closing screen for its code with the same program code.
        /// </summary>
        public async Task VerificarFechamentoPalete()
        {
            var fechaPalete = await DisplayConfirm("Deseja fechar o palete?");
            if (!fechaPalete) return;

            // ir para tela nova de fechar palete
            await FecharPaleteViewModel.Open(PaleteDestino.Codigo, CdPrograma, null, AcaoRetornoEnum.VoltarStart);
        }

        /// <summary>
        /// Removes the chosen destination pallet so the next cancellation is sent with a null
        /// pallet code.
        /// </summary>
        public async Task LimparDestino()
        {
            try
            {
                IsProcessing = true;

                PaleteDestino = null;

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

        #endregion [ Other Methods ]

        #region [ Auxiliares ]

        /// <summary>
        /// Properties are assigned before the push so the first OnShow finds the order, delivery
        /// items and initial box barcode in place.
        /// </summary>
        public static async Task Open(OrdemCarregamento ordem, List<ItemOrdemCarregamento> lstItens, string cdBarraVolume, string cdPrograma)
        {
            var vm = NavigationService.GetViewModel<PaletizarCancelEmbarqueViewModel>();
            vm.Ordem = ordem;
            vm.Itens = lstItens;
            vm.CodigoBarras = cdBarraVolume;
            vm.CdPrograma = cdPrograma;
            await NavigationService.PushAsync(vm);
        }

        private async Task Close()
        {
            await NavigationService.PopAsync();
        }

        /// <summary>
        /// Always throws; callers use it as a guard that aborts the current operation and lets
        /// their catch block display the text.
        /// </summary>
        private void Message(string msg)
        {
            throw new JALBEREXException(msg);
        }

        #endregion [ Auxiliares ]

        #region [ Metodos Privados ]

        /// <summary>
        /// Destination is cleared first, so any failed validation below leaves no pallet selected.
        /// </summary>
        private async Task ConsultarPalete(string cdBarraPalete)
        {
            PaleteDestino = null;

            if (Item == null) Message("Item carregamento não informado.");

            var palete = await CgtService.ValidarPaletizacaoCaixa(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdBarraPalete);
            // With boxes already read, every item on the pallet must pass the origin transfer
            // check and the lot check against the first box's stock record.
            if (CaixasCe.Count > 0)
            {
                foreach (var item in palete.Itens)
                {
                    PaleteService.ValidarTransferenciaRemessaArmExp(
                        CaixasCe[0].CdEmpresaOrigem,
                        CaixasCe[0].CdFilialOrigem,
                        CaixasCe[0].IdRemessaArmExp,
                        CaixasCe[0].NrNFOrigem,
                        CaixasCe[0].NrSerieOrigem,
                        item.CdEmpresaOrigem,
                        item.CdFilialOrigem,
                        item.IdRemessaArmExp,
                        item.NrNFOrigem,
                        item.NrSerieOrigem
                    );

                    await ValidarControleLoteMontagemPalete(CaixasCe, item.NrLoteInterno, item.NrShippingMark);
                }
            }

            // The pallet must hold the same product as the delivery of the last box.
            if (palete.CdItem != Item.CdItem)
                throw new JALBEREXException("Produto da ordem diferente do palete.");

            // Only the first box's stock location is compared, as the box lookup keeps every box
            // in the list on one location.
            if (Caixas.Count > 0 && palete.CdLocalEstoque != Caixas.FirstOrDefault().CdLocalEstoque)
                throw new JALBEREXException("Palete deve estar no local de destino da caixa. Local " + Caixas.FirstOrDefault().CdLocalEstoque);

            PaleteDestino = palete;
        }

        /// <summary>
        /// Validates a scanned box against the order, the delivery items, the boxes already read
        /// and the destination pallet, in that order, and appends it only if every check passes;
        /// each failure throws and adds nothing.
        /// </summary>
        private async Task ConsultarCaixa(string cdBarraVolume)
        {
            var caixa = await CgtService.ObterCaixaPorCB(Ordem.CdOrdemCgt, cdBarraVolume, "C");

            var _caixa = caixa;
            if (_caixa == null) throw new JALBEREXException("Caixa não encontrada na ordem.");

            // Item is replaced by the delivery this box was loaded under, matched by order code
            // and delivery code.
            Item = Itens.Find(f => f.CdOrdemCgt == _caixa.CdOrdemCgt && f.CdItemOrdemCgt == _caixa.CdItemOrdemCgt);
            if (Item == null) throw new JALBEREXException("Entrega da ordem que a caixa foi carregada não foi encontrada.");

            if (Item.CdItem != _caixa.CdItem) throw new JALBEREXException("Item da caixa diferente da entrega selecionada.");
            // Comparing barcodes rejects a box scanned twice in the same batch.
            if (Caixas.Any(w => w.CdBarraCaixa == _caixa.CdBarraCaixa)) throw new JALBEREXException("Caixa já informada.");

            var ce = await EstoqueService.ObterEstoqueCaixa(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdBarraVolume);
            if (ce == null) throw new JALBEREXException("Caixa não encontrada.");

            // The first box has nothing to compare against; each later box's origin and lot are
            // checked against element 0 of CaixasCe.
            if (CaixasCe.Count > 0)
            {
                PaleteService.ValidarTransferenciaRemessaArmExp(
                    ce.CdEmpresaOrigem,
                    ce.CdFilialOrigem,
                    ce.IdRemessaArmExp,
                    ce.NrNFOrigem,
                    ce.NrSerieOrigem,
                    CaixasCe[0].CdEmpresaOrigem,
                    CaixasCe[0].CdFilialOrigem,
                    CaixasCe[0].IdRemessaArmExp,
                    CaixasCe[0].NrNFOrigem,
                    CaixasCe[0].NrSerieOrigem
                );
                await ValidarControleLoteMontagemPalete(CaixasCe, ce.NrLoteInterno, ce.NrShippingMark);
            }

            if (PaleteDestino != null)
            {
                if (_caixa.CdItem != PaleteDestino.CdItem)
                    throw new JALBEREXException($"Item da caixa diferente do item {PaleteDestino.CdItem} do palete de destino.");

                if (_caixa.CdLocalEstoque != PaleteDestino.CdLocalEstoque)
                    throw new JALBEREXException("Palete deve estar no local de destino da caixa. Local " + _caixa.CdLocalEstoque);

                // Example: with QtParaCompletar at -3 and three boxes already listed, -3 * -1
                // equals 3 and the fourth box is rejected.
                if (PaleteDestino.QtParaCompletar * -1 == Caixas.Count)
                    throw new JALBEREXException("Palete atingiu sua capacidade máxima.");
            }

            // Together with the next check this keeps every listed box on one stock location and
            // one item.
            if (Caixas.Any(a => a.CdLocalEstoque != _caixa.CdLocalEstoque))
                throw new JALBEREXException("Apenas caixas do local de estoque " + Caixas.FirstOrDefault().CdLocalEstoque);

            if (Caixas.Any(a => a.CdItem != _caixa.CdItem))
                throw new JALBEREXException($"Item da caixa diferente do item {Caixas.FirstOrDefault().CdItem} adicionado na lista");

            if (Item.CdItemOrdemCgt != _caixa.CdItemOrdemCgt)
            {
                if (Item.DtProducaoInicio != null && Item.DtProducaoFim != null)
                {
                    if (_caixa.DtFabricacao < Item.DtProducaoInicio || _caixa.DtFabricacao > Item.DtProducaoFim)
                        throw new JALBEREXException($"Esta caixa não corresponde ao período de produção da entrega {Item.CdItemOrdemCgt} de {Item.DtProducaoInicio.Value.ToString("dd/MM/yyyy")} a {Item.DtProducaoFim.Value.ToString("dd/MM/yyyy")}");
                }

                if (Item.DtValidadeInicio != null && Item.DtValidadeFim != null)
                {
                    if (_caixa.DtValidade < Item.DtValidadeInicio || _caixa.DtValidade > Item.DtValidadeFim)
                        throw new JALBEREXException($"Esta caixa não corresponde ao período de validade da entrega {Item.CdItemOrdemCgt} de {Item.DtValidadeInicio.Value.ToString("dd/MM/yyyy")} a {Item.DtValidadeFim.Value.ToString("dd/MM/yyyy")}");
                }

                if (CaixasEntrega == null)
                {
                    CaixasEntrega = await CgtService.ListarCaixa(Item.CdOrdemCgt, Item.CdItemOrdemCgt, 0, null, null, null);
                }

                if (CaixasEntrega.Count == 0)
                    throw new JALBEREXException($"Não foram encontradas caixas na entrega {Item.CdItemOrdemCgt} correspondente a caixa informada.");

                if (!CaixasEntrega.Any(f => f.CdLocalEstoque == _caixa.CdLocalEstoque))
                    throw new JALBEREXException($"Não foram encontradas caixas na entrega {Item.CdItemOrdemCgt} com local de estoque {_caixa.CdLocalEstoque} correspondente a caixa informada.");

                if (_caixa.CdMotivoBloqueioCgt.HasValue && !CaixasEntrega.Any(a => a.CdLocalEstoque == _caixa.CdLocalEstoque && a.CdMotivoBloqueioCgt.HasValue))
                    throw new JALBEREXException($"Não foram encontradas caixas na entrega {Item.CdItemOrdemCgt} com sequestro correspondente a caixa informada.");

                if (_caixa.CdMotivoRedirecionamentoCgt.HasValue && !CaixasEntrega.Any(a => a.CdLocalEstoque == _caixa.CdLocalEstoque && a.CdMotivoRedirecionamentoCgt.HasValue))
                    throw new JALBEREXException($"Não foram encontradas caixas na entrega {Item.CdItemOrdemCgt} com redirecionamento correspondente a caixa informada.");

                _caixa.CdItemOrdemCgtSelecionado = Item.CdItemOrdemCgt;
                // Picks a replacement box from the delivery with the same location and the same
                // presence of block and redirection reasons, skipping boxes already used as a
                // replacement; ties go to the lowest pallet barcode.
                _caixa.CdBarraCaixaTroca = CaixasEntrega.Where(f =>
                    f.CdLocalEstoque == _caixa.CdLocalEstoque &&
                    f.CdMotivoBloqueioCgt.HasValue == _caixa.CdMotivoBloqueioCgt.HasValue &&
                    f.CdMotivoRedirecionamentoCgt.HasValue == _caixa.CdMotivoRedirecionamentoCgt.HasValue &&
                    !Caixas.Any(a => a.CdBarraCaixaTroca == f.CdBarraCaixa)
                ).OrderBy(o => o.CdBarraPalete).FirstOrDefault()?.CdBarraCaixa;

                if (string.IsNullOrEmpty(_caixa.CdBarraCaixaTroca))
                    throw new JALBEREXException($"Não foi encontrada uma caixa correspondente na entrega {Item.CdItemOrdemCgt}");

            }

            // Only when the box sits on a pallet and no pallet change has been accepted yet.
            // Example: refusing with an empty list closes the screen without adding the box, while
            // refusing with two boxes listed falls through and still adds it as the third.
            if (CaixaComPalete && !string.IsNullOrEmpty(_caixa.CdBarraPalete))
            {
                var trocaPalete = await DisplayConfirm($"Caixa pertence ao palete {_caixa.CdBarraPalete}. Deseja trocar de palete?");
                if (!trocaPalete)
                {
                    if (Caixas.Count == 0)
                    {
                        await Close();
                        return;
                    }
                }
                else
                    CaixaComPalete = false; // neste caso deve ser usado o estoque da caixa na palete.
            }

            // Both lists gain their entries together, keeping index positions aligned.
            CaixasCe.Add(ce);
            Caixas.Add(_caixa);
            await AtualizarCaixas();
        }

        /// <summary>
        /// The setter ignores an equal reference, so the list is set to null and back to raise two
        /// change notifications and refresh the grid even though the same list object was changed
        /// in place.
        /// </summary>
        public async Task AtualizarCaixas()
        {
            var c = Caixas;
            Caixas = null;
            Caixas = c; // trigger grid
            TotalCaixas = Caixas.Sum(s => s.QtVolume);

            await Task.CompletedTask;
        }

        /// <summary>
        /// The product is loaded once from the item of the first record in lstDestino and cached in
        /// Produto, then the pallet service checks the given lot and shipping mark against that
        /// list.
        /// </summary>
        private async Task ValidarControleLoteMontagemPalete(List<ControleEstoque> lstDestino, string nrLoteInterno, string nrShippingMark)
        {
            if (Produto == null)
            {
                var produto = await ItemService.Obter(FilialLogada.CdEmpresa, FilialLogada.Codigo, lstDestino[0].CdItem);
                Produto = produto;
            }

            PaleteService.ValidarControleLoteMontagemPalete(Produto, lstDestino, nrLoteInterno, nrShippingMark);
        }

        #endregion [ Metodos Privados ]
    }
}
