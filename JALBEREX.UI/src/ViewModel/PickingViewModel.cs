/*
 * Runs a modal picking screen that takes boxes or counted volumes off one origin palete for a
 * loading order, limited by that palete's reservations. Open sets the order, palete code, address
 * flag and program code, pushes the modal and waits for the Palete that Close pops back. On first
 * show, Carregar loads the palete, its item, the monthly-control flag and the reservations in that
 * order, because each step reads what the earlier ones set. Each scanned box or typed date/turn
 * quantity is checked against stock, weight and reservation before it joins ListaTransferirBase,
 * whose grouped copy and totals feed the screen. Finalizar then either runs the transfer through
 * the palete service or, when the picked pieces equal the palete's total, returns the origin
 * palete unchanged.
 */
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Input;
using System.Threading.Tasks;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Scanner input arrives through IBarCodeReader.OnReadBarCode and then follows the same command
    /// path as manual entry.
    /// </summary>
    public class PickingViewModel : BaseViewModel, IBarCodeReader
    {
        #region "Services

        /// <summary>
        /// Each service is resolved from DependencyContainer when the instance is created, not when
        /// it is first used.
        /// </summary>
        private readonly IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
        private readonly IEstoqueService EstoqueService = DependencyContainer.Get<IEstoqueService>();
        private readonly ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();
        private readonly IItemService ItemService = DependencyContainer.Get<IItemService>();
        private readonly ICarregamentoService CgtService = DependencyContainer.Get<ICarregamentoService>();
        private readonly IReservaService ReservaService = DependencyContainer.Get<IReservaService>();
        private readonly IProducaoService ProducaoService = DependencyContainer.Get<IProducaoService>();

        #endregion

        #region "Properties"

        /// <summary>
        /// Set by ConsultarControleMensalReserva during Carregar. While it is true,
        /// TratarDataControleMensal moves dates to the first of their month, so reservations,
        /// origin lines and picks are matched by month instead of by day.
        /// </summary>
        private bool PermiteControleMensalReserva;

        /// <summary>
        /// Reused for every scan: ProcessarCodigoBarras overwrites its Text and then reads IsCaixa
        /// and TextValue from the same instance.
        /// </summary>
        private BarCodeParser _CB = new BarCodeParser();
        private Item _Item;
        /// <summary>
        /// Weight range returned by the production service. It is cleared per item in ConsultarItem
        /// and replaced on each ValidarPeso call.
        /// </summary>
        private ItemFaixa _ItemFaixa;
        /// <summary>
        /// Raw reservations of the order for this palete, after the optional NrSequenciaCgt filter.
        /// Reservas is the per-date grouping built from it, and VerificarSubstituicaoReserva sums
        /// its QtVolume.
        /// </summary>
        private List<Reserva> _ListaReservasBase;
        /// <summary>
        /// Holds every accepted pick, one entry per scan or volume addition. It changes in place
        /// through Add, so the screen sees changes only through VolumesTransferir and the totals
        /// that PopularVolumesTransferir reassigns.
        /// </summary>
        private List<ControleEstoque> _ListaTransferirBase = new List<ControleEstoque>();
        private int _CdOrdemCgt;
        private int? _CdItemOrdemCgt;
        private string _CdBarraPalete;
        private bool _ValidarEnderecoReserva;
        private int? _SqMovimentoEstocagem;
        private int? _NrSequenciaCgt;
        private string _CdPrograma;
        private Palete _PaleteOrigem;
        private List<ControleEstoque> _VolumesOrigem;
        private ControleEstoque _VolumeOrigem;
        private List<Reserva> _Reservas;
        private Reserva _Reserva;
        private string _CodigoBarras;
        private int? _QtVolume;
        private decimal? _QtPeso;
        private int? _QtTotalVolume;
        private decimal? _QtTotalPeso;
        private List<ControleEstoque> _VolumesTransferir = new List<ControleEstoque>();
        private bool _IsVolume;
        private bool _IsPesoEnabled;

        private BarCodeParser CB
        {
            get { return _CB; }
            set
            {
                if (Equals(_CB, value)) { return; }
                _CB = value;
                RaisePropertyChanged(nameof(CB));
            }
        }
        private Item Item
        {
            get { return _Item; }
            set
            {
                if (Equals(_Item, value)) { return; }
                _Item = value;
                RaisePropertyChanged(nameof(Item));
            }
        }
        private ItemFaixa ItemFaixa
        {
            get { return _ItemFaixa; }
            set
            {
                if (Equals(_ItemFaixa, value)) { return; }
                _ItemFaixa = value;
                RaisePropertyChanged(nameof(ItemFaixa));
            }
        }
        private List<Reserva> ListaReservasBase
        {
            get { return _ListaReservasBase; }
            set
            {
                // Lists compare by reference here, so assigning the same instance raises nothing,
                // while any new list raises PropertyChanged even if its contents are equal.
                if (Equals(ListaReservasBase, value)) { return; }
                _ListaReservasBase = value;
                RaisePropertyChanged(nameof(ListaReservasBase));
            }
        }
        private List<ControleEstoque> ListaTransferirBase
        {
            get { return _ListaTransferirBase; }
            set
            {
                if (Equals(ListaTransferirBase, value)) { return; }
                _ListaTransferirBase = value;
                RaisePropertyChanged(nameof(ListaTransferirBase));
            }
        }

        /// <summary>
        /// Set by Open. Carregar rejects zero, and the value keys the reservation lookup, the
        /// monthly-control check, the lot/shipping check and the transfer.
        /// </summary>
        public int CdOrdemCgt
        {
            get { return _CdOrdemCgt; }
            set
            {
                if (_CdOrdemCgt == value) { return; }
                _CdOrdemCgt = value;
                RaisePropertyChanged(nameof(CdOrdemCgt));
            }
        }

        /// <summary>
        /// When it has a value, ConsultarReservas narrows the reservation query to this order item.
        /// It is also passed to the transfer, and Open does not set it.
        /// </summary>
        public int? CdItemOrdemCgt
        {
            get { return _CdItemOrdemCgt; }
            set
            {
                if (Equals(CdItemOrdemCgt, value)) { return; }
                _CdItemOrdemCgt = value;
                RaisePropertyChanged(nameof(CdItemOrdemCgt));
            }
        }

        public string CdBarraPalete
        {
            get { return _CdBarraPalete; }
            set
            {
                if (string.Equals(_CdBarraPalete, value, StringComparison.Ordinal)) { return; }
                _CdBarraPalete = value;
                RaisePropertyChanged(nameof(CdBarraPalete));
            }
        }

        /// <summary>
        /// Only passed to TransferenciaEntrePaletes; this view model checks no address itself.
        /// </summary>
        public bool ValidarEnderecoReserva
        {
            get { return _ValidarEnderecoReserva; }
            set
            {
                if (_ValidarEnderecoReserva == value) { return; }
                _ValidarEnderecoReserva = value;
                RaisePropertyChanged(nameof(ValidarEnderecoReserva));
            }
        }

        /// <summary>
        /// Only forwarded to the transfer call; Open does not set it.
        /// </summary>
        public int? SqMovimentoEstocagem
        {
            get { return _SqMovimentoEstocagem; }
            set
            {
                if (Equals(SqMovimentoEstocagem, value)) { return; }
                _SqMovimentoEstocagem = value;
                RaisePropertyChanged(nameof(SqMovimentoEstocagem));
            }
        }

        /// <summary>
        /// When set, ConsultarReservas keeps only reservations with this sequence number; it is
        /// also forwarded to the transfer.
        /// </summary>
        public int? NrSequenciaCgt
        {
            get { return _NrSequenciaCgt; }
            set
            {
                if (Equals(NrSequenciaCgt, value)) { return; }
                _NrSequenciaCgt = value;
                RaisePropertyChanged(nameof(NrSequenciaCgt));
            }
        }

        public string CdPrograma
        {
            get { return _CdPrograma; }
            set
            {
                if (string.Equals(_CdPrograma, value, StringComparison.Ordinal)) { return; }
                _CdPrograma = value;
                RaisePropertyChanged(nameof(CdPrograma));
            }
        }

        /// <summary>
        /// Filled by ConsultarPaleteOrigem. Later steps read its Codigo, CdItem, Tipo and Itens,
        /// which is why that lookup runs first and throws on null.
        /// </summary>
        public Palete PaleteOrigem
        {
            get { return _PaleteOrigem; }
            set
            {
                if (Equals(_PaleteOrigem, value)) { return; }
                _PaleteOrigem = value;
                RaisePropertyChanged(nameof(PaleteOrigem));
            }
        }

        /// <summary>
        /// Picker source built by PopularEstoque: a placeholder at index 0, then one summary line
        /// per validity date, production date and turn.
        /// </summary>
        public List<ControleEstoque> VolumesOrigem
        {
            get { return _VolumesOrigem; }
            set
            {
                if (Equals(VolumesOrigem, value)) { return; }
                _VolumesOrigem = value;
                RaisePropertyChanged(nameof(VolumesOrigem));
            }
        }

        /// <summary>
        /// Picker selection. A DtProducao of DateTime.MinValue marks the placeholder, which
        /// AdicionarVolumeTransferencia treats as nothing chosen.
        /// </summary>
        public ControleEstoque VolumeOrigem
        {
            get { return _VolumeOrigem; }
            set
            {
                if (Equals(_VolumeOrigem, value)) { return; }
                _VolumeOrigem = value;
                RaisePropertyChanged(nameof(VolumeOrigem));
            }
        }

        /// <summary>
        /// Atualizado com DtProducao e QtVolume para ser incluído no picker.
        /// </summary>
        public List<Reserva> Reservas
        {
            get { return _Reservas; }
            set
            {
                if (Equals(Reservas, value)) { return; }
                _Reservas = value;
                RaisePropertyChanged(nameof(Reservas));
            }
        }

        /// <summary>
        /// Selected reservation group. Besides the picker, ObterReservaSelecionada reassigns it
        /// when given an item date, so adding a box can move the selection to that box's group.
        /// </summary>
        public Reserva Reserva
        {
            get { return _Reserva; }
            set
            {
                if (Equals(_Reserva, value)) { return; }
                _Reserva = value;
                RaisePropertyChanged(nameof(Reserva));
            }
        }

        public string CodigoBarras
        {
            get { return _CodigoBarras; }
            set
            {
                if (string.Equals(_CodigoBarras, value, StringComparison.Ordinal)) { return; }
                _CodigoBarras = value;
                RaisePropertyChanged(nameof(CodigoBarras));
            }
        }

        /// <summary>
        /// Pieces typed for the next volume addition; AdicionarVolumeTransferencia requires a
        /// positive value.
        /// </summary>
        public int? QtVolume
        {
            get { return _QtVolume; }
            set
            {
                if (Equals(QtVolume, value)) { return; }
                _QtVolume = value;
                RaisePropertyChanged(nameof(QtVolume));
            }
        }

        /// <summary>
        /// Weight typed when IsPesoEnabled. Otherwise AdicionarVolumeTransferencia writes the
        /// computed weight back into it.
        /// </summary>
        public decimal? QtPeso
        {
            get { return _QtPeso; }
            set
            {
                if (Equals(QtPeso, value)) { return; }
                _QtPeso = value;
                RaisePropertyChanged(nameof(QtPeso));
            }
        }

        /// <summary>
        /// QtTotalVolume and QtTotalPeso are recomputed over the whole pick list after each
        /// accepted pick.
        /// </summary>
        public int? QtTotalVolume
        {
            get { return _QtTotalVolume; }
            set
            {
                if (Equals(QtTotalVolume, value)) { return; }
                _QtTotalVolume = value;
                RaisePropertyChanged(nameof(QtTotalVolume));
            }
        }

        public decimal? QtTotalPeso
        {
            get { return _QtTotalPeso; }
            set
            {
                if (Equals(QtTotalPeso, value)) { return; }
                _QtTotalPeso = value;
                RaisePropertyChanged(nameof(QtTotalPeso));
            }
        }

        /// <summary>
        /// Grouped display copy of ListaTransferirBase. ToList builds a new list each time, so the
        /// reference check in the setter always lets the change through.
        /// </summary>
        public List<ControleEstoque> VolumesTransferir
        {
            get { return _VolumesTransferir; }
            set
            {
                if (Equals(VolumesTransferir, value)) { return; }
                _VolumesTransferir = value;
                RaisePropertyChanged(nameof(VolumesTransferir));
            }
        }
        /// <summary>
        /// True for a MISTO palete; while it is set, ProcessarCodigoBarras discards scans.
        /// </summary>
        public bool IsVolume
        {
            get { return _IsVolume; }
            set
            {
                if (_IsVolume == value) { return; }
                _IsVolume = value;
                RaisePropertyChanged(nameof(IsVolume));
            }
        }

        /// <summary>
        /// True for TABELADO_VARIAVEL or TABELADO_FIXO items. It switches
        /// AdicionarVolumeTransferencia between a typed weight and a weight derived from the origin
        /// line.
        /// </summary>
        public bool IsPesoEnabled
        {
            get { return _IsPesoEnabled; }
            set
            {
                if (_IsPesoEnabled == value) { return; }
                _IsPesoEnabled = value;
                RaisePropertyChanged(nameof(IsPesoEnabled));
            }
        }

        #endregion

        #region "Commands"

        public ICommand SelecionarReservaCommand => GetCommand(SelecionarReserva);
        public ICommand LerCBCommand => GetCommand(ProcessarCodigoBarras);
        public ICommand AdicionarVolumeCommand => GetCommand(AdicionarVolume);
        /// <summary>
        /// Each command wraps one method through GetCommand, and the screen's default action maps
        /// to Finalizar.
        /// </summary>
        public override ICommand DefaultCommand => GetCommand(Finalizar);

        #endregion

        #region "Events

        /// <summary>
        /// Loads data only on the first show, so coming back to the screen keeps the picks already
        /// made. A load failure is displayed and leaves the modal open with whatever was loaded
        /// before the error.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                if (IsFirstShow)
                {
                    await Carregar();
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
        /// Stores the scanned text first, because ProcessarCodigoBarras reads CodigoBarras rather
        /// than taking a parameter.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            CodigoBarras = data;
            LerCBCommand.Execute(null);
        }

        /// <summary>
        /// Rebuilds the date/turn picker whenever the user chooses a reservation group.
        /// </summary>
        public async Task SelecionarReserva()
        {
            try
            {
                IsProcessing = true;

                await PopularEstoque();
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

        public async Task ProcessarCodigoBarras()
        {
            try
            {
                IsProcessing = true;

                // The early returns still run the finally block, so CodigoBarras is cleared and
                // IsProcessing reset on every exit.
                if (string.IsNullOrEmpty(CodigoBarras)) { return; }
                if (IsVolume) { return; }

                var cb = CB;
                // The raw text is first passed to the barcode service with REC_PALETE, and the
                // parser analyses that service's return value. Only codes the parser reports as a
                // box are accepted.
                var newCb = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo, TipoCodigoBarraEnum.REC_PALETE, CodigoBarras);
                cb.Text = newCb;

                if (CB.IsCaixa)
                {
                    await AdicionarCaixaTransferencia(CB.TextValue);
                }
                else
                {
                    throw new JALBEREXException("Código de barras inválido.");
                }
            }
            catch (Exception ex)
            {
                // Scan errors use the awaited DisplayErrorBlock, while the other handlers call
                // DisplayError without awaiting.
                await DisplayErrorBlock(ex);
            }
            finally
            {
                CodigoBarras = null;
                IsProcessing = false;
            }
        }

        public async Task AdicionarVolume()
        {
            try
            {
                IsProcessing = true;

                await AdicionarVolumeTransferencia();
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

        public async Task Finalizar()
        {
            try
            {
                IsProcessing = true;

                // An empty pick list is rejected before the confirmation prompt is shown.
                if (ListaTransferirBase.Count == 0)
                {
                    throw new JALBEREXException("Informe os itens para transferência.");
                }

                if (!await DisplayConfirm("Confirma a execução do picking?")) { return; }

                // When the picked pieces equal the palete's total piece count, no transfer is run
                // and the origin palete itself is returned. Otherwise the picked part goes through
                // the palete service.
                if (VerificarTransferenciaPalete())
                {
                    await ValidarControleLoteShipping();

                    // Worked case: raw reservations of 6 and 4 pieces with 7 picked give 7 < 10,
                    // so the substitution flag is true.
                    var substituirReserva = VerificarSubstituicaoReserva();

                    var result = await PaleteService.TransferenciaEntrePaletes(PaleteOrigem.CdEmpresa, PaleteOrigem.CdFilial, PaleteOrigem.Codigo, null,
                                                                               UsuarioAtual.CdUsuario, ListaTransferirBase, true, CdPrograma, true,
                                                                               CdOrdemCgt, CdItemOrdemCgt, NrSequenciaCgt, true,
                                                                               ValidarEnderecoReserva, substituirReserva, SqMovimentoEstocagem);
                    // On failure the service message is shown and the modal stays open with the
                    // picks intact, so the user can retry.
                    if (result.Success)
                    {
                        await Close(result.Data);
                    }
                    else
                    {
                        DisplayMessageAlert(result.Message);
                    }
                }
                else
                {
                    await Close(PaleteOrigem);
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
        /// Waits until the modal is popped. The value given to PopModalAsync comes back cast with
        /// as, so anything that is not a Palete returns null.
        /// </summary>
        public static async Task<Palete> Open(int cdOrdemCgt, string cdBarraPalete, bool blnValidarEndereco, string cdPrograma)
        {
            var vm = (PickingViewModel)NavigationService.GetViewModel<PickingViewModel>();
            vm.CdOrdemCgt = cdOrdemCgt;
            vm.CdBarraPalete = cdBarraPalete;
            vm.ValidarEnderecoReserva = blnValidarEndereco;
            vm.CdPrograma = cdPrograma;

            return await NavigationService.PushModalAsync(vm) as Palete;
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// The palete passed here becomes the return value of the awaiting Open call.
        /// </summary>
        private async Task Close(Palete palete)
        {
            await NavigationService.PopModalAsync(palete);
        }

        private async Task Carregar()
        {
            // Both inputs come from Open. Checking them first keeps the service calls from running
            // with order zero or an empty palete code.
            if (CdOrdemCgt == 0) { throw new JALBEREXException("OC inválida."); }
            if (string.IsNullOrEmpty(CdBarraPalete)) { throw new JALBEREXException("Palete de origem não informado."); }

            // Order matters: the item, flag and reservation lookups read PaleteOrigem, and
            // ConsultarReservas groups dates with the monthly flag, so it must follow
            // ConsultarControleMensalReserva.
            await ConsultarPaleteOrigem();
            await ConsultarItem();
            await ConsultarControleMensalReserva();
            await ConsultarReservas();

            // Reads both PaleteOrigem.Tipo and Item.TipoPeso, so it runs last.
            ConfigurarTipoEstoque();
        }

        private async Task ConsultarPaleteOrigem()
        {
            PaleteOrigem = await PaleteService.ValidarTransferenciaOrigem(FilialLogada.CdEmpresa, FilialLogada.Codigo, CdBarraPalete);
            // A null from the validation call means no palete is usable, and loading stops here.
            if (PaleteOrigem == null) { throw new Exception("Palete não encontrado."); }
        }

        private async Task ConsultarItem()
        {
            // Clears the previous range so that the first weight check for this item starts with
            // none. AdicionarVolumeTransferencia then fills it from the origin line's average.
            ItemFaixa = null;
            Item = await ItemService.Obter(PaleteOrigem.CdEmpresa, PaleteOrigem.CdFilial, PaleteOrigem.CdItem);
            if (Item == null) { throw new JALBEREXException("Item não encontrado."); }
        }

        private async Task ConsultarControleMensalReserva()
        {
            // Runs before ConsultarReservas because the flag decides how reservation dates are
            // grouped.
            PermiteControleMensalReserva = await ReservaService.VerificarControleMensalReserva(CdOrdemCgt, PaleteOrigem.CdItem, this.CdPrograma);
        }

        /// <summary>
        /// With monthly control on, a date on day 17 of a month at any hour becomes day 1 of that
        /// month at midnight. With it off, the value, time included, is returned as is, so both
        /// sides of each date comparison must pass through here to match.
        /// </summary>
        private DateTime TratarDataControleMensal(DateTime data)
        {
            if (PermiteControleMensalReserva)
            {
                return new DateTime(data.Year, data.Month, 1);
            }

            return data;
        }

        /// <summary>
        /// Considera apenas a soma de quantidades por data de produção.
        /// </summary>
        private async Task ConsultarReservas()
        {
            List<Reserva> lista, listaReservas;
            if (CdItemOrdemCgt.HasValue)
            {
                listaReservas = await ReservaService.Listar(CdOrdemCgt, CdItemOrdemCgt.Value, PaleteOrigem.Codigo);
                ListaReservasBase = listaReservas;
            }
            else
            {
                listaReservas = await ReservaService.Listar(CdOrdemCgt, PaleteOrigem.Codigo);
                ListaReservasBase = listaReservas;
            }

            // Filters the raw list before grouping, so both the picker and
            // VerificarSubstituicaoReserva count only the matching sequence.
            if (NrSequenciaCgt.HasValue)
            {
                ListaReservasBase = ListaReservasBase.FindAll(x => x.NrSequenciaCgt == NrSequenciaCgt);
            }

            // The picker label shows month and year under monthly control, otherwise day, month
            // and two-digit year.
            var formato = PermiteControleMensalReserva ? "MM/yyyy" : "dd/MM/yy";

            // Groups by the normalized production date and sums pieces. For example, reservations
            // of 3 and 5 pieces on the same date become one entry with QtVolume 8, labelled with
            // the date and 8.
            lista = ListaReservasBase.GroupBy(x => new { DtProducao = TratarDataControleMensal(x.DtProducao) })
                                     .Select(ac => new Reserva()
                                     {

                                         CdBarraPalete = $"{ac.Key.DtProducao.ToString(formato)} | {ac.Sum(acs => acs.QtVolume)}",
                                         DtProducao = ac.Key.DtProducao,
                                         QtVolume = ac.Sum(acs => acs.QtVolume)
                                     })
                                     .OrderBy(x => x.DtProducao)
                                     .ToList();

            // A placeholder with DateTime.MinValue is added only when there is more than one group
            // to choose from; ObterReservaSelecionada treats that date as no selection.
            if (lista.Count > 1)
            {
                lista.Insert(0, new Reserva() { CdBarraPalete = "Selecione", DtProducao = DateTime.MinValue });
            }

            Reservas = lista;

            // Reservas is already assigned, as an empty list, when this throws, so the picker
            // shows nothing.
            if (ListaReservasBase.Count == 0) { throw new JALBEREXException("Palete sem reserva para esta ordem."); }

            // A count of 1 means exactly one group and no placeholder. That group is selected and
            // its date/turn lines are loaded without user action.
            if (lista.Count == 1)
            {
                Reserva = Reservas[0];
                await PopularEstoque();
            }
        }

        private void ConfigurarTipoEstoque()
        {
            IsVolume = PaleteOrigem.Tipo == TipoPaleteEnum.MISTO;
            // Clears any earlier weight entry whenever the stock type is set up.
            QtPeso = null;

            IsPesoEnabled = Item.TipoPeso == TipoPesoEnum.TABELADO_VARIAVEL || Item.TipoPeso == TipoPesoEnum.TABELADO_FIXO;
        }

        private async Task PopularEstoque()
        {
            List<ControleEstoque> lista = null;
            var reserva = ObterReservaSelecionada();
            // With no real reservation selected, only the placeholder is offered.
            if (reserva != null)
            {
                // Origin lines whose normalized DtOrigemValidade equals the reservation date are
                // summed by validity date, production date and turn. These summary objects hold
                // only the key and the piece count, which is why AdicionarVolumeTransferencia
                // fetches the full line from the service.
                lista = PaleteOrigem.Itens.FindAll(x => TratarDataControleMensal(x.DtOrigemValidade) == reserva.DtProducao)
                                        .GroupBy(x => new { x.DtInicioValidade, x.DtProducao, x.CdTurno })
                                        .Select(ac => new ControleEstoque()
                                        {
                                            CdBarraVolume = $"{ac.Key.DtInicioValidade.ToString("dd/MM/yy")} | {ac.Key.DtProducao.ToString("dd/MM/yy")} | {ac.Key.CdTurno} | {ac.Sum(acs => acs.QtPecasVolume)}",
                                            DtInicioValidade = ac.Key.DtInicioValidade,
                                            DtProducao = ac.Key.DtProducao,
                                            CdTurno = ac.Key.CdTurno,
                                            QtPecasVolume = ac.Sum(acs => acs.QtPecasVolume)
                                        })
                                        .OrderBy(x => x.DtInicioValidade).ThenBy(x => x.DtProducao).ThenBy(x => x.CdTurno)
                                        .ToList();
            }
            else
            {
                lista = new List<ControleEstoque>();
            }

            // The placeholder always comes first, and its MinValue production date is what
            // AdicionarVolumeTransferencia rejects.
            lista.Insert(0, new ControleEstoque() { CdBarraVolume = "Selecione", DtProducao = DateTime.MinValue });

            VolumesOrigem = lista;

            await Task.CompletedTask;
        }

        /// <summary>
        /// With a date, finds the group for that normalized date and stores it in Reserva, which
        /// moves the picker and can set it to null when no group matches. Without a date, returns
        /// the current selection unless it is the placeholder.
        /// </summary>
        private Reserva ObterReservaSelecionada(DateTime? dtOrigemValidade = null)
        {
            if (dtOrigemValidade.HasValue)
            {
                Reserva = Reservas.Find(p => p.DtProducao == TratarDataControleMensal(dtOrigemValidade.Value));
                return Reserva;
            }

            if (Reserva != null && Reserva.DtProducao != DateTime.MinValue)
            {
                return Reserva;
            }

            return null;
        }

        /// <summary>
        /// Adiciona uma caixa na lista de itens a ser movimentada.
        /// Valida se a caixa é deste palete de origem.
        /// Valida se a caixa está em estoque.
        /// </summary>
        private async Task AdicionarCaixaTransferencia(string cdBarraVolume)
        {
            var ce = await EstoqueService.ObterEstoqueCaixa(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdBarraVolume);
            if (ce == null)
            {
                throw new JALBEREXException("Caixa não encontrada.");
            }

            // A box is accepted only when its palete code equals the origin palete's code.
            if (ce.CdBarraPalete != PaleteOrigem.Codigo)
            {
                throw new JALBEREXException("Caixa não pertence ao palete de origem.");
            }

            // Boxes with status EMB or EMB_NVE are refused.
            if (ce.StatusVolume == StatusEstoque.EMB || ce.StatusVolume == StatusEstoque.EMB_NVE)
            {
                throw new JALBEREXException("Caixa não está no estoque.");
            }

            // Duplicates are detected by box code across all picks so far, so one box can be added
            // only once.
            if (ListaTransferirBase.Any(x => x.CdBarraVolume == ce.CdBarraVolume))
            {
                throw new JALBEREXException("Caixa já adicionada.");
            }

            AdicionarItemTransferencia(ce);
        }

        private async Task AdicionarVolumeTransferencia()
        {
            // Picking needs a real date/turn line; the placeholder has DtProducao
            // DateTime.MinValue.
            if (VolumeOrigem == null || VolumeOrigem.DtProducao == DateTime.MinValue)
            {
                throw new JALBEREXException("Informe a data / turno a ser transferida.");
            }

            if (!QtVolume.HasValue || QtVolume <= 0) { throw new JALBEREXException("Volume inválido."); }
            if (IsPesoEnabled && (!QtPeso.HasValue || QtPeso <= 0)) { throw new JALBEREXException("Peso inválido."); }

            // Gets the full stock line, including weights, for the chosen validity date,
            // production date and turn.
            var ce = await ConsultarItemPalete();

            decimal pesoLiquidoUnit, pesoBrutoUnit, pesoTaraPrimUnit, pesoTaraSecundUnit, pesoProducaoUnit;
            if (IsPesoEnabled)
            {
                // Average per piece of the typed weight; 10 kg over 4 pieces gives 2.5.
                var pesoMedio = QtPeso.Value / QtVolume.Value;
                // With no range yet, the origin line's own average is validated first and the
                // result stored in ItemFaixa, then the typed average is checked.
                if (ItemFaixa == null)
                {
                    await ValidarPeso(ce.QtPesoLiquido / ce.QtPecasVolume);
                }
                await ValidarPeso(pesoMedio);

                // For fixed-table items, the range's standard weight replaces the typed average in
                // every per-piece value.
                if (Item.TipoPeso == TipoPesoEnum.TABELADO_FIXO)
                {
                    pesoMedio = ItemFaixa.QtPesoPadrao;
                }

                pesoLiquidoUnit = pesoMedio;
                // Gross per piece is net plus the item's primary and secondary packaging weights.
                pesoBrutoUnit = pesoMedio + Item.QtPesoEmlPrimaria + Item.QtPesoEmlSecundaria;
                pesoTaraPrimUnit = Item.QtPesoEmlPrimaria;
                pesoTaraSecundUnit = Item.QtPesoEmlSecundaria;
                pesoProducaoUnit = pesoMedio;
            }
            else
            {
                // Per-piece values come from the origin line: 50 kg net over 20 pieces gives 2.5,
                // so 4 pieces set QtPeso to 10.
                pesoLiquidoUnit = ce.QtPesoLiquido / ce.QtPecasVolume;
                pesoBrutoUnit = ce.QtPesoBruto / ce.QtPecasVolume;
                pesoTaraPrimUnit = ce.QtPesoTaraPrimaria / ce.QtPecasVolume;
                pesoTaraSecundUnit = ce.QtPesoTaraSecundaria / ce.QtPecasVolume;
                pesoProducaoUnit = ce.QtPesoProducao / ce.QtPecasVolume;

                QtPeso = pesoLiquidoUnit * QtVolume.Value;
            }

            var qtTotalVolume = QtVolume.Value;
            var qtTotalPeso = QtPeso.Value;

            // Já transferido no momento
            ListaTransferirBase.FindAll(y => y.DtInicioValidade == VolumeOrigem.DtInicioValidade && y.DtProducao == VolumeOrigem.DtProducao
                                             && y.CdTurno == VolumeOrigem.CdTurno).ForEach(x =>
                                             {
                                                     // Earlier picks of the same validity date,
                                                     // production date and turn count toward the line's
                                                     // total, so repeated additions can't take more than
                                                     // the line holds.
                                                     qtTotalVolume += x.QtPecasVolume;
                                                     qtTotalPeso += x.QtPesoLiquido;
            });

            // Picking the rest of the line without weight entry takes the line's remaining net weight.
            if (!IsPesoEnabled && ce.QtPecasVolume == qtTotalVolume)
            {
                // Example: a line of 10 net where earlier picks plus this one total 9.99 from
                // divided unit weights gets 0.01 more in QtPeso, so the line sums to exactly 10.
                QtPeso = QtPeso.Value + ce.QtPesoLiquido - qtTotalPeso;
                qtTotalPeso = ce.QtPesoLiquido;
            }

            // Verifica transferência total
            try
            {
                // A full take must match the line's net weight exactly. Only the typed-weight path
                // can reach this, because the other path was aligned just above.
                if (ce.QtPecasVolume == qtTotalVolume && ce.QtPesoLiquido != qtTotalPeso)
                {
                    throw new JALBEREXException("Saldo inválido na data de produção.");
                }
                else if (ce.QtPecasVolume < qtTotalVolume)
                {
                    // The total counted here includes earlier picks of the same line, so it can
                    // exceed the line's pieces.
                    throw new JALBEREXException("Saldo indisponível na data de produção.");
                }
                else if (ce.QtPecasVolume > qtTotalVolume)
                {
                    // The pieces left on the line must still have a valid average: 50 kg over 20
                    // pieces, less 10 kg over 4, leaves 40 / 16 = 2.5 per piece.
                    await ValidarPeso((ce.QtPesoLiquido - qtTotalPeso) / (ce.QtPecasVolume - qtTotalVolume));
                }
            }
            catch (Exception ex)
            {
                // Every failure in this block, including the two thrown above and any from
                // ValidarPeso, is thrown again with the "Palete origem:" prefix.
                throw new JALBEREXException($"Palete origem: {ex.Message}");
            }

            // The fetched line is reused as the pick entry, with its quantities overwritten to
            // cover only QtVolume pieces. With a typed weight, net is pieces times the unit
            // weight; otherwise it is the possibly adjusted QtPeso.
            ce.QtPecasVolume = QtVolume.Value;
            ce.QtPesoLiquido = IsPesoEnabled ? QtVolume.Value * pesoLiquidoUnit : QtPeso.Value;
            ce.QtPesoBruto = QtVolume.Value * pesoBrutoUnit;
            ce.QtPesoTaraPrimaria = QtVolume.Value * pesoTaraPrimUnit;
            ce.QtPesoTaraSecundaria = QtVolume.Value * pesoTaraSecundUnit;
            ce.QtPesoProducao = QtVolume.Value * pesoProducaoUnit;

            // The reservation check runs only here, after the weight checks. If it fails the entry
            // is dropped, but QtPeso keeps any value computed above.
            AdicionarItemTransferencia(ce);
        }

        /// <summary>
        /// Consulta o item do controle de estoque do palete de origem.
        /// </summary>
        private async Task<ControleEstoque> ConsultarItemPalete()
        {
            // A failed service result is raised with the service's own message.
            var result = await PaleteService.ConsultarItemPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, PaleteOrigem.Codigo,
                                                                 VolumeOrigem.DtInicioValidade, VolumeOrigem.DtProducao, VolumeOrigem.CdTurno);
            if (!result.Success)
            {
                throw new JALBEREXException(result.Message);
            }

            return result.Data;
        }

        private async Task ValidarPeso(decimal qtPeso)
        {
            // Passes the current range and replaces it with whatever the service returns, so each
            // call can change the range used by later calls.
            ItemFaixa = await ProducaoService.ValidarPeso(FilialLogada.CdEmpresa, FilialLogada.Codigo, Item, qtPeso, ItemFaixa);
        }

        private void AdicionarItemTransferencia(ControleEstoque ce)
        {
            // Runs before Add, so a rejected entry never enters the list; the totals are rebuilt
            // after it.
            ValidarReservaTransferencia(ce);
            ListaTransferirBase.Add(ce);
            PopularVolumesTransferir();
        }

        /// <summary>
        /// Impede colocar mais que a reserva.
        /// </summary>
        private void ValidarReservaTransferencia(ControleEstoque ce)
        {
            // Sums picks already counted under the same normalized date. A reservation of 10 with
            // 8 picked refuses an entry of 3, since 8 + 3 = 11.
            var reserva = ValidarReservaSelecionada(ce.DtOrigemValidade);
            if (ListaTransferirBase.FindAll(x => TratarDataControleMensal(x.DtOrigemValidade) == reserva.DtProducao)
            .Sum(y => y.QtPecasVolume) + ce.QtPecasVolume > reserva.QtVolume)
            {
                throw new JALBEREXException("Quantidade não pode ser maior que a reserva.");
            }
        }

        private Reserva ValidarReservaSelecionada(DateTime dtOrigemValidade)
        {
            // Uses the same month normalization as the reservation grouping, so under monthly
            // control any day in the month matches.
            var dt = TratarDataControleMensal(dtOrigemValidade);
            if (!Reservas.Any(p => p.DtProducao == dt))
            {
                throw new JALBEREXException($"Data de produção da caixa {dtOrigemValidade.ToString("dd/MM/yy")}, não consta na reserva.");
            }

            // Through ObterReservaSelecionada, this also switches the picker's selected
            // reservation to the item's group.
            var reserva = ObterReservaSelecionada(dtOrigemValidade);
            if (reserva == null) { throw new JALBEREXException("Reserva não selecionada."); }

            return reserva;
        }

        /// <summary>
        /// Agrupa itens por CdBarraVolume somando as quantidades.
        /// </summary>
        private void PopularVolumesTransferir()
        {
            // Totals are taken over the ungrouped list before the rows are merged.
            QtTotalVolume = ListaTransferirBase.Sum(x => x.QtPecasVolume);
            QtTotalPeso = ListaTransferirBase.Sum(x => x.QtPesoLiquido);

            // Rows are merged when box code, both dates and turn all match, then sorted by code,
            // dates and turn.
            VolumesTransferir = ListaTransferirBase.GroupBy(x => new { x.CdBarraVolume, x.DtInicioValidade, x.DtProducao, x.CdTurno })
                                        .Select(ac => new ControleEstoque()
                                        {
                                            CdBarraVolume = ac.Key.CdBarraVolume,
                                            DtInicioValidade = ac.Key.DtInicioValidade,
                                            DtProducao = ac.Key.DtProducao,
                                            CdTurno = ac.Key.CdTurno,
                                            QtPecasVolume = ac.Sum(acs => acs.QtPecasVolume),
                                            QtPesoLiquido = ac.Sum(acs => acs.QtPesoLiquido)
                                        })
                                        .OrderBy(x => x.CdBarraVolume).ThenBy(x => x.DtInicioValidade).ThenBy(x => x.DtProducao).ThenBy(x => x.CdTurno)
                                        .ToList();
        }

        private bool VerificarTransferenciaPalete()
        {
            // Compares piece counts only, not weights.
            return ListaTransferirBase.Sum(x => x.QtPecasVolume) != PaleteOrigem.Itens.Sum(x => x.QtPecasVolume);
        }

        private async Task ValidarControleLoteShipping()
        {
            if (ListaTransferirBase.Count > 0)
            {
                // Company, branch and item come from the first pick only. The lot and
                // shipping-mark lists keep pick order.
                await CgtService.ValidarEmbarqueControleLoteShipping(ListaTransferirBase[0].CdEmpresa, ListaTransferirBase[0].CdFilial, ListaTransferirBase[0].CdItem,
                                                                     ListaTransferirBase.ConvertAll(x => x.NrLoteInterno), ListaTransferirBase.ConvertAll(x => x.NrShippingMark),
                                                                     CdOrdemCgt);
            }
        }

        private bool VerificarSubstituicaoReserva()
        {
            // Compares against the raw ListaReservasBase, after any NrSequenciaCgt filter, not the
            // grouped Reservas.
            return ListaTransferirBase.Sum(x => x.QtPecasVolume) < ListaReservasBase.Sum(x => x.QtVolume);
        }
        #endregion

    }
}
