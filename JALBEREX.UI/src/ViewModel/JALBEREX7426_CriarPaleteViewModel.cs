/*
 * Runs the screen where an operator builds a pallet for a receiving order: an order item is
 * chosen, volumes with dates, shift and lots are added one batch at a time, and the pallet is then
 * created through the receiving service. The static Open sets the order, stock location and
 * chamber, loads both combos and only then navigates; OnShow loads the order's items on the first
 * show. Each batch goes through Compra, which validates it, computes its net weight, checks pallet
 * capacity and weight range, gets a validity date through ValidarData and merges it into
 * SubitensReceber. CriarPalete validates the whole form, lets the operator review the pallet on a
 * second screen, records the accumulated subitems, updates the pallet and can then print and
 * address it. CompraDevolTrasnf, derived from the order's entry type and status, filters the item
 * list and picks the destination stock location.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using JALBEREX.UI.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Each bindable property raises a change notification only when its value actually differs, so
    /// bound views refresh on real changes only.
    /// </summary>
    public class JALBEREX7426_CriarPaleteViewModel : BusinessViewModel
    {
        #region PRIVATE
        private OrdemCarregamento ordemCarregamento;
        private List<LocalEstoque> localEstoque;
        private LocalEstoque localEstoqueSelecionado;
        private List<EstocagemFisica> camaras;
        private EstocagemFisica camara;
        private List<ItemOrdemCarregamento> itensOrdemCarregamento;
        private ItemOrdemCarregamento itemOC;
        private Item sku;
        private ItemFaixa skuFaixa;
        private List<SubItemOrdemCarregamento> subitensreceber;
        private string paleteAgrupador;
        private int? nrsif;
        private string dssif;
        private bool issifvalido;
        private DateTime? dtAbate;
        private bool isDtAbateEnabled;
        private DateTime? dtProducao;
        private bool isDtProducaoEnabled;
        private string nrLoteInterno;
        private bool isLoteInternoEnabled;
        private int? nrLoteProducao;
        private bool isLoteProducaoEnabled;
        private int? cdTurno;
        private int? qtVolume;
        private decimal? qtPeso;
        private bool isQtPesoEnabled;
        private bool isFloatButtonEnabled;
        /// <summary>
        /// Scratch values shared between Compra and ValidarData: Compra fills quantidade and
        /// pesoLiquido, ValidarData writes dataValidade, and all three are read when the new
        /// subitem is built.
        /// </summary>
        private int quantidade;
        private decimal pesoLiquido;
        private DateTime dataValidade;
        private bool enderecarPalete;
        private bool botaoFinalizarVisible;

        /// <summary>
        /// Services are resolved from the dependency container once, when the view model instance
        /// is constructed.
        /// </summary>
        private readonly IRecebimentoService RecebimentoService = DependencyContainer.Get<IRecebimentoService>();
        private readonly ICadastroService CadastroService = DependencyContainer.Get<ICadastroService>();
        private readonly IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
        private readonly IItemService ItemService = DependencyContainer.Get<IItemService>();
        private readonly IImpressaoService ImpressaoService = DependencyContainer.Get<IImpressaoService>();
        private readonly IMovimentoEstocagemService EstocagemService = DependencyContainer.Get<IMovimentoEstocagemService>();
        private readonly IProducaoService ProducaoService = DependencyContainer.Get<IProducaoService>();

        /// <summary>
        /// Pallet being assembled for the current CriarPalete run; it is replaced by what the
        /// review screen returns, set to null after a successful creation and recreated at the
        /// start of the next run.
        /// </summary>
        private Palete DadosPaleteRcb = new Palete();
        #endregion

        #region VIEW_MODELS
        public OrdemCarregamento OrdemSelecionada
        {
            get => ordemCarregamento;
            set
            {
                if (Equals(ordemCarregamento, value))
                    return;
                ordemCarregamento = value;
                // CompraDevolTrasnf and ItensOCAgrupado are both computed from the order, so bound
                // views are told to re-read them whenever the order changes.
                RaisePropertyChanged(nameof(CompraDevolTrasnf));
                RaisePropertyChanged(nameof(ItensOCAgrupado));
                RaisePropertyChanged(nameof(OrdemSelecionada));
            }
        }

        public List<LocalEstoque> LocaisEstoque
        {
            get => localEstoque;
            set
            {
                if (Equals(LocaisEstoque, value))
                    return;

                localEstoque = value;
                RaisePropertyChanged(nameof(LocaisEstoque));
            }
        }

        public LocalEstoque LocalEstoque
        {
            get => localEstoqueSelecionado;
            set
            {
                if (Equals(localEstoqueSelecionado, value))
                    return;

                localEstoqueSelecionado = value;
                RaisePropertyChanged(nameof(LocalEstoque));
            }
        }

        public List<EstocagemFisica> Camaras
        {
            get => camaras;
            set
            {
                if (Equals(Camaras, value))
                    return;

                camaras = value;
                RaisePropertyChanged(nameof(Camaras));
            }
        }

        public EstocagemFisica Camara
        {
            get => camara;
            set
            {
                if (Equals(camara, value))
                    return;

                camara = value;
                RaisePropertyChanged(nameof(Camara));
            }
        }

        public List<ItemOrdemCarregamento> ItensOC
        {
            get => itensOrdemCarregamento;
            set
            {
                if (Equals(ItensOC, value))
                    return;

                itensOrdemCarregamento = value;
                // The grouped list is computed from this one, so it has to be refreshed too.
                RaisePropertyChanged(nameof(ItensOCAgrupado));
                RaisePropertyChanged(nameof(ItensOC));
            }
        }

        public List<ItemOrdemCarregamento> ItensOCAgrupado
        {
            get
            {
                var lstAgrupado = ItensOC;

                if (lstAgrupado == null)
                    return null;

                // When CompraDevolTrasnf is 1 only items with status code 11 are kept; rows are
                // then merged per item code, abbreviation and name with weights summed. Example:
                // two rows for item 10 with planned weights 5 and 7 become one row for item 10
                // with weight 12. A new list is built on each read.
                return lstAgrupado
                       .Where(y => CompraDevolTrasnf != 1 || y.IdStatusItemCgt == 11)
                       .GroupBy(x => new { x.CdItem, x.NmAbreviadoItem, x.NmItem })
                       .Select(ac => new ItemOrdemCarregamento
                       {
                           CdItem = ac.Key.CdItem,
                           DsItem = ac.Key.CdItem + " - " + ac.Key.NmAbreviadoItem + " - " + ac.Key.NmItem,
                           NmAbreviadoItem = ac.Key.CdItem + " - " + ac.Key.NmAbreviadoItem,
                           QtPesoLiquido = ac.Sum(acs => acs.QtPesoLiquido),
                           QtPesoLiquidoRealizado = ac.Sum(acs => acs.QtPesoLiquidoRealizado)
                       })
                       .OrderBy(o => o.CdItem)
                       .ToList();
            }
        }

        public ItemOrdemCarregamento ItemOCSelecionado
        {
            get => itemOC;
            set
            {
                if (Equals(itemOC, value))
                    return;

                itemOC = value;
                RaisePropertyChanged(nameof(ItemOCSelecionado));
            }
        }

        public Item SKU
        {
            get => sku;
            set
            {
                if (Equals(sku, value))
                    return;

                sku = value;
                RaisePropertyChanged(nameof(SKU));
            }
        }

        public ItemFaixa SKUFaixa
        {
            get => skuFaixa;
            set
            {
                if (Equals(skuFaixa, value))
                    return;

                skuFaixa = value;
                RaisePropertyChanged(nameof(SKUFaixa));
            }
        }

        public List<SubItemOrdemCarregamento> SubitensReceber
        {
            get => subitensreceber;
            set
            {
                if (Equals(SubitensReceber, value))
                    return;

                subitensreceber = value;
                RaisePropertyChanged(nameof(SubitensReceber));
            }
        }

        public string PaleteAgrupador
        {
            get => paleteAgrupador;
            set
            {
                if (string.Equals(paleteAgrupador, value, StringComparison.Ordinal))
                    return;

                paleteAgrupador = value;
                RaisePropertyChanged(nameof(PaleteAgrupador));
            }
        }

        /// <summary>
        /// Computed from the logged branch's rule; it also decides whether ValidarPaleteAgrupador
        /// checks the grouping pallet code at all.
        /// </summary>
        public bool IsPaleteAgrupadorVisible { get { return FilialLogada.IdRegraCD == (short)TipoRegraCD.ApenasPaleteriaManual; } }

        public int? NrSif
        {
            get => nrsif;
            set
            {
                if (Nullable.Equals(NrSif, value))
                    return;

                nrsif = value;
                RaisePropertyChanged(nameof(NrSif));
            }
        }

        public string DsSIF
        {
            get => dssif;
            set
            {
                if (string.Equals(dssif, value, StringComparison.Ordinal))
                    return;

                dssif = value;
                RaisePropertyChanged(nameof(DsSIF));
            }
        }

        public bool IsSifValido
        {
            get => issifvalido;
            set
            {
                if (issifvalido == value)
                    return;
                issifvalido = value;
                RaisePropertyChanged(nameof(IsSifValido));
            }
        }

        public DateTime? DtAbate
        {
            get => dtAbate;
            set
            {
                if (Nullable.Equals(DtAbate, value))
                    return;

                dtAbate = value;
                RaisePropertyChanged(nameof(DtAbate));
            }
        }

        public bool IsDtAbateEnabled
        {
            get => isDtAbateEnabled;
            set
            {
                if (isDtAbateEnabled == value)
                    return;
                isDtAbateEnabled = value;
                RaisePropertyChanged(nameof(IsDtAbateEnabled));
            }
        }

        public DateTime? DtProducao
        {
            get => dtProducao;
            set
            {
                if (Nullable.Equals(DtProducao, value))
                    return;

                dtProducao = value;
                RaisePropertyChanged(nameof(DtProducao));
            }
        }

        public bool IsDtProducaoEnabled
        {
            get => isDtProducaoEnabled;
            set
            {
                if (isDtProducaoEnabled == value)
                    return;
                isDtProducaoEnabled = value;
                RaisePropertyChanged(nameof(IsDtProducaoEnabled));
            }
        }

        public string NrLoteInterno
        {
            get => nrLoteInterno;
            set
            {
                if (string.Equals(nrLoteInterno, value, StringComparison.Ordinal))
                    return;

                nrLoteInterno = value;
                RaisePropertyChanged(nameof(NrLoteInterno));
            }
        }

        public bool IsLoteInternoEnabled
        {
            get => isLoteInternoEnabled;
            set
            {
                if (isLoteInternoEnabled == value)
                    return;
                isLoteInternoEnabled = value;
                RaisePropertyChanged(nameof(IsLoteInternoEnabled));
            }
        }

        public int? NrLoteProducao
        {
            get => nrLoteProducao;
            set
            {
                if (Nullable.Equals(NrLoteProducao, value))
                    return;

                nrLoteProducao = value;
                RaisePropertyChanged(nameof(NrLoteProducao));
            }
        }

        public bool IsLoteProducaoEnabled
        {
            get => isLoteProducaoEnabled;
            set
            {
                if (isLoteProducaoEnabled == value)
                    return;
                isLoteProducaoEnabled = value;
                RaisePropertyChanged(nameof(IsLoteProducaoEnabled));
            }
        }

        public int? CdTurno
        {
            get => cdTurno;
            set
            {
                if (Nullable.Equals(CdTurno, value))
                    return;

                cdTurno = value;
                RaisePropertyChanged(nameof(CdTurno));
            }
        }

        public int? QtVolume
        {
            get => qtVolume;
            set
            {
                if (Nullable.Equals(QtVolume, value))
                    return;

                qtVolume = value;
                RaisePropertyChanged(nameof(QtVolume));
            }
        }

        public decimal? QtPeso
        {
            get => qtPeso;
            set
            {
                if (Nullable.Equals(QtPeso, value))
                    return;

                qtPeso = value;
                RaisePropertyChanged(nameof(QtPeso));
            }
        }

        public bool IsQtPesoEnabled
        {
            get => isQtPesoEnabled;
            set
            {
                if (isQtPesoEnabled == value)
                    return;
                isQtPesoEnabled = value;
                RaisePropertyChanged(nameof(IsQtPesoEnabled));
            }
        }

        public bool IsFloatButtonEnabled
        {
            get => isFloatButtonEnabled;
            set
            {
                if (isFloatButtonEnabled == value)
                    return;
                isFloatButtonEnabled = value;
                RaisePropertyChanged(nameof(IsFloatButtonEnabled));
            }
        }

        /// <summary>
        /// Returns 1 for a purchase-transformation or load-return order whose load status is
        /// Faturado, 2 for a bonus/scrap/rework entry, and 0 otherwise, including when no order is
        /// selected. The value is also passed to the receiving service in CriarPalete.
        /// </summary>
        private int CompraDevolTrasnf
        {
            get
            {
                if (OrdemSelecionada != null)
                {
                    // A purchase-transformation or load-return order that is not Faturado falls
                    // through to 0; it never reaches the branch that returns 2.
                    if (OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.CompraTransformacao ||
                       OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.DevolucaoCarregamento)
                    {
                        if (OrdemSelecionada.StatusCgt == StatusCarregamentoEnum.Faturado)
                            return 1;
                    }
                    else if (OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.BonificacoesRefugoRetrabalho)
                        return 2;
                }
                return 0;
            }
        }

        public bool EnderecarPalete
        {
            get => enderecarPalete;
            set
            {
                if (enderecarPalete == value)
                    return;
                enderecarPalete = value;
                RaisePropertyChanged(nameof(EnderecarPalete));
            }
        }

        public bool BotaoFinalizarVisible
        {
            get => botaoFinalizarVisible;
            set
            {
                if (botaoFinalizarVisible == value)
                    return;
                botaoFinalizarVisible = value;
                RaisePropertyChanged(nameof(BotaoFinalizarVisible));
            }
        }
        #endregion

        #region COMMANDS
        /// <summary>
        /// Each command runs one of the private methods below; the bindings decide when they fire.
        /// </summary>
        public ICommand LocalEstoqueCommand { get => GetCommand(LocalEstoqueSelecionado); }
        public ICommand CriarPaleteCommand { get => GetCommand(CriarPalete); }
        public ICommand LerCBAgrupadorCommand { get => GetCommand(LerCBAgrupador); }
        public ICommand ValidarSifCommand { get => GetCommand(ValidarSIF); }
        public ICommand SelecionaItemCommand { get => GetCommand(ValidarItemOC); }
        public ICommand AdicionarVolumeCommand { get => GetCommand(AdicionarVolume); }
        public ICommand CalcularPesoFixoCommand { get => GetCommand(CalcularPesoFixo); }
        #endregion

        /// <summary>
        /// Errors from the destination check are shown to the operator instead of propagating out
        /// of the command.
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

        private async Task CalcularPesoFixo()
        {
            try
            {
                await Task.Run(() =>
                {
                    // Only for fixed-weight items, whose weight field is disabled: the weight
                    // becomes volume times the midpoint of the item's minimum and maximum.
                    // Example: minimum 10, maximum 12, volume 3 gives 3 × 11 = 33. With no SKU or
                    // no volume the lifted arithmetic yields null.
                    if (!IsQtPesoEnabled)
                        QtPeso = QtVolume * ((SKU?.QtMinimo + SKU?.QtMaximo) / 2);
                });
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        private async Task ValidarLocalDestino()
        {
            if (OrdemSelecionada != null)
            {
                // A load-return order needs a chosen location only when CompraDevolTrasnf is 0;
                // when it is 1, CriarPalete uses the branch's estorno-embarque location instead. A
                // location with code 0 counts as not chosen.
                if (OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.CompraTransformacao ||
                    (OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.DevolucaoCarregamento && CompraDevolTrasnf == 0))
                {
                    if (LocalEstoque == null || LocalEstoque.Codigo == 0)
                        throw new JALBEREXException("Selecione o Local de Estoque de Destino");
                }
            }
            await Task.CompletedTask;
        }

        private async Task CarregarComboLocalEstocagem()
        {
            Camaras = await PopularLocalEstocagem();
        }

        private async Task ValidarItemOC()
        {
            if (ItemOCSelecionado != null)
            {
                // Switching to another item drops the batches already added, so one pallet never
                // holds subitems of two items.
                if (SKU == null || SKU.Codigo != ItemOCSelecionado.CdItem)
                {
                    SubitensReceber = new List<SubItemOrdemCarregamento>();
                }

                try
                {
                    // The SKU is reloaded on every selection, even for the same item, so the flags
                    // below follow its current registration.
                    SKU = await ItemService.Obter(FilialLogada.CdEmpresa, FilialLogada.Codigo, ItemOCSelecionado.CdItem);

                    // Each flag below enables or disables a form field based on the SKU, and a
                    // disabled field is cleared so a value typed for an earlier item is not sent.
                    IsDtAbateEnabled = UtilizaDataAbate(SKU);
                    if (!IsDtAbateEnabled)
                    {
                        DtAbate = null;
                    }

                    IsLoteProducaoEnabled = SKU.IdControleCB == (int)Simnao.Sim;
                    if (!IsLoteProducaoEnabled)
                    {
                        NrLoteProducao = null;
                    }

                    // Fixed-weight items get their weight from CalcularPesoFixo or from the SKU
                    // minimum in Compra, so manual weight entry is turned off.
                    IsQtPesoEnabled = !(SKU?.TipoPeso == TipoPesoEnum.Fixo);
                    if (!IsQtPesoEnabled)
                    {
                        QtPeso = null;
                    }

                    // The flag is changed only for purchase-transformation orders; for other entry
                    // types it keeps the value AtualizarDados set.
                    if (OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.CompraTransformacao)
                    {
                        IsFloatButtonEnabled = SKU.IdControleCB == 0;
                    }
                }
                catch (Exception ex)
                {
                    DisplayError(ex);
                }
            }
        }

        private async Task AdicionarVolume()
        {
            try
            {
                IsProcessing = true;
                await ValidacaoBasicaForm();

                // Compra runs only when a weight is present; for fixed-weight items ValidarItemOC
                // clears the weight and CalcularPesoFixo is what fills it.
                if (QtPeso != null)
                {
                    await Compra();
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
        /// Adds one batch to SubitensReceber after a chain of checks; any check that throws leaves
        /// the list untouched.
        /// </summary>
        private async Task Compra()
        {
            if (ItemOCSelecionado == null) throw new JALBEREXException("Item não informado.");
            if (IsDtAbateEnabled && DtAbate == null) throw new JALBEREXException("Informe a data de abate.");
            if (DtProducao == null) throw new JALBEREXException("Informe a data de produção.");
            if (CdTurno == null) throw new JALBEREXException("Informe o turno.");
            if (QtVolume == null || QtVolume <= 0) throw new JALBEREXException("Quantidade inválida.");
            // A production date more than 90 days before the current date, or a volume above 500,
            // needs confirmation; declining returns quietly with the form unchanged.
            if (DtProducao < (await GetDate()).AddDays(-90).Date)
            {
                if (!await DisplayConfirm("Data informada é menor que a atual – 90 dias. Confirma essa Data ?"))
                    return;
            }
            if (QtVolume > 500)
            {
                if (!await DisplayConfirm("Quantidade maior que 500. Você confirma a Quantidade Informada ?"))
                    return;
            }

            // If the list already holds another item's batches, they are dropped along with the
            // weight range and the finish button, so the pallet restarts with the current item.
            if (SubitensReceber != null && SubitensReceber.Any(x => x.CdItem != ItemOCSelecionado.CdItem))
            {
                SKUFaixa = null;
                SubitensReceber.Clear();
                BotaoFinalizarVisible = false;
            }

            // Reloads the SKU only when it is missing or belongs to another item.
            if (SKU == null || SKU.Codigo != ItemOCSelecionado.CdItem)
            {
                SKU = await ItemService.Obter(FilialLogada.CdEmpresa, FilialLogada.Codigo, ItemOCSelecionado.CdItem);
            }

            // Fixed-weight items use the SKU minimum per unit; others use the typed weight.
            // Example: minimum 2.5 and 4 volumes give a net weight of 10.
            quantidade = QtVolume ?? 0;
            if (SKU.TipoPeso == TipoPesoEnum.Fixo)
                pesoLiquido = SKU.QtMinimo * quantidade;
            else
                pesoLiquido = QtPeso ?? decimal.Zero;

            if (pesoLiquido <= decimal.Zero) throw new JALBEREXException("Peso Liquido inválido.");
            // Volumes already in the list plus the new ones may not exceed the item's per-pallet
            // quantity. Example: 30 already added plus 15 with a limit of 40 gives 45 and throws.
            if (((SubitensReceber?.Sum(x => x.QtVolume) ?? 0) + quantidade) > SKU.QtItemPalete) throw new JALBEREXException("Quantidade superior a permitida no palete.");

            // For final destinations 1 and 2 the production service checks the average weight per
            // volume and returns the weight range, receiving the previous range as input. Other
            // items only reject an average of at least twice the maximum, e.g. 50 over 2 volumes
            // is 25, which fails when the maximum is 12 (limit 24).
            if (SKU.CdDestinoFinal == 1 || SKU.CdDestinoFinal == 2)
            {
                SKUFaixa = await ProducaoService.ValidarPeso(FilialLogada.CdEmpresa, FilialLogada.Codigo, SKU, pesoLiquido / quantidade, SKUFaixa);
            }
            else if (pesoLiquido / quantidade >= SKU.QtMaximo * 2)
            {
                throw new JALBEREXException("Peso acima da faixa.");
            }

            // The slaughter date is checked before the production date; each call overwrites
            // dataValidade, so the stored validity comes from the production date.
            await ValidarShippingCaixa();
            if (IsDtAbateEnabled) await ValidarData(DtAbate.Value);
            await ValidarData(DtProducao.Value);
            await ValidarLoteInterno();
            await ValidarLoteProducao();

            if (SubitensReceber == null)
                SubitensReceber = new List<SubItemOrdemCarregamento>();

            // The new batch is added and the list is then merged on dates, shift and both lots,
            // summing volumes and weights and taking the order and item codes from the first
            // entry. Example: two batches of 10 and 5 volumes with identical dates, shift and lots
            // become one subitem of 15 volumes.
            SubitensReceber.Add(new SubItemOrdemCarregamento
            {
                CdOrdemCgt = OrdemSelecionada.CdOrdemCgt,
                CdItemOrdemCgt = ItemOCSelecionado.CdItemOrdemCgt,
                CdItem = ItemOCSelecionado.CdItem,
                DtFabricacao = IsDtAbateEnabled ? DtAbate.Value : DtProducao.Value,
                DtProducao = DtProducao.Value,
                DtValidade = dataValidade,
                QtVolume = quantidade,
                QtPesoLiquido = pesoLiquido,
                CdTurno = CdTurno.Value,
                NrLoteInterno = NrLoteInterno,
                NrLoteProducao = NrLoteProducao,
            });

            // Agrupa
            SubitensReceber = SubitensReceber
                .GroupBy(x => new
                {
                    x.DtFabricacao,
                    x.DtProducao,
                    x.DtValidade,
                    x.CdTurno,
                    x.NrLoteInterno,
                    x.NrLoteProducao
                })
                .Select(ac => new SubItemOrdemCarregamento
                {
                    CdOrdemCgt = ac.First().CdOrdemCgt,
                    CdItemOrdemCgt = ac.First().CdItemOrdemCgt,
                    CdItem = ac.First().CdItem,
                    DtProducao = ac.Key.DtProducao,
                    DtFabricacao = ac.Key.DtFabricacao,
                    DtValidade = ac.Key.DtValidade,
                    QtVolume = ac.Sum(acs => acs.QtVolume),
                    QtPesoLiquido = ac.Sum(acs => acs.QtPesoLiquido),
                    CdTurno = ac.Key.CdTurno,
                    NrLoteInterno = ac.Key.NrLoteInterno,
                    NrLoteProducao = ac.Key.NrLoteProducao,
                })
                .ToList();

            // Volume and weight are cleared so the next batch starts empty; the dates, shift and
            // lots stay filled for the next entry.
            QtVolume = null;
            QtPeso = null;

            RaisePropertyChanged(nameof(SubitensReceber));
            BotaoFinalizarVisible = SubitensReceber.Count > 0;
        }

        /// <summary>
        /// The decision is read from the SKU property, true only when a SKU is loaded and its
        /// slaughter-date flag is Sim.
        /// </summary>
        private bool UtilizaDataAbate(Item _item)
        {
            return SKU != null && SKU.IdDataAbate == (int)Simnao.Sim;
        }

        /// <summary>
        /// Returns at once when no SKU is loaded, so dataValidade keeps its previous value in that
        /// case.
        /// </summary>
        private async Task ValidarData(DateTime data)
        {
            if (SKU == null)
                return;

            // Any date at or after the current date plus one day is rejected.
            if (data >= (await GetDate()).AddDays(1))
            {
                throw new JALBEREXException("Não é permitido data maior que a atual");
            }

            if (UtilizaDataAbate(SKU))
            {
                // The order between slaughter and production dates is checked on every call,
                // whichever date is being validated.
                if (DtAbate > DtProducao)
                    throw new JALBEREXException("Data Abate não pode ser maior que a Data da Produção");
            }

            // The validity date comes from the item service, with the checked date passed as both
            // date arguments.
            dataValidade = await ItemService.GerarDataValidade(FilialLogada.CdEmpresa, FilialLogada.Codigo, SKU.Codigo, data, data);

            // An already expired validity needs confirmation; declining throws, so Compra stops
            // with a cancellation message instead of returning quietly.
            if (dataValidade.Date < await GetDate())
            {
                if (!await DisplayConfirm("Data de validade vencida. Confirma o recebimento?"))
                    throw new JALBEREXException("Processo Cancelado.");
            }
        }

        private async Task ValidarLoteInterno()
        {
            // Internal lot is required only when enabled; otherwise it is forced to an empty
            // string so the subitem never carries a stale lot.
            if (IsLoteInternoEnabled)
            {
                if (string.IsNullOrEmpty(NrLoteInterno))
                    throw new JALBEREXException("Informe o lote");
            }
            else
            {
                NrLoteInterno = string.Empty;
            }
            await Task.CompletedTask;
        }

        private async Task ValidarLoteProducao()
        {
            await Task.Run(() =>
            {
                if (IsLoteProducaoEnabled)
                {
                    if (NrLoteProducao == null)
                        throw new JALBEREXException("Informe o lote de produção.");

                    // Production lot must be between 1 and 99 inclusive; when disabled it is
                    // forced to null.
                    if (NrLoteProducao <= 0 || NrLoteProducao > 99)
                        throw new JALBEREXException("Lote de produção inválido.");
                }
                else
                {
                    NrLoteProducao = null;
                }
            });
        }

        private async Task ValidarShippingCaixa()
        {
            // Items configured with shipping-mark boxes are refused here.
            if (SKU.QtCaixasShipping > 0)
                throw new JALBEREXException("Não é possível criar caixas para item configurado com ShippingMark");

            await Task.CompletedTask;
        }

        public override async Task OnShow()
        {
            await base.OnShow();
            try
            {
                IsProcessing = true;
                // Data is loaded and the internal-lot rule applied only on the first show, so
                // returning to this screen keeps the batches entered so far.
                if (IsFirstShow)
                {
                    await AtualizarDados();
                    // Internal lot entry is enabled only for branches whose rule is
                    // ControleCBeSIsemAgendamento.
                    IsLoteInternoEnabled = FilialLogada.IdRegraCD == (short)TipoRegraCD.ControleCBeSIsemAgendamento;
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

        private async Task CarregarComboLocalEstoque()
        {
            LocaisEstoque = await RecebimentoService.ListarLocalEstoqueRecebimento(FilialLogada.CdEmpresa, FilialLogada.Codigo);
            // With exactly one location available and none passed in through Open, that single
            // location is preselected.
            if (LocaisEstoque.Count == 1 && LocalEstoque == null)
            {
                LocalEstoque = LocaisEstoque.FirstOrDefault();
            }
        }

        private async Task AtualizarDados()
        {
            if (OrdemSelecionada == null)
                return;

            // Items are fetched only once per view model; later calls reuse the loaded list.
            if (ItensOC == null)
            {
                // The order code is sent only when the order has no gate registration number;
                // otherwise 0 is sent together with the registration number.
                var getListarItem = await RecebimentoService.ListarItem(OrdemSelecionada.NrRegistroPortaria == 0 ? OrdemSelecionada.CdOrdemCgt : 0, 2, null, OrdemSelecionada.NrRegistroPortaria, true);
                ItensOC = getListarItem;
            }

            // SIF number and supplier description are copied from the order only when present, so
            // values already typed are not cleared.
            if (OrdemSelecionada.NrSif != null)
                NrSif = OrdemSelecionada.NrSif;

            if (!string.IsNullOrEmpty(OrdemSelecionada.DsFornecedor))
                DsSIF = OrdemSelecionada.DsFornecedor;

            IsFloatButtonEnabled = true;
        }

        private async Task CriarPalete()
        {
            // Records whether the service call has stored the pallet, which the catch block uses
            // to decide what to keep for a retry.
            bool paleteCriado = false;
            try
            {
                IsProcessing = true;
                await ValidacaoBasicaForm();
                await ValidarPaleteAgrupador();
                await ValidarCsnRecebimento();

                // Bonus/scrap/rework and plain return orders need a destination location before a
                // new barcode can be generated.
                if ((OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.BonificacoesRefugoRetrabalho || OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.Devolucao) && (LocalEstoque == null || LocalEstoque.Codigo == 0))
                    throw new JALBEREXException("Para gerar novo CB deve-se informar o local de destino do recebimento");

                if (ItemOCSelecionado == null || ItemOCSelecionado.CdItem == 0)
                    throw new JALBEREXException("Item não informado");

                if (!SubitensReceber.Any()) throw new JALBEREXException("Nenhum item de recebimento informada.");
                if (NrSif == null) throw new JALBEREXException("SIF não informado.");

                // A production date 100 or more days away from the current date, in either
                // direction, needs confirmation; declining ends the run with nothing recorded.
                if (Math.Abs((await GetDate()).Subtract(DtProducao.Value).TotalDays) >= 100)
                {
                    if (!await DisplayConfirm(string.Format("Confirma a data de produção informada: {0} ?", DtProducao.Value.ToString("dd/MM/yyyy"))))
                        return;
                }

                // Recreated here after a previous successful run set it to null.
                if (DadosPaleteRcb == null)
                    DadosPaleteRcb = new Palete();

                DadosPaleteRcb.CdBarraPaleteAgrupador = PaleteAgrupador;
                // Code and sequester reason are reset so nothing from an earlier attempt is
                // reused; the code is assigned from the service result below.
                DadosPaleteRcb.Codigo = null;
                DadosPaleteRcb.QtTemperaturaMinima = SKU.QtTemperaturaMinima;
                DadosPaleteRcb.QtTemperaturaMaxima = SKU.QtTemperaturaMaxima;
                DadosPaleteRcb.CdMotivoSequestro = null;
                DadosPaleteRcb.Status = StatusPaleteEnum.Aberto;
                DadosPaleteRcb.CdEmpresa = FilialLogada.CdEmpresa;
                DadosPaleteRcb.CdFilial = FilialLogada.Codigo;
                DadosPaleteRcb.CdUsuario = UsuarioAtual.CdUsuario;

                DateTime dataAtual = await GetDate();
                // A pallet gets the expired-product sequester reason as soon as any subitem's
                // validity is before the current date.
                if (SubitensReceber.Any(a => a.DtValidade < dataAtual))
                {
                    DadosPaleteRcb.CdMotivoSequestro = (int)MotivoSequestroEnum.ProdutoVencido;    //564 é o motivo sequestro automático para data de validade dos itens, caso seja > que a data validade do item
                }

                // The review screen returns the edited pallet, or null when the operator leaves
                // it, which ends the run before anything is recorded.
                DadosPaleteRcb = await JALBEREX7426_ConferirPaleteRcbViewModel.Open(OrdemSelecionada, DadosPaleteRcb);
                if (DadosPaleteRcb == null)
                    return;

                // The number of labels shown is the sum of volumes across all subitems.
                if (!await DisplayConfirm(string.Format("Confirma a criação de {0} etiquetas?", SubitensReceber.Sum(x => x.QtVolume))))
                    return;

                BotaoFinalizarVisible = false;
                // Estorno-embarque location when CompraDevolTrasnf is 1, otherwise the selected
                // location; the observation typed on the review screen and the sequester reason
                // are passed along with the subitems.
                DadosPaleteRcb.Codigo = await RecebimentoService.RecebimentoRgPortariaCompra(
                    FilialLogada.CdEmpresa,
                    FilialLogada.Codigo,
                    OrdemSelecionada.NrRegistroPortaria,
                    OrdemSelecionada.CdOrdemCgt,
                    ItemOCSelecionado.CdItem,
                    NrSif.GetValueOrDefault(),
                    string.Empty,
                    SubitensReceber,
                    DadosPaleteRcb.DsObservacao,
                    UsuarioAtual.CdUsuario,
                    CdProgramaAtual,
                    CompraDevolTrasnf == 1 ? FilialLogada.CdLocalEstoqueEstornoEmbarque : LocalEstoque.Codigo,
                    CompraDevolTrasnf,
                    0,
                    PaleteAgrupador,
                    DadosPaleteRcb.CdMotivoSequestro
                );
                // Set right after the pallet is stored, so a failure in the update, print or
                // addressing steps is still treated as a created pallet.
                paleteCriado = true;

                // Stores the pallet again with the code just assigned and the data from the review
                // screen.
                await PaleteService.Alterar(DadosPaleteRcb);

                if (await DisplayConfirm(string.Format("Deseja imprimir a etiqueta do Palete {0}?", DadosPaleteRcb.Codigo)))
                {
                    await ImpressaoService.ImprimirEtiqueta(DadosPaleteRcb.Codigo, PlataformaAtual.Codigo);

                }

                // Addressing runs only when the operator asked for it, and before DadosPaleteRcb
                // is cleared, since Enderecar reads its code.
                if (EnderecarPalete)
                {
                    await Enderecar();

                }

                // Clearing both leaves the screen ready for the next pallet of the same order.
                DadosPaleteRcb = null;
                SubitensReceber = null;

                DisplayMessageSuccess();
            }
            catch (Exception ex)
            {
                // Brings the finish button back after a failure before the pallet is saved so the
                // operator can retry with the same subitems; once saved, the subitems are dropped.
                // It is hidden just before the service call.
                if (paleteCriado)
                    SubitensReceber = null;
                // Shows the finish button only when the pallet was not stored.
                BotaoFinalizarVisible = !paleteCriado;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task LerCBAgrupador()
        {
            try
            {
                IsProcessing = true;
                await ValidarPaleteAgrupador();
            }
            catch (Exception ex)
            {
                // Errors here use the blocking display and are awaited, unlike the other commands.
                await DisplayErrorBlock(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task ValidarPaleteAgrupador()
        {
            // Checked only when the branch rule shows the field and a code was typed; an empty
            // code passes without a lookup.
            if (IsPaleteAgrupadorVisible && !string.IsNullOrEmpty(PaleteAgrupador))
            {
                var palete = (await PaleteService.ObterPaleteAgrupador(FilialLogada.CdEmpresa, FilialLogada.Codigo, PaleteAgrupador));
            
                if(palete == null)
                    throw new JALBEREXException("Palete agrupador não encontrado.");
            }
        }

        /// <summary>
        /// The receiving service decides whether the order can be received; a refusal surfaces as
        /// an exception to the caller.
        /// </summary>
        private async Task ValidarCsnRecebimento()
        {
            await RecebimentoService.ValidarCsnRecebimento(OrdemSelecionada.CdOrdemCgt);
        }

        private async Task ValidacaoBasicaForm()
        {
            if (OrdemSelecionada == null)
                throw new JALBEREXException("Ordem de recebimento não informada.");

            if (OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.CompraTransformacao && LocalEstoque == null)
                throw new JALBEREXException("Local de estoque de destino não informado.");

            // An order held for divergence by another user blocks both adding batches and creating
            // the pallet.
            if (!string.IsNullOrEmpty(OrdemSelecionada.CdUsuarioDivergencia) && OrdemSelecionada.CdUsuarioDivergencia != UsuarioAtual.CdUsuario)
                throw new JALBEREXException($"OC pendente com o usuário {OrdemSelecionada.CdUsuarioDivergencia}");

            await Task.CompletedTask;
        }

        public async Task Enderecar()
        {
            // Does nothing without a pallet code, or when a stocking schedule already exists for
            // the pallet.
            if (DadosPaleteRcb != null && !string.IsNullOrEmpty(DadosPaleteRcb.Codigo))
            {
                var existeAgendamento = await VerificarExisteAgendamentoPalete(DadosPaleteRcb.Codigo);

                if (existeAgendamento == true)
                    return;

                // Opens the addressing screen as a restocking, suggesting the chosen chamber; with
                // no chamber the code is null.
                await JALBEREX7401ViewModel.Open(DadosPaleteRcb.Codigo, (int)TipoEnderecamentoPaleteEnum.Reestocagem, Camara?.Codigo);
            }
        }

        private async Task<bool> VerificarExisteAgendamentoPalete(string palete)
        {
            // Any non-empty schedule returned for the pallet counts as an existing schedule.
            return !string.IsNullOrEmpty(await EstocagemService.RetornaAgendamentoPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, palete));
        }

        /// <summary>
        /// Entry point from the previous screen; the order must be set before pushing so OnShow can
        /// load its items on the first show.
        /// </summary>
        public static async Task Open(OrdemCarregamento ordemCgt, LocalEstoque localEstoque, EstocagemFisica localEstocagem)
        {
            var viewModel = NavigationService.GetViewModel<JALBEREX7426_CriarPaleteViewModel>();
            viewModel.OrdemSelecionada = ordemCgt;
            viewModel.LocalEstoque = localEstoque;
            viewModel.Camara = localEstocagem;
            // Both combos are loaded before navigation, so the screen opens with its choices
            // already filled.
            await viewModel.CarregarComboLocalEstoque();
            await viewModel.CarregarComboLocalEstocagem();

            await NavigationService.PushAsync(viewModel);
        }

        private async Task ValidarSIF()
        {
            try
            {
                // Validity is reset first, so any failure below leaves the SIF marked invalid.
                IsSifValido = false;
                if (NrSif != null)
                {
                    string resultado = await CadastroService.RetornarNomeFornecedor(NrSif.Value);
                    // An empty or null supplier name means the SIF number is unknown.
                    DsSIF = resultado;
                    if (string.IsNullOrEmpty(DsSIF))
                        throw new JALBEREXException("SIF não encontrado.");
                }
                else
                    DsSIF = string.Empty;

                // Reached when the lookup found a name or when no SIF number was entered, which
                // also clears the description.
                IsSifValido = true;
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }
    }
}
