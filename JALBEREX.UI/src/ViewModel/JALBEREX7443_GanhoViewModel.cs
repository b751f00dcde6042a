/*
 * Collects the volumes of an inventory gain on a form and saves them together as one new pallet.
 * Open sets the inventory, and OnShow then loads the stock locations and rooms from it. Choosing a
 * stock location decides whether an address is needed. The address is resolved either as street,
 * box and position in that order, or from a scanned position barcode. Item, SIF, lot and volume
 * checks fill the fields that Adicionar validates and appends to ListaResumo, and DefaultCommand
 * sends that list through InserirGanho and empties it on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Registers an inventory gain: the volumes typed on the form are gathered in ListaResumo and
    /// sent together as one new pallet at the chosen stock location and address.
    /// </summary>
    public class JALBEREX7443_GanhoViewModel : BaseViewModel
    {
        /// <summary>
        /// The services are resolved once, when the view model is built, and are shared by every
        /// command below.
        /// </summary>
        private readonly IInventarioService InventarioService = DependencyContainer.Get<IInventarioService>();
        private readonly IEnderecoService EnderecoService = DependencyContainer.Get<IEnderecoService>();
        private readonly IItemService ItemService = DependencyContainer.Get<IItemService>();
        private readonly ICadastroService CadastroService = DependencyContainer.Get<ICadastroService>();

        #region Properties

        private Inventario _inventario;
        /// <summary>
        /// Like the other setters here, it returns early on an equal value, so bound views get a
        /// change notification only when the value really changes.
        /// </summary>
        public Inventario Inventario { get => _inventario; set { if (Equals(_inventario, value)) return; _inventario = value; RaisePropertyChanged(nameof(Inventario)); } }

        private List<LocalEstoque> _locaisEstoque;
        public List<LocalEstoque> LocaisEstoque { get => _locaisEstoque; set { if (Equals(_locaisEstoque, value)) return; _locaisEstoque = value; RaisePropertyChanged(nameof(LocaisEstoque)); } }

        private LocalEstoque _localEstoque;
        public LocalEstoque LocalEstoque { get => _localEstoque; set { if (Equals(_localEstoque, value)) return; _localEstoque = value; RaisePropertyChanged(nameof(LocalEstoque)); } }

        private List<EstocagemFisica> _camaras;
        public List<EstocagemFisica> Camaras { get => _camaras; set { if (Equals(_camaras, value)) return; _camaras = value; RaisePropertyChanged(nameof(Camaras)); } }

        private EstocagemFisica _camara;
        /// <summary>
        /// A room that asks for the position barcode shows the barcode field instead of the typed
        /// address; changing the room drops the address of the previous one.
        /// </summary>
        public EstocagemFisica Camara
        {
            get => _camara;
            set
            {
                if (Equals(_camara, value)) return;
                _camara = value;
                // A null room hides the barcode field, because the null-coalescing fallback is
                // false.
                IsCbEnderecoVisible = _camara?.IdMostrarBipEndereco ?? false;
                // This runs before the room notification, so the view never shows an address
                // resolved under the previous room next to the new one.
                LimparEndereco();
                RaisePropertyChanged(nameof(Camara));
            }
        }

        private bool _isEnderecoEnabled;
        public bool IsEnderecoEnabled { get => _isEnderecoEnabled; set { if (_isEnderecoEnabled == value) return; _isEnderecoEnabled = value; RaisePropertyChanged(nameof(IsEnderecoEnabled)); } }

        private bool _isCbEnderecoVisible;
        public bool IsCbEnderecoVisible { get => _isCbEnderecoVisible; set { if (_isCbEnderecoVisible == value) return; _isCbEnderecoVisible = value; RaisePropertyChanged(nameof(IsCbEnderecoVisible)); } }

        private string _cdBarraPosicao;
        public string CdBarraPosicao { get => _cdBarraPosicao; set { if (string.Equals(_cdBarraPosicao, value, StringComparison.Ordinal)) return; _cdBarraPosicao = value; RaisePropertyChanged(nameof(CdBarraPosicao)); } }

        private string _siglaRua;
        public string SiglaRua { get => _siglaRua; set { if (string.Equals(_siglaRua, value, StringComparison.Ordinal)) return; _siglaRua = value; RaisePropertyChanged(nameof(SiglaRua)); } }

        private string _siglaBox;
        public string SiglaBox { get => _siglaBox; set { if (string.Equals(_siglaBox, value, StringComparison.Ordinal)) return; _siglaBox = value; RaisePropertyChanged(nameof(SiglaBox)); } }

        private string _siglaPosicao;
        public string SiglaPosicao { get => _siglaPosicao; set { if (string.Equals(_siglaPosicao, value, StringComparison.Ordinal)) return; _siglaPosicao = value; RaisePropertyChanged(nameof(SiglaPosicao)); } }

        /// <summary>
        /// Rua and Box raise no change notification and are set only inside this class. They hold
        /// the resolved street and box whose codes ValidarBox and ValidarPosicao pass to the next
        /// lookup.
        /// </summary>
        public Rua Rua { get; private set; }

        public Box Box { get; private set; }

        private Posicao _posicao;
        public Posicao Posicao { get => _posicao; set { if (Equals(_posicao, value)) return; _posicao = value; RaisePropertyChanged(nameof(Posicao)); } }

        private int? _cdItem;
        public int? CdItem { get => _cdItem; set { if (_cdItem == value) return; _cdItem = value; RaisePropertyChanged(nameof(CdItem)); } }

        private Item _item;
        /// <summary>
        /// The item decides which fields are typed: fixed-weight items have their weight computed,
        /// and the production lot is asked only for items with barcode control.
        /// </summary>
        public Item Item
        {
            get => _item;
            set
            {
                if (Equals(_item, value)) return;
                _item = value;
                // With no item, both the weight and the lot are disabled. The weight stays
                // editable for every weight type except Fixo.
                IsPesoEnabled = _item != null && _item.TipoPeso != TipoPesoEnum.Fixo;
                IsLoteProducaoEnabled = _item != null && _item.IdControleCB == (int)Simnao.Sim;
                // DsTipoPesoLabel is computed from Item and has no setter, so its notification has
                // to be raised here by hand.
                RaisePropertyChanged(nameof(DsTipoPesoLabel));
                RaisePropertyChanged(nameof(Item));
            }
        }

        /// <summary>
        /// With no item the label is just "Peso"; otherwise the description of the item's weight
        /// type is appended after a space.
        /// </summary>
        public string DsTipoPesoLabel => Item == null ? "Peso" : "Peso " + Item.TipoPeso.GetDescription();

        private int? _nrSif;
        public int? NrSif { get => _nrSif; set { if (_nrSif == value) return; _nrSif = value; RaisePropertyChanged(nameof(NrSif)); } }

        private string _dsSIF;
        public string DsSIF { get => _dsSIF; set { if (string.Equals(_dsSIF, value, StringComparison.Ordinal)) return; _dsSIF = value; RaisePropertyChanged(nameof(DsSIF)); } }

        private DateTime? _dtAbate;
        public DateTime? DtAbate { get => _dtAbate; set { if (_dtAbate == value) return; _dtAbate = value; RaisePropertyChanged(nameof(DtAbate)); } }

        private DateTime? _dtProducao;
        public DateTime? DtProducao { get => _dtProducao; set { if (_dtProducao == value) return; _dtProducao = value; RaisePropertyChanged(nameof(DtProducao)); } }

        private int? _cdTurno;
        public int? CdTurno { get => _cdTurno; set { if (_cdTurno == value) return; _cdTurno = value; RaisePropertyChanged(nameof(CdTurno)); } }

        private int? _nrLoteProducao;
        public int? NrLoteProducao { get => _nrLoteProducao; set { if (_nrLoteProducao == value) return; _nrLoteProducao = value; RaisePropertyChanged(nameof(NrLoteProducao)); } }

        private bool _isLoteProducaoEnabled;
        public bool IsLoteProducaoEnabled { get => _isLoteProducaoEnabled; set { if (_isLoteProducaoEnabled == value) return; _isLoteProducaoEnabled = value; RaisePropertyChanged(nameof(IsLoteProducaoEnabled)); } }

        private int? _qtVolume;
        public int? QtVolume { get => _qtVolume; set { if (_qtVolume == value) return; _qtVolume = value; RaisePropertyChanged(nameof(QtVolume)); } }

        private decimal? _qtPeso;
        public decimal? QtPeso { get => _qtPeso; set { if (_qtPeso == value) return; _qtPeso = value; RaisePropertyChanged(nameof(QtPeso)); } }

        private bool _isPesoEnabled;
        public bool IsPesoEnabled { get => _isPesoEnabled; set { if (_isPesoEnabled == value) return; _isPesoEnabled = value; RaisePropertyChanged(nameof(IsPesoEnabled)); } }

        /// <summary>
        /// The list starts empty, so ValidarItem and Adicionar can read it before any volume has
        /// been added.
        /// </summary>
        private List<InventarioDetalhe> _listaResumo = new List<InventarioDetalhe>();
        public List<InventarioDetalhe> ListaResumo { get => _listaResumo; set { if (Equals(_listaResumo, value)) return; _listaResumo = value; RaisePropertyChanged(nameof(ListaResumo)); } }

        #endregion

        #region Commands

        /// <summary>
        /// Each command wraps one of the private async methods below through the base class's
        /// GetCommand.
        /// </summary>
        public ICommand SelecionarLocalEstoqueCommand => GetCommand(SelecionarLocalEstoque);
        public ICommand ValidarRuaCommand => GetCommand(ValidarRua);
        public ICommand ValidarBoxCommand => GetCommand(ValidarBox);
        public ICommand ValidarPosicaoCommand => GetCommand(ValidarPosicao);
        public ICommand ValidarCbPosicaoCommand => GetCommand(ValidarCbPosicao);
        public ICommand ValidarItemCommand => GetCommand(ValidarItem);
        public ICommand ValidarSifCommand => GetCommand(ValidarSif);
        public ICommand ValidarLoteProducaoCommand => GetCommand(ValidarLoteProducao);
        public ICommand ValidarVolumeCommand => GetCommand(ValidarVolume);
        public ICommand AdicionarCommand => GetCommand(Adicionar);
        /// <summary>
        /// The page's main action saves the gathered volumes rather than adding another one.
        /// </summary>
        public override ICommand DefaultCommand => GetCommand(GravarGanho);

        #endregion

        #region Methods

        /// <summary>
        /// Sets Inventario before pushing the page, because OnShow loads the lists from it.
        /// </summary>
        public static async Task Open(Inventario inventario)
        {
            var vm = NavigationService.GetViewModel<JALBEREX7443_GanhoViewModel>();
            vm.Inventario = inventario;
            await NavigationService.PushAsync(vm);
        }

        public override async Task OnShow()
        {
            // The base runs first; the IsFirstShow flag used below comes from the base class.
            await base.OnShow();
            try
            {
                IsProcessing = true;
                // The lists load only on the first show, so returning to this page keeps the
                // loaded lists and the current selections. Without an inventory nothing is loaded.
                if (IsFirstShow && Inventario != null)
                {
                    // Both lists are scoped to the inventory's company and branch, and the rooms
                    // are also filtered by the inventory code.
                    LocaisEstoque = await InventarioService.ListarLocalEstoqueDestino(Inventario.CdEmpresa, Inventario.CdFilial);
                    Camaras = await InventarioService.ListarCamaras(Inventario.CdEmpresa, Inventario.CdFilial, Inventario.Codigo);
                }
            }
            catch (Exception e)
            {
                // On failure the error is shown, and any list already loaded before the failure
                // stays in place.
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// The address is asked only when the inventory updates physical positions.
        /// </summary>
        private async Task SelecionarLocalEstoque()
        {
            // The address is enabled only when a stock location is chosen and the inventory's flag
            // equals 1. A null inventory gives false through the null-conditional access.
            IsEnderecoEnabled = LocalEstoque != null && Inventario?.IdAtualizaPosicaoFisica == 1;
            if (!IsEnderecoEnabled)
            {
                // Clearing the address here means Posicao is null, so Adicionar writes position 0
                // for locations without an address.
                LimparEndereco();
            }
            // Nothing is awaited here; the completed task only lets the method fit the async
            // command signature.
            await Task.CompletedTask;
        }

        /// <summary>
        /// Clears both the resolved entities and the typed or scanned text, so no part of an old
        /// address can be reused.
        /// </summary>
        private void LimparEndereco()
        {
            Rua = null;
            Box = null;
            Posicao = null;
            SiglaRua = null;
            SiglaBox = null;
            SiglaPosicao = null;
            CdBarraPosicao = null;
        }

        /// <summary>
        /// The exception is not handled here; each caller catches it and shows it through
        /// DisplayError.
        /// </summary>
        private void ValidarEstocagemSelecionada()
        {
            if (Camara == null)
            {
                throw new JALBEREXException("Local de estocagem não informado.");
            }
        }

        private async Task ValidarRua()
        {
            try
            {
                IsProcessing = true;
                // When the address is disabled, the early return still passes through finally, so
                // IsProcessing is reset.
                if (!IsEnderecoEnabled)
                {
                    return;
                }

                // An emptied street field drops the resolved street without calling the service.
                if (string.IsNullOrEmpty(SiglaRua))
                {
                    Rua = null;
                    return;
                }

                ValidarEstocagemSelecionada();
                // The street is looked up by its code within the selected room of the inventory's
                // company and branch.
                Rua = await EnderecoService.ConsultarRuaSigla(Inventario.CdEmpresa, Inventario.CdFilial, Camara.Codigo, SiglaRua);
            }
            catch (Exception e)
            {
                // A failed lookup leaves Rua null, so a later ValidarBox stops at its street
                // check.
                Rua = null;
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task ValidarBox()
        {
            try
            {
                IsProcessing = true;
                if (!IsEnderecoEnabled)
                {
                    return;
                }

                if (string.IsNullOrEmpty(SiglaBox))
                {
                    Box = null;
                    return;
                }

                ValidarEstocagemSelecionada();
                // A missing street gives an alert instead of an error, and Box keeps whatever
                // value it already had.
                if (Rua == null)
                {
                    DisplayMessageAlert("Rua não informada.");
                    return;
                }

                // The box is searched under the resolved street, so the street must be validated
                // before the box.
                Box = await EnderecoService.ConsultarBoxSigla(Inventario.CdEmpresa, Inventario.CdFilial, Camara.Codigo, Rua.Codigo, SiglaBox);
            }
            catch (Exception e)
            {
                Box = null;
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task ValidarPosicao()
        {
            try
            {
                IsProcessing = true;
                if (!IsEnderecoEnabled)
                {
                    return;
                }

                if (string.IsNullOrEmpty(SiglaPosicao))
                {
                    Posicao = null;
                    return;
                }

                ValidarEstocagemSelecionada();
                if (Box == null)
                {
                    DisplayMessageAlert("Box não informado.");
                    return;
                }

                // The position lookup takes room, street and box codes, which chains the three
                // manual address steps in order.
                Posicao = await EnderecoService.ConsultarPosicaoSigla(Inventario.CdEmpresa, Inventario.CdFilial, Camara.Codigo, Rua.Codigo, Box.Codigo, SiglaPosicao);
            }
            catch (Exception e)
            {
                // On any failure the position is cleared, so Adicionar rejects the entry with
                // "Informe o endereço." while the address is enabled.
                Posicao = null;
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// The scanned position must exist and belong to the selected room.
        /// </summary>
        private async Task ValidarCbPosicao()
        {
            try
            {
                IsProcessing = true;
                // An empty scan or a disabled address does nothing, but finally still clears the
                // barcode field.
                if (!IsEnderecoEnabled || string.IsNullOrEmpty(CdBarraPosicao))
                {
                    return;
                }

                ValidarEstocagemSelecionada();
                // The barcode lookup is scoped only by company and branch, which is why membership
                // in the room is checked right after.
                var posicao = await EnderecoService.ObterPosicaoCB(Inventario.CdEmpresa, Inventario.CdFilial, CdBarraPosicao);
                if (posicao == null)
                {
                    throw new JALBEREXException("Posição não encontrada.");
                }
                else if (posicao.CdLocalEstocagem != Camara.Codigo)
                {
                    // For example, a scanned position whose CdLocalEstocagem is 3, while the
                    // selected room's Codigo is 5, is rejected and Posicao is cleared.
                    throw new JALBEREXException("Posição não pertence a câmara informada.");
                }

                Posicao = posicao;
            }
            catch (Exception e)
            {
                Posicao = null;
                DisplayError(e);
            }
            finally
            {
                // The barcode field is emptied whether the scan succeeds or fails, leaving it
                // ready for the next scan.
                CdBarraPosicao = null;
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Another item empties the volumes gathered so far, because a pallet holds one item only.
        /// </summary>
        private async Task ValidarItem()
        {
            try
            {
                IsProcessing = true;
                if (CdItem == null)
                {
                    // Clearing Item through its setter also disables the weight and lot fields.
                    Item = null;
                    return;
                }

                // A null result from the service is turned into the "Item não encontrado." error
                // below.
                var item = await ItemService.Obter(Inventario.CdEmpresa, Inventario.CdFilial, CdItem.Value);
                if (item == null)
                {
                    throw new JALBEREXException("Item não encontrado.");
                }

                // For example, if the list holds volumes of item 10 and item 20 is validated, the
                // list is replaced by an empty one. Validating item 10 again keeps it.
                if (ListaResumo.Any(x => x.CdItem != item.Codigo))
                {
                    ListaResumo = new List<InventarioDetalhe>();
                }

                // Item is assigned before the two flags are read, because its setter recalculates
                // IsLoteProducaoEnabled and IsPesoEnabled.
                Item = item;
                if (!IsLoteProducaoEnabled)
                {
                    NrLoteProducao = null;
                }
                if (!IsPesoEnabled)
                {
                    QtPeso = null;
                }
            }
            catch (Exception e)
            {
                // Any failure leaves no item, so Adicionar refuses to add until a valid item is
                // entered.
                Item = null;
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Unlike the other lookups, this one does not set IsProcessing.
        /// </summary>
        private async Task ValidarSif()
        {
            try
            {
                if (NrSif != null)
                {
                    // The typed SIF number is resolved to a name, and an empty name is treated as
                    // not found. In that case DsSIF stays empty and the error is shown.
                    DsSIF = await CadastroService.RetornarNomeFornecedor(NrSif.Value);
                    if (string.IsNullOrEmpty(DsSIF))
                        throw new JALBEREXException("SIF não encontrado.");
                }
                else
                    DsSIF = string.Empty;
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        private async Task ValidarLoteProducao()
        {
            try
            {
                // The same check also runs inside Adicionar, where its exception reaches that
                // method's handler instead of this one.
                ValidarLote();
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
            await Task.CompletedTask;
        }

        /// <summary>
        /// Production lot must be from 1 through 99 when the item controls it.
        /// </summary>
        private void ValidarLote()
        {
            if (IsLoteProducaoEnabled)
            {
                if (NrLoteProducao == null)
                    throw new JALBEREXException("Informe o lote de produção.");

                // For example, 0 and 100 are rejected, while 1 and 99 pass.
                if (NrLoteProducao <= 0 || NrLoteProducao > 99)
                    throw new JALBEREXException("Lote de produção inválido.");
            }
        }

        /// <summary>
        /// Fixed-weight items get the minimum weight per box times the volumes typed; for example,
        /// a minimum of 10 and 5 boxes gives 50.
        /// </summary>
        private async Task ValidarVolume()
        {
            try
            {
                // A null, zero or negative volume is refused before any weight is computed.
                if (QtVolume == null || QtVolume <= 0)
                    throw new JALBEREXException("Quantidade inválida.");

                // When the weight is editable, the typed weight is left as it is.
                if (Item != null && !IsPesoEnabled)
                    QtPeso = Item.QtMinimo * QtVolume.Value;
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
            await Task.CompletedTask;
        }

        /// <summary>
        /// Every check runs before the volume is added, so a rejected entry leaves the list
        /// unchanged. The slaughter date, when given, is the validity start; otherwise the
        /// production date is.
        /// </summary>
        private async Task Adicionar()
        {
            try
            {
                IsProcessing = true;

                // The checks run in a fixed order, and only the message of the first failing one
                // is shown.
                if (LocalEstoque == null) throw new JALBEREXException("Informe o local de estoque.");
                if (IsEnderecoEnabled && Posicao == null) throw new JALBEREXException("Informe o endereço.");
                if (Item == null) throw new JALBEREXException("Item não informado.");
                if (DtProducao == null) throw new JALBEREXException("Informe a data de produção.");
                if (CdTurno == null) throw new JALBEREXException("Informe o turno.");
                if (QtVolume == null || QtVolume <= 0) throw new JALBEREXException("Quantidade inválida.");
                // The weight is computed again here, so a fixed-weight entry always matches the
                // current volume even if ValidarVolume never ran.
                if (!IsPesoEnabled)
                    QtPeso = Item.QtMinimo * QtVolume.Value;
                // An editable weight left empty or typed as zero is refused here.
                if (QtPeso == null || QtPeso <= decimal.Zero) throw new JALBEREXException("Peso Liquido inválido.");
                ValidarLote();

                // A copy is extended and assigned back because the setter compares references.
                // Adding to the same list in place would raise no notification, and the view would
                // not refresh.
                var lista = ListaResumo.ToList();
                // The net and gross weights get the same value. The validity start uses the
                // slaughter date when one is given, and the position defaults to 0 when there is
                // no address.
                lista.Add(new InventarioDetalhe
                {
                    CdEmpresa = Inventario.CdEmpresa,
                    CdFilial = Inventario.CdFilial,
                    CdInventario = Inventario.Codigo,
                    CdItem = Item.Codigo,
                    CdLocalEstoque = LocalEstoque.Codigo,
                    CdSubLocalEstoque = LocalEstoque.CdSublocalEstoque,
                    CdEstocagemPosicao = Posicao?.Codigo ?? 0,
                    DtInicioValidade = DtAbate ?? DtProducao.Value,
                    DtProducao = DtProducao.Value,
                    CdTurno = CdTurno.Value,
                    QtPecasVolumeInicial = QtVolume.Value,
                    QtPesoLiquidoInicial = QtPeso.Value,
                    QtPesoBrutoInicial = QtPeso.Value,
                    NrSIF = NrSif,
                    NrLoteProducao = NrLoteProducao,
                });
                // Item, date, shift, SIF and lot stay filled, so more volumes of the same pallet
                // can be added quickly.
                ListaResumo = lista;

                // The inputs are cleared so the same entry cannot be added twice by tapping again.
                QtVolume = null;
                QtPeso = null;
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

        private async Task GravarGanho()
        {
            try
            {
                IsProcessing = true;

                // The whole list is sent in one call, together with the current user and platform.
                var result = await InventarioService.InserirGanho(ListaResumo, UsuarioAtual.CdUsuario, PlataformaAtual.Codigo);
                if (!result.Success)
                {
                    // A rejected save is raised as an exception, so its message is shown like any
                    // other error and the list is kept for another try.
                    throw new JALBEREXException(result.Message);
                }

                // The list is emptied only after a successful save, ready for the next pallet.
                ListaResumo = new List<InventarioDetalhe>();
                DisplayMessageSuccess(result.Message);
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

        #endregion
    }
}
