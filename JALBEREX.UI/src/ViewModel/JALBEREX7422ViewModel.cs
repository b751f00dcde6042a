/*
 * Drives a screen that moves boxes or piece volumes from a scanned origin pallet onto an existing
 * destination pallet or a newly created one. Scans arrive through OnReadBarCode or the bound text
 * and go through ProcessarCodigoBarras: the first pallet code fills the origin, the second fills
 * the destination, and box codes are checked and queued. Picked entries build up in
 * NovoPalete.Itens, with Caixas holding their grouped view. ExecutarTransferencia then sends that
 * list to the pallet service. OnShow has to load the situations, conditions and blocked-reason
 * codes before scans are handled, because the origin and box checks read them.
 */
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using JALBEREX.UI.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// State is shared across scans: the origin, the destination, the picked list and the chosen
    /// situation stay set until one of the Limpar methods or a finished transfer clears them.
    /// </summary>
    public class JALBEREX7422ViewModel : BaseViewModel, IBarCodeReader
    {
        /// <summary>
        /// Services are resolved once, when the view model is built, and each remaining method
        /// reuses them.
        /// </summary>
        private IRefCodesService RefCodesService = DependencyContainer.Get<IRefCodesService>();
        private ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();
        private IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
        private IEstoqueService EstoqueService = DependencyContainer.Get<IEstoqueService>();
        private IItemService ItemService = DependencyContainer.Get<IItemService>();
        private IProducaoService ProducaoService = DependencyContainer.Get<IProducaoService>();
        private IMotivoSequestroService SequestroService = DependencyContainer.Get<IMotivoSequestroService>();
        /// <summary>
        /// Reason codes parsed from the PALETIZAR_MOTIVOS_BLOQUEADOS list. It stays null until
        /// PopularMotivosBloqueioPaletizacao finishes, and both the origin scan and situation "4"
        /// read it.
        /// </summary>
        private List<int> ListaPaletizaMotivoBloqueado;
     
        private string codigoBarras;
        public string CodigoBarras
        {
            get { return codigoBarras; }
            set
            {
                // Ordinal comparison skips the change notification when the same text is set
                // again. This matters because ProcessarCodigoBarras resets the value to empty
                // after each scan.
                if (String.Equals(codigoBarras, value, StringComparison.Ordinal)) { return; }
                    codigoBarras = value;
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// Holds the text of the last scan once it has been resolved. IsPalete and IsCaixa choose
        /// the branch; TextValue is used for pallet lookups and Text (trimmed) for box lookups.
        /// </summary>
        private BarCodeParser CB { get; set; } = new BarCodeParser();
        private Palete paleteOrigem;
        private Palete paleteDestino;
        private Item itemBipado;
        /// <summary>
        /// Weight range returned by ProducaoService.ValidarPeso. It is kept across volume additions
        /// so later checks reuse it, and only LimparPaleteOrigem resets it.
        /// </summary>
        private ItemFaixa itemFaixa;

        private List<RefCodes> condicoes;
        private RefCodes condicaoSelecionada; 

        private List<RefCodes> situacoesTransf;
        private RefCodes sitTransfSelecionada; 

        /// <summary>
        /// Scan prompt that follows the stage of the flow: origin first, then destination (or
        /// boxes, for pallets that are not of volume type), then boxes. For a volume pallet with
        /// both pallets known it returns null.
        /// </summary>
        public string CaptionBarCode
        {
            get
            {
                if (PaleteOrigem is null)
                {
                    return "Informe o palete de origem";
                } 
                else if (PaleteDestino is null)
                {
                    if (IsVolume)
                        return "Informe o palete de destino";
                    else
                        return "Informe o palete de destino ou as caixas";
                } 
                else if (!IsVolume)
                {
                    return "Informe as caixas";

                }
                else
                {
                    return null;
                } 
            }
        }

        public Palete PaleteOrigem
        {
            get { return paleteOrigem; }
            set
            {
                if (Equals(paleteOrigem, value)) { return; }
                paleteOrigem = value;
                // VolumesOrigem and IsVolume are computed from the origin, so they are raised here
                // along with the caption; otherwise bindings would keep showing the previous
                // pallet.
                RaisePropertyChanged("CaptionBarCode");
                RaisePropertyChanged("VolumesOrigem"); //Itens Destino
                RaisePropertyChanged("IsVolume");
                RaisePropertyChanged("PaleteOrigem"); //Itens Destino

            }
        }
        public Palete PaleteDestino
        {
            get { return paleteDestino; }
            set
            {
                if (Equals(paleteDestino, value)) { return; }
                paleteDestino = value;

                // The caption and lblPaleteDestino depend on whether a destination exists, so both
                // are refreshed on each change.
                RaisePropertyChanged("CaptionBarCode");

                RaisePropertyChanged("lblPaleteDestino");
                RaisePropertyChanged("PaleteDestino");

            }
        }
        public Item ItemBipado
        {
            get { return itemBipado; }
            set
            {
                if (Equals(itemBipado, value)) { return; }
                itemBipado = value;
                RaisePropertyChanged();
            }
        }
        
        /// <summary>
        /// Private on purpose as far as the shown code goes: only AdicionarVolumeTransferencia and
        /// LimparPaleteOrigem read or write it.
        /// </summary>
        private ItemFaixa ItemFaixa
        {
            get { return itemFaixa; }
            set
            {
                if (Equals(itemFaixa, value)) { return; }
                itemFaixa = value;
                RaisePropertyChanged();
            }
        }
        public List<RefCodes> Condicoes
        {
            get { return condicoes; }
            set
            {
                if (Equals(Condicoes, value))
                {
                    return;
                }
                condicoes = value;
                RaisePropertyChanged();
            }
        }
        public RefCodes CondicaoSelecionada
        {
            get { return condicaoSelecionada; }
            set
            {
                if (Equals(condicaoSelecionada, value)) { return; }
                condicaoSelecionada = value;
                RaisePropertyChanged();
            }
        }

        public List<RefCodes> SituacoesTransf
        {
            get { return situacoesTransf; }
            set
            {
                if (Equals(SituacoesTransf, value))
                {
                    return;
                }
                situacoesTransf = value;
                RaisePropertyChanged();
            }
        }
        public RefCodes SitTransfSelecionada
        {
            get { return sitTransfSelecionada; }
            set
            {
                if (Equals(sitTransfSelecionada, value)) { return; }
                sitTransfSelecionada = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Grouped entries of the origin pallet offered for volume selection; null while no origin
        /// is set.
        /// </summary>
        public List<ControleEstoque> VolumesOrigem => PaleteOrigem?.ItensAgrupados;

        private ControleEstoque volumeSelecionado;
        /// <summary>
        /// The chosen grouped entry. Its validity start date, production date and shift are the key
        /// used to look up the matching origin stock in AdicionarVolumeTransferencia.
        /// </summary>
        public ControleEstoque VolumeSelecionado
        {
            get { return volumeSelecionado; }
            set
            {
                if (Equals(volumeSelecionado, value)) { return; }
                volumeSelecionado = value;
                RaisePropertyChanged();
            }
        }

        private int? qtPecasVolume;
        public int? QtPecasVolume
        {
            get
            {
                return qtPecasVolume;
            }
            set
            {
                // QtTotal is derived from this value and from QtPesoLiquido, so each setter raises
                // it too.
                if (QtPecasVolume == value)
                {
                    return;
                }
                qtPecasVolume = value;
                RaisePropertyChanged("QtTotal");
                RaisePropertyChanged();
            }
        }

        private decimal? qtPesoLiquido;
        public decimal? QtPesoLiquido
        {
            get
            {
                return qtPesoLiquido;
            }
            set
            {
                if (QtPesoLiquido == value)
                {
                    return;
                }
                qtPesoLiquido = value;
                RaisePropertyChanged("QtTotal");
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Product of pieces and net weight, or null when either one is empty. Example: 3 pieces
        /// and 2.5 give 7.5; 3 pieces with no weight give null.
        /// </summary>
        public decimal? QtTotal
        {
            get
            {
               
                decimal? qPecas = QtPecasVolume == null ?  (decimal?)null  : Convert.ToDecimal(QtPecasVolume);       
                decimal? qPeso = QtPesoLiquido;

                if (qPecas.HasValue == false || qPeso.HasValue == false)
                    return null;

                return qPecas.GetValueOrDefault() * qPeso.GetValueOrDefault();
            }
        }

        private bool isSwitchEnabled = false;

        public bool IsSwitchEnabled
        {
            get { return isSwitchEnabled; }
            set
            {
                if (isSwitchEnabled == value)
                {
                    return;
                }
                isSwitchEnabled = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// False while no origin is set, so the caption falls back to the prompt for the origin
        /// pallet.
        /// </summary>
        public bool IsVolume => PaleteOrigem is null ? false : PaleteOrigem.Tipo == TipoPaleteEnum.Volume;

        private bool isPecasVolumeEnable = true;
        public bool IsPecasVolumeEnable
        {
            get { return isPecasVolumeEnable; }
            set
            {
                if (isPecasVolumeEnable == value)
                {
                    return;
                }
                isPecasVolumeEnable = value;
                RaisePropertyChanged();
            }
        }

        private bool isPesoLiquidoEnabled = true;
        public bool IsPesoLiquidoEnabled
        {
            get { return isPesoLiquidoEnabled; }
            set
            {
                if (isPesoLiquidoEnabled == value)
                {
                    return;
                }
                isPesoLiquidoEnabled = value;
                RaisePropertyChanged();
            }
        }

        private bool botaoTodosHabilitado = false;
        private List<ControleEstoque> caixas;

        /// <summary>
        /// Raising BotaoTodosCommand makes the binding read the command again, so its can-execute
        /// check sees the new flag.
        /// </summary>
        public bool btnTodosHabilitado
        {
            get { return botaoTodosHabilitado; }
            set
            {
                if (botaoTodosHabilitado == value)
                {
                    return;
                }
                botaoTodosHabilitado = value;
                RaisePropertyChanged("BotaoTodosCommand");
                RaisePropertyChanged();
            }
        }
        public List<ControleEstoque> Caixas
        {
            get { return caixas; }
            set
            {
                if (Equals(Caixas, value)) { return; }
                caixas = value;
                // TotalVolumes and MostrarTotal are computed from Caixas, so they are raised each
                // time the list is replaced.
                RaisePropertyChanged("TotalVolumes");
                RaisePropertyChanged("MostrarTotal");
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Collects every entry picked for transfer, both when a destination pallet exists and when
        /// it does not. It is replaced with a fresh instance whenever the selection is cleared.
        /// </summary>
        private Palete novoPalete = new Palete();
        public Palete NovoPalete
        {
            get { return novoPalete; }
            set
            {
                if (Equals(novoPalete, value)) { return; }
                novoPalete = value;
                RaisePropertyChanged();
            }
        }
 
        /// <summary>
        /// Shows "Novo Palete" until a destination is scanned, because without one the transfer
        /// creates a new pallet.
        /// </summary>
        public string lblPaleteDestino => PaleteDestino == null ? "Novo Palete" : PaleteDestino.Codigo;
        /// <summary>
        /// Sums the pieces of the grouped entries, so groups of 3 and 5 give 8. Returns 0 when no
        /// list is set.
        /// </summary>
        public int TotalVolumes => Caixas?.Sum(c => c.QtPecasVolume) ?? 0;
        public bool MostrarTotal => Caixas != null && Caixas.Any();

        public ICommand LerCBCommand => GetCommand(ProcessarCodigoBarras);
        public ICommand LimparPaleteOrigemCommand => GetCommand(LimparPaleteOrigem);
        public ICommand LimparPaleteDestinoCommand => GetCommand(LimparPaleteDestino);
        public ICommand LimparCaixasCommand => GetCommand(LimparCaixas);
        public ICommand AdicionarVolumeCommand => GetCommand(AdicionarVolumeTransferencia);
        /// <summary>
        /// Enabled only through btnTodosHabilitado, which ConsultarPaleteOrigem sets when the
        /// origin's reason codes are uniform.
        /// </summary>
        public ICommand BotaoTodosCommand => GetCommand(TransferirTodos, () => btnTodosHabilitado);
        public ICommand ExecutarTransferenciaCommand => GetCommand(ExecutarTransferencia);

        /// <summary>
        /// Entry point for every scan. Errors are shown rather than thrown, and the finally block
        /// always clears the input and the busy flag, even on the early return for empty text.
        /// </summary>
        public async Task ProcessarCodigoBarras()
        {
            try
            {
                IsProcessing = true;

                if (string.IsNullOrEmpty(CodigoBarras))
                {
                    return;
                }

                // The raw text is first resolved by the barcode service, and the parser classifies
                // the resolved value rather than the typed one.
                CB.Text = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo, TipoCodigoBarraEnum.Item, CodigoBarras);

                // Pallet scans fill the slots in order: the origin first, the destination next,
                // and a third pallet scan is rejected until one of them is cleared.
                if (CB.IsPalete)
                {
                    if (PaleteOrigem is null)
                    {
                        await ConsultarPaleteOrigem(CB.TextValue);
                    }
                    else if (PaleteDestino is null)
                    {
                        await ConsultarPaleteDestino(CB.TextValue);
                    }
                    else
                    {
                        throw new JALBEREXException("Paletes de origem e destino já informados.");
                    }
                }
                else if (CB.IsCaixa)
                {
                    await AdicionarCaixaBipada();
                }
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
            finally
            {
                // Clearing the field readies it for the next scan. A code that is neither a pallet
                // nor a box also falls through to this point without a message.
                CodigoBarras = string.Empty;
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Reloads the item only when the requested code differs from the cached one. A null code
        /// is sent to the service as 0.
        /// </summary>
        private async Task ObterItem(int? cdItem)
        {
            if (ItemBipado == null || ItemBipado.Codigo != cdItem)
            {
                ItemBipado = await ItemService.Obter(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdItem ?? 0);
            }
        }

        /// <summary>
        /// Validates a scanned box against the origin pallet and the chosen situation before
        /// queuing it. Each failed rule throws, and ProcessarCodigoBarras shows the message.
        /// </summary>
        private async Task AdicionarCaixaBipada()
        {
            ValidarPaleteOrigem();

            // Duplicates are detected by comparing the trimmed scan with the volume barcode of
            // entries already picked.
            var ja = NovoPalete.Itens?.Where(w => w.CdBarraVolume == CB.Text.Trim()).FirstOrDefault();

            if (ja != null)
            { 
                throw new JALBEREXException("Item já adicionado.");
            }

            // The box record must exist, belong to the origin pallet and not be shipped, and a
            // situation must be chosen, in that order.
            var cb = await EstoqueService.ObterEstoqueCaixa(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.Text.Trim());

            if (cb == null) 
            {  
                throw new JALBEREXException("Caixa não encontrada."); 
            }

            if (cb.CdBarraPalete != PaleteOrigem.Codigo)
            {
                throw new JALBEREXException("Caixa não está vinculada ao palete de origem.");
            }

            if(cb.StatusVolume == StatusEstoque.Expedido)
            {
                throw new JALBEREXException("Caixa não está no estoque, transferência não poderá ser efetivada.");
            }
            
            if(SitTransfSelecionada == null)
            {
                throw new JALBEREXException("Msg.: Informe se é transfência de caixas liberadas ou bloqueadas.");
            }

            // Situation "1" rejects any box that has a reason code. On a nullable int, ToString
            // gives an empty string only when there is no value, so these IsNullOrEmpty checks
            // test for a missing code.
            if(SitTransfSelecionada.LowValue == "1")
            {
                if (!string.IsNullOrEmpty(cb.CdMotivoSequestro.ToString()))
                {
                    throw new JALBEREXException("Caixa não está liberada pois possui um motivo de sequestro.");
                }
            }

            // Situation "2" needs a reason code other than 588. For code 23, the origin pallet's
            // sequestration list must be non-empty and hold no entry for this box with code 23 or
            // 588.
            if (SitTransfSelecionada.LowValue == "2")
            {
                if (string.IsNullOrEmpty(cb.CdMotivoSequestro.ToString()) || cb.CdMotivoSequestro == 588)
                {
                    throw new JALBEREXException("Caixa não está bloqueada.");
                }
                else if (cb.CdMotivoSequestro == 23)
                {
                    // The lookup uses the box's own company, branch and pallet, which the earlier
                    // check tied to the origin pallet.
                    var sequestros = await SequestroService.ListarMotivoSequestroPalete(cb.CdEmpresa, cb.CdFilial, cb.CdBarraPalete);

                    if (sequestros.Count() == 0 || sequestros.Any(a => a.CdBarraVolume == cb.CdBarraVolume
                        && (a.CdMotivoSequestro == 23 || a.CdMotivoSequestro == 588)))
                    {
                        throw new JALBEREXException("Caixa não está bloqueada.");
                    }
                }
            }

            // Situation "3" accepts only boxes with code 23 or 588, and the pallet's sequestration
            // list must not list this box under any other code.
            if (SitTransfSelecionada.LowValue == "3")
            {
                if (cb.CdMotivoSequestro != 23 && cb.CdMotivoSequestro != 588)
                {
                    throw new JALBEREXException("Permitido apenas caixas com motivo 23 e 588.");
                }

                var sequestros = await SequestroService.ListarMotivoSequestroPalete(cb.CdEmpresa, cb.CdFilial, cb.CdBarraPalete);

                if (sequestros.Count() > 0 && (sequestros.Any(a => a.CdBarraVolume == cb.CdBarraVolume
                                   && (a.CdMotivoSequestro != 23 && a.CdMotivoSequestro != 588))))
                {
                    throw new JALBEREXException("Permitido apenas caixas com motivo 23 e 588.");
                }
            }

            // Situation "4" lets through boxes with no code; a box that has a code passes only if
            // the code is in the blocked-reason list loaded at OnShow.
            if (SitTransfSelecionada.LowValue == "4")
            {
                if (cb.CdMotivoSequestro.HasValue && !ListaPaletizaMotivoBloqueado.Contains(cb.CdMotivoSequestro.Value))
                {
                    throw new JALBEREXException("Permitido apenas caixas com motivos definidos de análise.");
                }
            }


            // Returned and receiving statuses are rejected only after the situation rules, so a
            // box failing both shows the situation message.
            if (cb.StatusVolume.Equals(StatusEstoque.Devolvido) || cb.StatusVolume.Equals(StatusEstoque.Recebimento))
            throw new JALBEREXException($"Caixa não pode ser transferida, Status = {cb.StatusVolume.ToString()}.");


            await AdicionaItemLista(cb);

            // Once boxes are queued the situation switch is locked. It stays enabled only if
            // nothing ended up in the list, for example when the date confirmation was declined.
            IsSwitchEnabled = Caixas == null || Caixas.Count == 0;
        }

        private void ValidarPaleteOrigem()
        {
            if (PaleteOrigem == null)
            {
                throw new JALBEREXException("Palete de origem não informado.");
            }
        }

        /// <summary>
        /// Adds a partial quantity from a grouped origin entry instead of whole boxes. It fetches
        /// the origin stock for the selected date and shift, works out per-piece weights, scales
        /// them to the requested pieces, and passes the adjusted record to AdicionaItemLista.
        /// </summary>
        public async Task AdicionarVolumeTransferencia()
        {
            try
            {
                ValidarPaleteOrigem();

                if (VolumeSelecionado == null)
                {
                    throw new JALBEREXException("Informe a Data de produção a ser transferida.");
                }
                else if(QtPecasVolume == null || QtPecasVolume <= 0)
                {
                    throw new JALBEREXException("Quantidade inválida.");
                }

                IsProcessing = true;

                // The validation above runs before IsProcessing is set, but the finally block
                // clears the flag in every case.
                var result = await PaleteService.ConsultarItemPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, PaleteOrigem.Codigo, VolumeSelecionado.DtInicioValidade, VolumeSelecionado.DtProducao, VolumeSelecionado.CdTurno);

                if (!result.Success)
                {
                    throw new JALBEREXException(result.Message);
                }

                // This record is changed in place below and becomes the entry that is added, so
                // its quantities end up as the requested share, not the origin totals.
                var ce = result.Data;

                decimal pesoLiquidoUnit;
                decimal pesoBrutoUnit;
                decimal pesoTaraPrimUnit;
                decimal pesoTaraSecundUnit;
                decimal pesoProducaoUnit;

                // Items with fixed or variable weight use the typed net weight; all other types
                // divide the origin totals evenly by piece.
                if (ItemBipado.TipoPeso == TipoPesoEnum.Fixo || ItemBipado.TipoPeso == TipoPesoEnum.Variavel)
                {
                    if (QtPesoLiquido <= 0)
                    {
                        throw new JALBEREXException("Peso inválido.");
                    }

                    // Average per piece from the typed values. For example, 10 kg over 4 pieces
                    // gives 2.5.
                    var pesoMedio = QtPesoLiquido / QtPecasVolume;

                    // With no range cached yet, a first call seeds it using the origin's own
                    // average weight; the typed average is then checked against that range.
                    if (ItemFaixa is null)
                    {
                        ItemFaixa = await ProducaoService.ValidarPeso(FilialLogada.CdEmpresa,
                                                                      FilialLogada.Codigo,
                                                                      ItemBipado,
                                                                      (ce.QtPesoLiquido / ce.QtPecasVolume),
                                                                      ItemFaixa);
                    }

                    ItemFaixa = await ProducaoService.ValidarPeso(FilialLogada.CdEmpresa,
                                                                  FilialLogada.Codigo,
                                                                  ItemBipado,
                                                                  pesoMedio ?? 0,
                                                                  ItemFaixa);

                    // Variable-weight items replace the typed average with the standard weight of
                    // the range, while fixed-weight items keep the typed average.
                    pesoMedio = ItemBipado.TipoPeso == TipoPesoEnum.Variavel ? ItemFaixa.QtPesoPadrao : pesoMedio;

                    pesoLiquidoUnit = pesoMedio.GetValueOrDefault();
                    // Gross weight per piece adds the primary and secondary packaging weights to
                    // the net weight, and the same packaging values become the tares.
                    pesoBrutoUnit = pesoLiquidoUnit + ItemBipado.QtPesoEmlPrimaria + ItemBipado.QtPesoEmlSecundaria;
                    pesoTaraPrimUnit = ItemBipado.QtPesoEmlPrimaria;
                    pesoTaraSecundUnit = ItemBipado.QtPesoEmlSecundaria;
                    pesoProducaoUnit = pesoLiquidoUnit;

                    #region Valida Saldo
                    // Sums the typed quantity with entries already picked for the same validity
                    // date, production date and shift, then compares the sum with the origin
                    // balance.
                    try
                    {
                        int totalVolume = QtPecasVolume ?? 0;
                        decimal totalPeso = QtPesoLiquido ?? 0;

                        NovoPalete.Itens
                            .FindAll(y => y.DtInicioValidade == ce.DtInicioValidade.Date &&
                                         y.DtProducao == ce.DtProducao.Date &&
                                         y.CdTurno == ce.CdTurno)
                            .ForEach(x =>
                            {
                                totalVolume += x.QtPecasVolume;
                                totalPeso += x.QtPesoLiquido;
                            });

                        // Taking every piece while leaving some weight behind is allowed only when
                        // the item permits weight fractioning.
                        if (ce.QtPecasVolume == totalVolume && ce.QtPesoLiquido != totalPeso)
                        {
                            if (ItemBipado.IdFracionarPeso == 0)
                            {
                                throw new JALBEREXException("Item não permite fracionamento de peso");
                            }
                        }
                        else if (ce.QtPecasVolume < totalVolume)
                        {
                            // Asking for more pieces than the origin holds always fails; the
                            // message depends only on the fractioning flag.
                            if (ItemBipado.IdFracionarPeso == 0)
                            {
                                throw new JALBEREXException("Saldo indisponível na data de produção do palete de origem");
                            }
                            else
                            {
                                throw new JALBEREXException("Limite de volume excedido");
                            }
                        }
                        else if(ce.QtPecasVolume != totalVolume)
                        {
                            // A partial take must leave a valid average on the origin. For
                            // example, 10 pieces and 50 kg with 4 pieces and 22 kg taken leaves 28
                            // kg over 6 pieces, about 4.67, which is checked with no cached range.
                            await ProducaoService.ValidarPeso(FilialLogada.CdEmpresa,
                                                              FilialLogada.Codigo,
                                                              ItemBipado,
                                                              ((ce.QtPesoLiquido - totalPeso) / (ce.QtPecasVolume - totalVolume)),
                                                              null);
                        }
                            
                    }
                    catch (Exception ex)
                    {

                        // Every failure in the balance block, including the ones thrown above,
                        // reaches the user with this prefix.
                        throw new JALBEREXException("Saldo palete origem: " + ex.Message);
                    }
                    #endregion
                }
                else
                {
                    // For other weight types only the piece count is checked against the origin
                    // balance, counting entries already picked under the same date and shift.
                    int totalVolume = QtPecasVolume ?? 0;

                    int diferente = NovoPalete.Itens
                            .FindAll(y => y.DtInicioValidade == ce.DtInicioValidade.Date &&
                                         y.DtProducao == ce.DtProducao.Date &&
                                         y.CdTurno == ce.CdTurno)

                            .Sum(x => x.QtPecasVolume);

                    int volume = totalVolume + diferente;

                    if (ce.QtPecasVolume < volume)
                    {
                        throw new JALBEREXException("Saldo indisponível na data de produção do palete de origem");
                    }

                    // Per-piece values are the origin totals divided by the origin piece count.
                    // For example, 50 kg net over 10 pieces is 5 per piece, so taking 3 pieces
                    // later gives 15.
                    pesoLiquidoUnit = ce.QtPesoLiquido / ce.QtPecasVolume;
                    pesoBrutoUnit = ce.QtPesoBruto / ce.QtPecasVolume;
                    pesoTaraPrimUnit = ce.QtPesoTaraPrimaria / ce.QtPecasVolume;
                    pesoTaraSecundUnit = ce.QtPesoTaraSecundaria / ce.QtPecasVolume;
                    pesoProducaoUnit = ce.QtPesoProducao / ce.QtPecasVolume;
                }

                // Overwrites the fetched totals with the requested pieces times each per-piece
                // value, for all five weight figures.
                ce.QtPecasVolume = QtPecasVolume ?? 0;
                ce.QtPesoLiquido = ce.QtPecasVolume * pesoLiquidoUnit;
                ce.QtPesoBruto = ce.QtPecasVolume * pesoBrutoUnit;
                ce.QtPesoTaraPrimaria = ce.QtPecasVolume * pesoTaraPrimUnit;
                ce.QtPesoTaraSecundaria = ce.QtPecasVolume * pesoTaraSecundUnit;
                ce.QtPesoProducao = ce.QtPecasVolume * pesoProducaoUnit;
                              

                await AdicionaItemLista(ce);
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
        /// Shared final step for scanned boxes, volume shares and TransferirTodos. It checks the
        /// entry against the current destination contents and then appends it to NovoPalete.
        /// </summary>
        private async Task AdicionaItemLista(ControleEstoque ce)
        {
            var itemsDestino = new List<ControleEstoque>();

            // Compares against the destination pallet's items when it has any, and otherwise
            // against the entries already picked.
            if (PaleteDestino != null && PaleteDestino.Itens.Count > 0)
            {
                itemsDestino = PaleteDestino.Itens;
            }
            else
            {
                itemsDestino = NovoPalete.Itens;
            }

            // When the item does not allow mixing, an entry without a reason code cannot join a
            // list containing coded entries, and a coded entry cannot join a list containing
            // uncoded ones. An empty list skips this rule.
            if (itemsDestino != null && itemsDestino.Count > 0 && ItemBipado.IdPaletizaSequestro == 0)
            {
                if (string.IsNullOrEmpty(ce.CdMotivoSequestro.ToString()))
                {
                    if (itemsDestino.Any(a => !string.IsNullOrEmpty(a.CdMotivoSequestro.ToString())))
                    { 
                        throw new JALBEREXException("Palete de destino contém caixas bloqueadas e o item não permite misturar.");
                    }
                }
                else if (itemsDestino.Any(a => string.IsNullOrEmpty(a.CdMotivoSequestro.ToString())))
                { 
                    throw new JALBEREXException("Palete de destino contém caixas liberadas e o item não permite misturar.");
                }
            }

            // The certificate and lot checks run on the same list chosen above. Their handling of
            // a failed check lives in the service.
            PaleteService.ValidarTransferenciaCertificado(ce, itemsDestino);
            PaleteService.ValidarControleLoteMontagemPalete(ItemBipado, itemsDestino, ce.NrLoteInterno, ce.NrShippingMark);

            // A failed date rule does not block the move; it asks for confirmation, and answering
            // no returns without adding the entry.
            var result = PaleteService.ValidarDataMontagemPalete(ItemBipado, itemsDestino, ce.DtInicioValidade);

            if (!result.Success)
            {
                if (await DisplayConfirm(result.Message + "\n\n Confirma transferência?") == false) 
                    return;
            }

            // Remittance data is compared against each entry of the same list picked at the start
            // of this method.
            if (PaleteDestino != null && PaleteDestino.Itens.Count > 0)
            {
                foreach (var item in PaleteDestino.Itens)
                {
                    PaleteService.ValidarTransferenciaRemessaArmExp(ce.CdEmpresaOrigem,
                                                                    ce.CdFilialOrigem, 
                                                                    ce.IdRemessaArmExp,
                                                                    ce.NrNFOrigem,
                                                                    ce.NrSerieOrigem,
                                                                    item.CdEmpresaOrigem, 
                                                                    item.CdFilialOrigem,
                                                                    item.IdRemessaArmExp,
                                                                    item.NrNFOrigem,
                                                                    item.NrSerieOrigem);
                }
            }
            else
            {
                foreach (var item in NovoPalete.Itens)
                {
                    PaleteService.ValidarTransferenciaRemessaArmExp( ce.CdEmpresaOrigem,
                                                                     ce.CdFilialOrigem,
                                                                     ce.IdRemessaArmExp,
                                                                     ce.NrNFOrigem,
                                                                     ce.NrSerieOrigem,
                                                                     item.CdEmpresaOrigem,
                                                                     item.CdFilialOrigem,
                                                                     item.IdRemessaArmExp,
                                                                     item.NrNFOrigem,
                                                                     item.NrSerieOrigem);
                }
            }

            // The entry always goes into NovoPalete, even with an existing destination, because
            // ExecutarTransferencia sends only this list.
            NovoPalete.Itens.Add(ce);
            // Replacing Caixas with the grouped view refreshes the displayed totals.
            Caixas = NovoPalete.ItensAgrupados;
        }

        /// <summary>
        /// Loads the origin pallet, caches its item and preselects a transfer situation from the
        /// reason codes of its boxes. On any error the origin is cleared, so the next pallet scan
        /// is treated as an origin again.
        /// </summary>
        private async Task ConsultarPaleteOrigem(string cdBarraPalete)
        {
            try
            {
                PaleteOrigem = await PaleteService.ValidarTransferenciaOrigem(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdBarraPalete);

                // A null result leaves the rest of the setup unrun, with the alert as the only
                // outcome.
                if (PaleteOrigem == null)
                {
                    DisplayMessageAlert("Palete não encontrado.");
                    return;
                }
                await ObterItem(PaleteOrigem?.CdItem);

                // Picks from a previous origin are dropped from the display and the switch is
                // unlocked before the situation is chosen again.
                Caixas = null;
                IsSwitchEnabled = true;

                // Checks run in priority order: any box with code 23 or 588 selects "3", and
                // otherwise any box with a blocked-list code selects "4"; both leave the switch
                // enabled.
                if (PaleteOrigem.Itens.Any(a => a.CdMotivoSequestro == 23 || a.CdMotivoSequestro == 588))
                {
                    SitTransfSelecionada = SituacoesTransf.FirstOrDefault(f => f.LowValue == "3");
                    IsSwitchEnabled = true;
                }

                else if (PaleteOrigem.Itens.Any(a => a.CdMotivoSequestro.HasValue && ListaPaletizaMotivoBloqueado.Contains(a.CdMotivoSequestro.Value)))
                {
                    SitTransfSelecionada = SituacoesTransf.FirstOrDefault(f => f.LowValue == "4");
                    IsSwitchEnabled = true;
                }
                else if (!PaleteOrigem.Itens.Any(a => string.IsNullOrEmpty(a.CdMotivoSequestro.ToString())))
                {
                    // If every box has a code, "2" is chosen and locked. An origin with no boxes
                    // also lands here, because no box lacks a code.
                    SitTransfSelecionada = SituacoesTransf.FirstOrDefault(f => f.LowValue == "2");
                    IsSwitchEnabled = false;
                }
                else if (!PaleteOrigem.Itens.Any(a => !string.IsNullOrEmpty(a.CdMotivoSequestro.ToString())))
                {
                    // If no box has a code, "1" is chosen and locked. Mixed pallets clear the
                    // choice and leave it to the user.
                    SitTransfSelecionada = SituacoesTransf.FirstOrDefault(f => f.LowValue == "1");
                    IsSwitchEnabled = false;
                }
                else
                {
                    SitTransfSelecionada = null;
                    IsSwitchEnabled = true;
                }
                        
                // Moving all boxes is offered only when the situation was chosen and locked
                // automatically.
                btnTodosHabilitado = !IsSwitchEnabled;



                // Volume pallets adjust the quantity inputs: weight entry is switched off and
                // cleared for items that are neither fixed nor variable weight.
                if (PaleteOrigem.Tipo == TipoPaleteEnum.Volume)
                {
                    IsPecasVolumeEnable = true;
                    IsPesoLiquidoEnabled = true;

                    if (ItemBipado.TipoPeso == TipoPesoEnum.Fixo || ItemBipado.TipoPeso == TipoPesoEnum.Variavel)
                    {
                        IsPecasVolumeEnable = true;
                    }
                    else
                    {
                        IsPesoLiquidoEnabled = false;
                        QtPesoLiquido = null;
                    }

                    // Items that do not allow weight fractioning start with an empty, editable
                    // piece count. The others are fixed at 1 piece and locked.
                    if (ItemBipado.IdFracionarPeso == 0)
                    {
                        QtPecasVolume = null;
                        IsPecasVolumeEnable = true;
                    }
                    else
                    {
                        QtPecasVolume = 1;
                        IsPecasVolumeEnable = false;
                    }
                }

            }
            catch (Exception ex)
            {
                PaleteOrigem = null;
                DisplayError(ex);
            }
        }

        /// <summary>
        /// Loads the destination pallet, passing the origin code and the selected condition. If
        /// boxes are already picked, it checks their lots against the destination; a failure clears
        /// the destination again.
        /// </summary>
        private async Task ConsultarPaleteDestino(string cdBarraPalete)
        {
            try
            {
                // The condition's LowValue must parse as an int; a text that does not parse throws
                // here and is reported by the catch.
                int? tipo = CondicaoSelecionada == null ? (int?)null : int.Parse(CondicaoSelecionada.LowValue);

                PaleteDestino = await PaleteService.ValidarTransferenciaDestino(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdBarraPalete, PaleteOrigem.Codigo, false, tipo);

                if (PaleteDestino == null)
                {
                    DisplayMessageAlert("Palete não encontrado.");
                    return;
                }

                // Checks run only when there are picks; later additions are checked inside
                // AdicionaItemLista.
                if (NovoPalete.Itens.Count > 0)
                {
                    ValidarControleLoteMontagemPalete(PaleteDestino.Itens, NovoPalete.Itens);
                }
            }
            catch (Exception ex)
            {
                PaleteDestino = null;
                DisplayError(ex);
            }
        }

        /// <summary>
        /// Checks every origin entry's internal lot and shipping mark against the destination list,
        /// one at a time.
        /// </summary>
        public void ValidarControleLoteMontagemPalete(List<ControleEstoque> lstDestino, List<ControleEstoque> lstOrigem)
        {
            for (int i = 0; i < lstOrigem.Count; i++)
            {
                ValidarControleLoteMontagemPalete(lstDestino, lstOrigem[i].NrLoteInterno, lstOrigem[i].NrShippingMark);
            }
        }

        /// <summary>
        /// Single-entry form; the rule itself is applied by the pallet service for the cached item.
        /// </summary>
        public void ValidarControleLoteMontagemPalete(List<ControleEstoque> lstDestino, string nrLoteInterno, string nrShippingMark)
        {
            PaleteService.ValidarControleLoteMontagemPalete(ItemBipado, lstDestino, nrLoteInterno, nrShippingMark);
        }

        /// <summary>
        /// Sends the picked entries to the pallet service, creating a new pallet when no
        /// destination was scanned. On success it opens the pallet closing view for the resulting
        /// pallet and resets the screen.
        /// </summary>
        private async Task ExecutarTransferencia()
        {
            try
            {
                IsProcessing = true;

                ValidarPaleteOrigem();

                // Checks the grouped list, which AdicionaItemLista keeps in step with
                // NovoPalete.Itens.
                if (Caixas == null || Caixas.Any() == false)
                {
                    throw new JALBEREXException("Informe os itens para transferência.");
                }

                // With no destination the user must confirm that a new pallet will be created;
                // declining returns, and the finally block clears the busy flag.
                if (PaleteDestino == null)
                {
                    if (await DisplayConfirm("confirma a criação de um novo Palete?") == false)
                    {
                        return;
                    }
                }

                int? tipo = CondicaoSelecionada == null ? (int?)null : int.Parse(CondicaoSelecionada.LowValue);

                // An empty destination code together with the true flag asks the service for a new
                // pallet. The user and the current program are sent along.
                var result = await PaleteService.TransferenciaEntrePaletes(PaleteOrigem.CdEmpresa, PaleteOrigem.CdFilial, PaleteOrigem.Codigo,
                                                       (PaleteDestino == null ? string.Empty : PaleteDestino.Codigo),
                                                       UsuarioAtual.CdUsuario, NovoPalete.Itens, PaleteDestino == null, CdProgramaAtual, tipo);

                if (!result.Success)
                {
                    throw new JALBEREXException(result.Message);
                }

                // The closing view gets the code returned by the service, which covers both the
                // existing and the new pallet case, before the state is cleared.
                await FecharPaleteViewModel.Open(result.Data.Codigo, CdProgramaAtual);
                await LimparPaleteOrigem();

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
        /// Returns the screen to its start state. The cached item is kept, and ObterItem replaces
        /// it when the next origin has a different item.
        /// </summary>
        private async Task LimparPaleteOrigem()
        {
            try
            {
                PaleteOrigem = null;
                PaleteDestino = null;
                NovoPalete = new Palete();
                Caixas = null;
                SitTransfSelecionada = null;
                ItemFaixa = null;

                // Awaited only so the method fits the async command signature; the same holds for
                // the other Limpar methods.
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }  

        /// <summary>
        /// Clears only the destination; picked entries stay, so a different destination can be
        /// scanned.
        /// </summary>
        private async Task LimparPaleteDestino()
        {
            try
            {
                PaleteDestino = null;
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        /// <summary>
        /// Drops all picked entries but keeps both pallets and the chosen situation.
        /// </summary>
        private async Task LimparCaixas()
        {
            try
            {
                NovoPalete = new Palete();
                Caixas = null;
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        /// <summary>
        /// Replaces the current picks with every entry of the origin pallet. Each one goes through
        /// AdicionaItemLista, so a failure part way leaves the entries added before it.
        /// </summary>
        private async Task TransferirTodos()
        {
            try
            {
                ValidarPaleteOrigem();

                IsProcessing = true;

                // Lot compatibility is checked for the whole origin up front when a destination
                // exists; without one, AdicionaItemLista checks each entry against the picks so
                // far.
                if (PaleteDestino != null)
                {
                    ValidarControleLoteMontagemPalete(PaleteDestino.Itens, PaleteOrigem.Itens);
                }

                Caixas = null;
                NovoPalete = new Palete();

                foreach (var ce in PaleteOrigem.Itens)
                {
                    await AdicionaItemLista(ce);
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
        /// Reference lists are loaded in sequence after the base setup: situations, then
        /// conditions, then the blocked reasons that origin scans depend on.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();
            await CarregarSituacoes();
            await CarregarCondicoes();
            await PopularMotivosBloqueioPaletizacao();
        }

        private async Task CarregarCondicoes()
        {
            Condicoes = await RefCodesService.Listar("CONDICOES_TRANSF_PALETE") as List<RefCodes>;
        }

        private async Task CarregarSituacoes()
        {
            SituacoesTransf = await RefCodesService.Listar("SITUACAO_TRANSF_PALETE") as List<RefCodes>;
        }

        /// <summary>
        /// Each LowValue must parse as an int. The as cast yields null if the service returns
        /// another collection type, and ConvertAll would then fail.
        /// </summary>
        public async Task PopularMotivosBloqueioPaletizacao()
        {
            var list = await RefCodesService.Listar("PALETIZAR_MOTIVOS_BLOQUEADOS") as List<RefCodes>;

            ListaPaletizaMotivoBloqueado = list.ConvertAll(x => int.Parse(x.LowValue));
        }

        /// <summary>
        /// Scanner callback: it takes the same path as manual entry by setting the text and running
        /// the read command.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            CodigoBarras = data;
            LerCBCommand.Execute(null);
        }
    }
}
