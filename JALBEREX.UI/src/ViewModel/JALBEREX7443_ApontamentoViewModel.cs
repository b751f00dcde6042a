/*
 * Drives a handheld inventory-counting screen for pallets. The operator first picks a storage
 * chamber (Camara). Then they scan or type a pallet, box or position barcode. A pallet lookup
 * loads its server record into InvDetPalete, decides which inputs are enabled, and may ask for a
 * stock location first. The operator then enters the physical volume count. A count equal to the
 * expected one saves the whole pallet, zero saves a zero count, and any other count switches to
 * box-by-box or date-by-date conferencing. Each saved item is summed into QtVolumeConferido until
 * FinalizarPalete. OnShow must run before any command, and LimparCampos resets per-pallet state
 * between pallets.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Controls;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Services;
using System.Collections.Generic;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Receives scanner input through IBarCodeReader and exposes bindable state plus commands.
    /// Every command sets IsProcessing while it runs and shows failures as messages instead of
    /// letting them escape.
    /// </summary>
    public class JALBEREX7443_ApontamentoViewModel : BaseViewModel, IBarCodeReader
    {
        /// <summary>
        /// Services are resolved once, when the view model is built, and shared by every command
        /// for its lifetime.
        /// </summary>
        private readonly IInventarioService InventarioService = DependencyContainer.Get<IInventarioService>();
        private readonly ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();
        private readonly IEnderecoService EnderecoService = DependencyContainer.Get<IEnderecoService>();
        private readonly IImpressaoService ImpressaoService = DependencyContainer.Get<IImpressaoService>();
        private readonly IProducaoService ProducaoService = DependencyContainer.Get<IProducaoService>();

        /// <summary>
        /// Holds the action returned by a failed pallet lookup. ConfirmarLocalEstoque reads it to
        /// choose between inserting the pallet and updating its stock location.
        /// </summary>
        private AcaoRetornoEnum AcaoRetorno;
        /// <summary>
        /// True when the physical count matched the pallet's expected volume. It makes
        /// AtualizarContagem skip the date checks and clear the screen afterwards. It also stops
        /// FinalizarPalete from offering the label print.
        /// </summary>
        private bool FisicoIgual;
        /// <summary>
        /// Set true on every successful pallet lookup and sent with the next save. It is then set
        /// false, so later saves for the same pallet add to the count instead of restarting it.
        /// </summary>
        private bool ReiniciarContagem = true;
        /// <summary>
        /// Items saved for the current pallet, keyed by volume barcode, validity date, production
        /// date and shift. Their summed piece counts become QtVolumeConferido. LimparCampos empties
        /// the list.
        /// </summary>
        private List<InventarioDetalhe> ListaConferido = new List<InventarioDetalhe>();
        /// <summary>
        /// Validity/production/shift combinations for a Volume pallet, as loaded from the server.
        /// Entries added on the device are flagged IsNovaData until they are inserted.
        /// </summary>
        private List<InventarioDetalheVolume> ListaDatasVolume = new List<InventarioDetalheVolume>();

        /// <summary>
        /// Parses scanned text: assigning Text sets IsPalete, IsCaixa and TextValue, which
        /// ProcessarCodigoBarras reads to dispatch.
        /// </summary>
        private BarCodeParser _cb = new BarCodeParser();
        private BarCodeParser CB
        {
            get => _cb;
            set
            {
                if (Equals(_cb, value))
                {
                    return;
                }

                _cb = value;
                RaisePropertyChanged("CB");
            }
        }

        private Inventario _inventario = null;
        public Inventario Inventario
        {
            get => _inventario;
            set
            {
                if (Equals(_inventario, value))
                {
                    return;
                }

                _inventario = value;
                RaisePropertyChanged("Inventario");
            }
        }

        private InventarioDetalhe _invDetalhe = null;
        public InventarioDetalhe InvDetalhe
        {
            get => _invDetalhe;
            set
            {
                if (Equals(_invDetalhe, value))
                {
                    return;
                }

                _invDetalhe = value;
                RaisePropertyChanged("InvDetalhe");
            }
        }

        private string _codigoBarras = null;
        public string CodigoBarras
        {
            get => _codigoBarras;
            set
            {
                if (string.Equals(_codigoBarras, value))
                {
                    return;
                }

                _codigoBarras = value;
                RaisePropertyChanged("CodigoBarras");
            }
        }

        private string _cdBarraPalete = null;
        public string CdBarraPalete
        {
            get => _cdBarraPalete;
            set
            {
                if (string.Equals(_cdBarraPalete, value))
                {
                    return;
                }

                _cdBarraPalete = value;
                RaisePropertyChanged("CdBarraPalete");
            }
        }

        private string _cdBarraVolume = null;
        public string CdBarraVolume
        {
            get => _cdBarraVolume;
            set
            {
                if (string.Equals(_cdBarraVolume, value))
                {
                    return;
                }

                _cdBarraVolume = value;
                RaisePropertyChanged("CdBarraVolume");
            }
        }

        private InventarioDetalhe _invDetPalete = null;
        public InventarioDetalhe InvDetPalete
        {
            get => _invDetPalete;
            set
            {
                if (Equals(_invDetPalete, value))
                {
                    return;
                }

                _invDetPalete = value;
                RaisePropertyChanged("InvDetPalete");
            }
        }

        /// <summary>
        /// Chambers that belong to the inventory, loaded by OnShow. An empty list when no inventory
        /// is set.
        /// </summary>
        private List<EstocagemFisica> _camaras = null;
        public List<EstocagemFisica> Camaras
        {
            get => _camaras;
            set
            {
                if (Equals(Camaras, value))
                {
                    return;
                }

                _camaras = value;
                RaisePropertyChanged("Camaras");
            }
        }

        private EstocagemFisica _camara = null;
        public EstocagemFisica Camara
        {
            get => _camara;
            set
            {
                if (Equals(_camara, value))
                {
                    return;
                }

                _camara = value;
                RaisePropertyChanged("Camara");
            }
        }

        private Rua _rua = null;
        public Rua Rua
        {
            get => _rua;
            set
            {
                if (Equals(_rua, value))
                {
                    return;
                }

                _rua = value;
                RaisePropertyChanged("Rua");
            }
        }

        private Box _box = null;
        public Box Box
        {
            get => _box;
            set
            {
                if (Equals(_box, value))
                {
                    return;
                }

                _box = value;
                RaisePropertyChanged("Box");
            }
        }

        private Posicao _posicao = null;
        public Posicao Posicao
        {
            get => _posicao;
            set
            {
                if (Equals(_posicao, value))
                {
                    return;
                }

                _posicao = value;
                RaisePropertyChanged("Posicao");
            }
        }

        private string _siglaRua = null;
        public string SiglaRua
        {
            get => _siglaRua;
            set
            {
                if (string.Equals(_siglaRua, value))
                {
                    return;
                }

                _siglaRua = value;
                RaisePropertyChanged("SiglaRua");
            }
        }

        private string _siglaBox = null;
        public string SiglaBox
        {
            get => _siglaBox;
            set
            {
                if (string.Equals(_siglaBox, value))
                {
                    return;
                }

                _siglaBox = value;
                RaisePropertyChanged("SiglaBox");
            }
        }

        private string _siglaPosicao = null;
        public string SiglaPosicao
        {
            get => _siglaPosicao;
            set
            {
                if (string.Equals(_siglaPosicao, value))
                {
                    return;
                }

                _siglaPosicao = value;
                RaisePropertyChanged("SiglaPosicao");
            }
        }

        private string _cdBarraPosicao = null;
        public string CdBarraPosicao
        {
            get => _cdBarraPosicao;
            set
            {
                if (string.Equals(_cdBarraPosicao, value))
                {
                    return;
                }

                _cdBarraPosicao = value;
                RaisePropertyChanged("CdBarraPosicao");
            }
        }

        /// <summary>
        /// Volume count typed by the operator. ValidarVolumeFisico compares it with the pallet's
        /// expected volume.
        /// </summary>
        private int? _qtVolumeFisico = null;
        public int? QtVolumeFisico
        {
            get => _qtVolumeFisico;
            set
            {
                if ((_qtVolumeFisico) == (value))
                {
                    return;
                }

                _qtVolumeFisico = value;
                RaisePropertyChanged("QtVolumeFisico");
            }
        }

        /// <summary>
        /// Volume confirmed so far for the current pallet. It is set directly on zero or full
        /// matches, and from the ListaConferido sum otherwise.
        /// </summary>
        private int? _qtVolumeConferido = null;
        public int? QtVolumeConferido
        {
            get => _qtVolumeConferido;
            set
            {
                if ((_qtVolumeConferido) == (value))
                {
                    return;
                }

                _qtVolumeConferido = value;
                RaisePropertyChanged("QtVolumeConferido");
            }
        }

        /// <summary>
        /// Validity dates offered for a Volume pallet. The first entry holds DateTime.MinValue and
        /// means nothing is selected. The last holds DateTime.MaxValue and means a new date pair is
        /// to be entered.
        /// </summary>
        private List<InventarioDetalheVolume> _listaAbateVolume = null;
        public List<InventarioDetalheVolume> ListaAbateVolume
        {
            get => _listaAbateVolume;
            set
            {
                if (Equals(ListaAbateVolume, value))
                {
                    return;
                }

                _listaAbateVolume = value;
                RaisePropertyChanged("ListaAbateVolume");
            }
        }

        private InventarioDetalheVolume _abateVolume = null;
        public InventarioDetalheVolume AbateVolume
        {
            get => _abateVolume;
            set
            {
                if (Equals(_abateVolume, value))
                {
                    return;
                }

                _abateVolume = value;
                RaisePropertyChanged("AbateVolume");
            }
        }

        /// <summary>
        /// Production dates that exist for the selected validity date. It is reset to null whenever
        /// a different validity date is picked.
        /// </summary>
        private List<InventarioDetalheVolume> _listaProducaoVolume = null;
        public List<InventarioDetalheVolume> ListaProducaoVolume
        {
            get => _listaProducaoVolume;
            set
            {
                if (Equals(ListaProducaoVolume, value))
                {
                    return;
                }

                _listaProducaoVolume = value;
                RaisePropertyChanged("ListaProducaoVolume");
            }
        }

        private InventarioDetalheVolume _producaoVolume = null;
        public InventarioDetalheVolume ProducaoVolume
        {
            get => _producaoVolume;
            set
            {
                if (Equals(_producaoVolume, value))
                {
                    return;
                }

                _producaoVolume = value;
                RaisePropertyChanged("ProducaoVolume");
            }
        }

        private int? _cdTurnoVolume = null;
        public int? CdTurnoVolume
        {
            get => _cdTurnoVolume;
            set
            {
                if ((_cdTurnoVolume) == (value))
                {
                    return;
                }

                _cdTurnoVolume = value;
                RaisePropertyChanged("CdTurnoVolume");
            }
        }

        private int? _qtCaixaVolume = null;
        public int? QtCaixaVolume
        {
            get => _qtCaixaVolume;
            set
            {
                if ((_qtCaixaVolume) == (value))
                {
                    return;
                }

                _qtCaixaVolume = value;
                RaisePropertyChanged("QtCaixaVolume");
            }
        }

        private decimal? _qtPesoVolume = null;
        public decimal? QtPesoVolume
        {
            get => _qtPesoVolume;
            set
            {
                if ((_qtPesoVolume) == (value))
                {
                    return;
                }

                _qtPesoVolume = value;
                RaisePropertyChanged("QtPesoVolume");
            }
        }

        /// <summary>
        /// Defaults to the server's current date in OnShow. It is used only when a new date pair is
        /// added.
        /// </summary>
        private DateTime? _dtNovaAbate = null;
        public DateTime? DtNovaAbate
        {
            get => _dtNovaAbate;
            set
            {
                if ((_dtNovaAbate) == (value))
                {
                    return;
                }

                _dtNovaAbate = value;
                RaisePropertyChanged("DtNovaAbate");
            }
        }

        private DateTime? _dtNovaProducao = null;
        public DateTime? DtNovaProducao
        {
            get => _dtNovaProducao;
            set
            {
                if ((_dtNovaProducao) == (value))
                {
                    return;
                }

                _dtNovaProducao = value;
                RaisePropertyChanged("DtNovaProducao");
            }
        }

        /// <summary>
        /// Destination stock locations, loaded only once, the first time a pallet lookup asks for
        /// one.
        /// </summary>
        private List<LocalEstoque> _localEstoque = null;
        public List<LocalEstoque> LocaisEstoque
        {
            get => _localEstoque;
            set
            {
                if (Equals(LocaisEstoque, value))
                {
                    return;
                }

                _localEstoque = value;
                RaisePropertyChanged("LocaisEstoque");
            }
        }

        private LocalEstoque _localEstoqueSelecionado = null;
        public LocalEstoque LocalEstoque
        {
            get => _localEstoqueSelecionado;
            set
            {
                if (Equals(_localEstoqueSelecionado, value))
                {
                    return;
                }

                _localEstoqueSelecionado = value;
                RaisePropertyChanged("LocalEstoque");
            }
        }

        /// <summary>
        /// Gates every address input: ValidarRua, ValidarBox, ValidarPosicao and ValidarCbPosicao
        /// return at once while this is false. ValidarSituacao sets it per pallet, and a save
        /// clears it.
        /// </summary>
        private bool _isEnderecoEnabled = false;
        public bool IsEnderecoEnabled
        {
            get => _isEnderecoEnabled;
            set
            {
                if (_isEnderecoEnabled == value)
                {
                    return;
                }

                _isEnderecoEnabled = value;
                RaisePropertyChanged("IsEnderecoEnabled");
            }
        }

        /// <summary>
        /// Enabled only once a pallet has been released for inventory. It is disabled again after
        /// any save, so the count cannot change mid-pallet.
        /// </summary>
        private bool _isQtVolumeFisicoEnabled = false;
        public bool IsQtVolumeFisicoEnabled
        {
            get => _isQtVolumeFisicoEnabled;
            set
            {
                if (_isQtVolumeFisicoEnabled == value)
                {
                    return;
                }

                _isQtVolumeFisicoEnabled = value;
                RaisePropertyChanged("IsQtVolumeFisicoEnabled");
            }
        }

        /// <summary>
        /// Copied from the chosen chamber's IdMostrarBipEndereco flag. It also lets an unrecognised
        /// scan be treated as a position barcode.
        /// </summary>
        private bool _isCbEnderecoVisible = false;
        public bool IsCbEnderecoVisible
        {
            get => _isCbEnderecoVisible;
            set
            {
                if (_isCbEnderecoVisible == value)
                {
                    return;
                }

                _isCbEnderecoVisible = value;
                RaisePropertyChanged("IsCbEnderecoVisible");
            }
        }

        /// <summary>
        /// Hidden for pallets of Ganho origin, which only allow an address change.
        /// </summary>
        private bool _isQuantidadeVisible = false;
        public bool IsQuantidadeVisible
        {
            get => _isQuantidadeVisible;
            set
            {
                if (_isQuantidadeVisible == value)
                {
                    return;
                }

                _isQuantidadeVisible = value;
                RaisePropertyChanged("IsQuantidadeVisible");
            }
        }

        private bool _isVolumeVisible = false;
        public bool IsVolumeVisible
        {
            get => _isVolumeVisible;
            set
            {
                if (_isVolumeVisible == value)
                {
                    return;
                }

                _isVolumeVisible = value;
                RaisePropertyChanged("IsVolumeVisible");
            }
        }

        private bool _isNovaDataVisible = false;
        public bool IsNovaDataVisible
        {
            get => _isNovaDataVisible;
            set
            {
                if (_isNovaDataVisible == value)
                {
                    return;
                }

                _isNovaDataVisible = value;
                RaisePropertyChanged("IsNovaDataVisible");
            }
        }

        /// <summary>
        /// When true, a box scan is counted into the current pallet instead of being treated as a
        /// lookup of the box's own pallet.
        /// </summary>
        private bool _isCaixaVisible = false;
        public bool IsCaixaVisible
        {
            get => _isCaixaVisible;
            set
            {
                if (_isCaixaVisible == value)
                {
                    return;
                }

                _isCaixaVisible = value;
                RaisePropertyChanged("IsCaixaVisible");
            }
        }

        /// <summary>
        /// Shown when a pallet lookup requires a stock location before the pallet can be counted.
        /// </summary>
        private bool _isLocalEstoquePaleteVisible = false;
        public bool IsLocalEstoquePaleteVisible
        {
            get => _isLocalEstoquePaleteVisible;
            set
            {
                if (_isLocalEstoquePaleteVisible == value)
                {
                    return;
                }

                _isLocalEstoquePaleteVisible = value;
                RaisePropertyChanged("IsLocalEstoquePaleteVisible");
            }
        }

        /// <summary>
        /// Shown after the first partial save (box or date) for a pallet, so the operator can close
        /// it.
        /// </summary>
        private bool _isFinalizarPaleteVisible = false;
        public bool IsFinalizarPaleteVisible
        {
            get => _isFinalizarPaleteVisible;
            set
            {
                if (_isFinalizarPaleteVisible == value)
                {
                    return;
                }

                _isFinalizarPaleteVisible = value;
                RaisePropertyChanged("IsFinalizarPaleteVisible");
            }
        }

        /// <summary>
        /// Each property hands a method to GetCommand; the bindings below map screen actions to the
        /// handlers in this class.
        /// </summary>
        public ICommand LerCBCommand => GetCommand(ProcessarCodigoBarras);
        public ICommand SelecionarCamaraCommand => GetCommand(SelecionarCamara);
        public ICommand ValidarRuaCommand => GetCommand(ValidarRua);
        public ICommand ValidarBoxCommand => GetCommand(ValidarBox);
        public ICommand ValidarPosicaoCommand => GetCommand(ValidarPosicao);
        public ICommand ValidarCbPosicaoCommand => GetCommand(ValidarCbPosicao);
        public ICommand ValidarVolumeFisicoCommand => GetCommand(ValidarVolumeFisico);
        public ICommand SelecionarAbateCommand => GetCommand(SelecionarAbate);
        public ICommand ConfirmarVolumeCommand => GetCommand(ConfirmarVolume);
        public ICommand AdicionarDataVolumeCommand => GetCommand(AdicionarDataVolume);
        public ICommand ConfirmarLocalEstoqueCommand => GetCommand(ConfirmarLocalEstoque);
        public ICommand CancelarLocalEstoqueCommand => GetCommand(CancelarLocalEstoque);
        public ICommand FinalizarPaleteCommand => GetCommand(FinalizarPalete);

        /// <summary>
        /// On the first showing only, this loads chambers, makes sure InvDetalhe exists and sets
        /// both new-date fields to today's server date. InvDetalhe must exist before any pallet
        /// lookup, because ConsultarPalete writes the pallet barcode into it.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();
            try
            {
                IsProcessing = true;
                if (IsFirstShow)
                {
                    await CarregarLocalEstocagem();
                    if (InvDetalhe == null)
                    {
                        InvDetalhe = new InventarioDetalhe();
                    }

                    // The date comes from GetDate rather than the device clock; only its date part
                    // is kept, so the later "not after today" checks compare whole days.
                    var dataAtual = await GetDate();
                    DtNovaAbate = DtNovaProducao = dataAtual.Date;
                }
            }
            catch (Exception e)
            {
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Scanner input goes through the same command as typed input. A scan therefore follows the
        /// same precedence and cleanup as a manual entry.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            CodigoBarras = data;
            LerCBCommand.Execute(null);
        }

        /// <summary>
        /// Takes the first filled input, in this order: generic barcode, pallet, box, position. It
        /// turns that input into parsed barcode text and dispatches by type. All four inputs are
        /// cleared in the finally block whether or not processing succeeded, so a failed entry is
        /// never reprocessed.
        /// </summary>
        private async Task ProcessarCodigoBarras()
        {
            try
            {
                try
                {
                    IsProcessing = true;
                    if (!string.IsNullOrEmpty(CodigoBarras))
                    {
                        CB.Text = CodigoBarras;
                    }
                    else if (!string.IsNullOrEmpty(CdBarraPalete))
                    {
                        // A typed pallet or box code goes through RetornarCbSequencial with the
                        // matching barcode type, to produce the text the parser classifies; a
                        // scanned code is used as is.
                        CB.Text = await CbService.RetornarCbSequencial(Inventario.CdEmpresa, Inventario.CdFilial, TipoCodigoBarraEnum.Palete, CdBarraPalete);
                    }
                    else if (!string.IsNullOrEmpty(CdBarraVolume))
                    {
                        CB.Text = await CbService.RetornarCbSequencial(Inventario.CdEmpresa, Inventario.CdFilial, TipoCodigoBarraEnum.Caixa, CdBarraVolume);
                    }
                    else if (!string.IsNullOrEmpty(CdBarraPosicao))
                    {
                        CB.Text = CdBarraPosicao;
                    }
                    else
                    {
                        throw new JALBEREXException("Informe o código de barras.");
                    }

                    // Pallet codes always start a fresh pallet lookup. Box codes depend on screen
                    // state, and any other code is taken as a position only while the chamber
                    // shows position scanning.
                    if (CB.IsPalete)
                    {
                        await ConsultarPalete(CB.TextValue);
                    }
                    else if (CB.IsCaixa)
                    {
                        // A box is treated as a lookup of its own pallet when a pallet code was
                        // also typed or the box-counting field is hidden. Only when box counting
                        // is active and no pallet code was typed is it counted into the current
                        // pallet.
                        if (!string.IsNullOrEmpty(CdBarraPalete) ||
                           !IsCaixaVisible)
                        {
                            await VerificarConferenciaPaletePorCaixa(CB.TextValue);
                        }
                        else if (IsCaixaVisible)
                        {
                            await ConsultarCaixa(CB.TextValue);
                        }
                    }
                    else if (IsCbEnderecoVisible)
                    {
                        await ValidarCbPosicao(CB.TextValue);
                    }
                    else
                    {
                        await DisplayErrorBlock("Código de barras inválido.");
                    }
                }
                catch (Exception e)
                {
                    await DisplayErrorBlock(e);
                }
            }
            finally
            {
                // Clearing happens after success and failure alike, so the next command always
                // starts from empty inputs.
                CodigoBarras = null;
                CdBarraPalete = null;
                CdBarraVolume = null;
                CdBarraPosicao = null;
                IsProcessing = false;
            }
        }

        #region Metodos Enderecamento
        /// <summary>
        /// Changing chamber updates whether position scanning is shown and clears the whole pallet
        /// context, because addresses must belong to the chosen chamber.
        /// </summary>
        private async Task SelecionarCamara()
        {
            try
            {
                IsProcessing = true;
                IsCbEnderecoVisible = Camara?.IdMostrarBipEndereco ?? false;
                LimparCampos();
                await Task.CompletedTask;
            }
            catch (Exception e)
            {
                Rua = null;
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Resolves the street (Rua) from its typed code within the chosen chamber. It needs both a
        /// chamber and a loaded pallet. An empty code, or any failure, leaves Rua null, which later
        /// blocks ValidarBox.
        /// </summary>
        private async Task ValidarRua()
        {
            try
            {
                IsProcessing = true;
                if (!IsEnderecoEnabled)
                {
                    return;
                }

                if (string.IsNullOrEmpty(SiglaRua))
                {
                    Rua = null;
                    return;
                }

                ValidarEstocagemSelecionada();
                ValidarPaleteInformado();
                Rua = await EnderecoService.ConsultarRuaSigla(Inventario.CdEmpresa, Inventario.CdFilial, Camara.Codigo, SiglaRua);
            }
            catch (Exception e)
            {
                Rua = null;
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Resolves the box within the current street. A missing street only raises an alert and
        /// leaves Box untouched. A failed lookup sets Box to null, which blocks ValidarPosicao.
        /// </summary>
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
                if (Rua == null)
                {
                    DisplayMessageAlert("Rua não informada.");
                    return;
                }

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

        /// <summary>
        /// Resolves the position inside chamber, street and box. For a Ganho pallet, the position
        /// is saved at once through Enderecar and nothing else happens. Otherwise the server may
        /// warn about how many pallets the position holds; if the operator declines, Posicao is
        /// cleared.
        /// </summary>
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

                Posicao = await EnderecoService.ConsultarPosicaoSigla(Inventario.CdEmpresa, Inventario.CdFilial, Camara.Codigo, Rua.Codigo, Box.Codigo, SiglaPosicao);
                // True means the Ganho pallet has already been re-addressed and the screen
                // cleared, so the capacity check below must not run against the cleared state.
                if (await VerificarTrocaPosicaoGanho())
                {
                    return;
                }

                if (Posicao != null &&
                    !await ValidarQuantidadePaletePosicao(Posicao.Codigo, InvDetPalete.CdBarraPalete))
                {
                    throw new JALBEREXException("Operação cancelada.");
                }
            }
            catch (Exception e)
            {
                Posicao = null;
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Command wrapper around the overload below. It shows errors and always clears the typed
        /// position barcode.
        /// </summary>
        private async Task ValidarCbPosicao()
        {
            try
            {
                IsProcessing = true;
                await ValidarCbPosicao(CdBarraPosicao);
            }
            catch (Exception e)
            {
                DisplayError(e);
            }
            finally
            {
                CdBarraPosicao = null;
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Example with an expected volume of 40, when QtContagemPalete is 1 and
        /// QtPecasVolumeContagem1 is 40. Entering 40 saves the whole pallet. Entering 0 asks for
        /// confirmation and saves a zero count. Entering 35 opens box or date conferencing. A null
        /// entry or a negative number is rejected before any save.
        /// </summary>
        private async Task ValidarVolumeFisico()
        {
            try
            {
                IsProcessing = true;
                if (!(QtVolumeFisico is int volInformado))
                {
                    throw new JALBEREXException("Informe a quantidade de volumes.");
                }

                if (volInformado < 0)
                {
                    throw new JALBEREXException("Volume inválido.");
                }

                // The expected volume is read before the address check, so a missing pallet fails
                // here first.
                int volPalete = ObterVolumeAtualPalete();

                // A position is required only for a non-zero count, and only when addressing is
                // enabled.
                if (volInformado > 0 &&
                    IsEnderecoEnabled)
                {
                    ValidarPosicaoInformada();
                }

                IsCaixaVisible = false;
                IsVolumeVisible = false;

                if (volInformado == 0)
                {
                    if (!await DisplayConfirm("Confirma a quantidade zero?"))
                    {
                        return;
                    }

                    QtVolumeConferido = volInformado;
                    await AtualizarContagemZero();
                }
                else if (volInformado == volPalete)
                {
                    FisicoIgual = true;
                    QtVolumeConferido = volPalete;

                    // A whole-pallet update carries no box data. DateTime.MinValue and zeros mark
                    // the box, date, shift and quantity fields as empty.
                    InvDetalhe.CdBarraVolume = null;
                    InvDetalhe.DtInicioValidade = DateTime.MinValue;
                    InvDetalhe.DtProducao = DateTime.MinValue;
                    InvDetalhe.CdTurno = 0;
                    InvDetalhe.QtPecasVolumeFinal = 0;
                    InvDetalhe.QtPesoLiquidoFinal = 0;

                    await AtualizarContagem();
                }
                else
                {
                    FisicoIgual = false;
                    QtVolumeConferido = null;
                    // Resets the conferred count to null before box or volume entry begins. The
                    // count is then rebuilt from ListaConferido after each save.
                    await ConfigurarTipoConferencia();
                }
            }
            catch (Exception e)
            {
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        #endregion

        #region Metodos Volume

        /// <summary>
        /// Reacts to a validity-date choice. The MinValue placeholder selects nothing. The MaxValue
        /// entry opens the new-date inputs. Any real date loads its production dates.
        /// </summary>
        private async Task SelecionarAbate()
        {
            try
            {
                IsProcessing = true;
                if (!IsVolumeVisible)
                {
                    return;
                }

                IsNovaDataVisible = false;
                ListaProducaoVolume = null;
                if (AbateVolume == null ||
                    AbateVolume.DtInicioValidade == DateTime.MinValue)
                {
                    return;
                }
                else if (AbateVolume.DtInicioValidade == DateTime.MaxValue)
                {
                    IsNovaDataVisible = true;
                }
                else
                {
                    PopularDataProducaoVolume(AbateVolume.DtInicioValidade);
                }

                await Task.CompletedTask;
            }
            catch (Exception e)
            {
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Saves the selected date/shift/quantity for a Volume pallet. It is ignored while the
        /// new-date panel is open, so a half-entered date cannot be saved.
        /// </summary>
        private async Task ConfirmarVolume()
        {
            try
            {
                IsProcessing = true;
                if (IsNovaDataVisible ||
                   !IsVolumeVisible)
                {
                    return;
                }

                await AtualizarContagem();
            }
            catch (Exception e)
            {
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Adds a validity/production pair that does not yet exist for the pallet. Both dates must
        /// be filled and not later than the server's today, and validity may not be after
        /// production. The pair is added only locally, then selected in both lists so the operator
        /// can enter shift and quantity.
        /// </summary>
        private async Task AdicionarDataVolume()
        {
            try
            {
                IsProcessing = true;
                if (!IsNovaDataVisible)
                {
                    return;
                }

                if (!DtNovaAbate.HasValue)
                {
                    throw new JALBEREXException("Informe a data de abate.");
                }
                if (!DtNovaProducao.HasValue)
                {
                    throw new JALBEREXException("Informe a data de produção.");
                }

                // Taking the date part of the server time means a date equal to today passes the
                // check, and only tomorrow or later is rejected.
                var dataAtual = await GetDate();
                dataAtual = dataAtual.Date;
                if (DtNovaAbate > dataAtual)
                {
                    throw new JALBEREXException("Data de abate não pode ser maior que " + DateToString(dataAtual));
                }
                if (DtNovaProducao > dataAtual)
                {
                    throw new JALBEREXException("Data de produção não pode ser maior que " + DateToString(dataAtual));
                }
                if (DtNovaAbate > DtNovaProducao)
                {
                    throw new JALBEREXException("Data abate não pode ser maior que a data da produção.");
                }
                else if (ListaDatasVolume.Any(w => w.DtInicioValidade.Date == DtNovaAbate && w.DtProducao.Date == DtNovaProducao))
                {
                    throw new JALBEREXException("Data já existente.");
                }

                // The local entry is created with shift 1. AtualizarContagem later calls the
                // helper again with the shift actually chosen.
                var novaData = AdicionarDataVolume(DtNovaAbate.Value, DtNovaProducao.Value, 1);

                // Rebuilding the validity list resets AbateVolume to the placeholder. The new
                // entry is then found by its date and reselected, and its production date is
                // selected the same way.
                PopularDataAbateVolume();
                AbateVolume = ListaAbateVolume.Find(x => x.DtInicioValidade == novaData.DtInicioValidade);
                PopularDataProducaoVolume(AbateVolume.DtInicioValidade);
                ProducaoVolume = ListaProducaoVolume.Find(x => x.DtProducao == novaData.DtProducao);

                IsNovaDataVisible = false;
            }
            catch (Exception e)
            {
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        #endregion

        #region Metodos Palete

        /// <summary>
        /// Completes a lookup that needed a stock location. Depending on AcaoRetorno, the pallet is
        /// either inserted into the inventory or its location is updated. After that, the lookup is
        /// repeated so counting can start.
        /// </summary>
        private async Task ConfirmarLocalEstoque()
        {
            try
            {
                IsProcessing = true;

                if (!IsLocalEstoquePaleteVisible)
                {
                    return;
                }

                if (LocalEstoque == null)
                {
                    throw new JALBEREXException("Informe o local de estoque.");
                }

                if (AcaoRetorno == AcaoRetornoEnum.LocalEstoqueDestinoPalete)
                {
                    await InventarioService.InserirPalete(Inventario.CdEmpresa, Inventario.CdFilial, Inventario.Codigo, InvDetalhe.CdBarraPalete, UsuarioAtual.CdUsuario, LocalEstoque.Codigo, LocalEstoque.CdSublocalEstoque);
                }
                else if (AcaoRetorno == AcaoRetornoEnum.LocalEstoqueInformarParaPalete)
                {
                    await InventarioService.AtualizarLocalEstoquePalete(Inventario.CdEmpresa, Inventario.CdFilial, Inventario.Codigo, InvDetalhe.CdBarraPalete, UsuarioAtual.CdUsuario, LocalEstoque.Codigo, LocalEstoque.CdSublocalEstoque);
                }

                IsLocalEstoquePaleteVisible = false;
                // The repeated lookup clears the screen and reloads the pallet; if the server
                // still refuses, the location panel can appear again.
                await ConsultarPalete(InvDetalhe.CdBarraPalete);
            }
            catch (Exception e)
            {
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Only hides the location panel; the pallet stays unloaded, because the failed lookup
        /// never set InvDetPalete.
        /// </summary>
        private async Task CancelarLocalEstoque()
        {
            try
            {
                IsProcessing = true;

                if (!IsLocalEstoquePaleteVisible)
                {
                    return;
                }

                IsLocalEstoquePaleteVisible = false;
                await Task.CompletedTask;
            }
            catch (Exception e)
            {
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        #endregion

        /// <summary>
        /// Closes the current pallet. With a positive count, the operator must confirm when the
        /// conferred volume is lower than the count. When counting was partial, a pallet label can
        /// be printed. Declining the first prompt keeps the pallet open; otherwise all fields are
        /// cleared.
        /// </summary>
        private async Task FinalizarPalete()
        {
            try
            {
                IsProcessing = true;
                // A missing count is read as 0, which skips both prompts and only clears the
                // screen.
                int volInformado = QtVolumeFisico.GetValueOrDefault();
                if (volInformado > 0)
                {
                    if (QtVolumeConferido.GetValueOrDefault() < volInformado &&
                        !await DisplayConfirm("Volume conferido menor que o informado. Confirma?"))
                    {
                        return;
                    }
                    else if (!FisicoIgual)
                    {
                        if (await DisplayConfirm("Deseja imprimir a etiqueta do palete?"))
                        {
                            await ImpressaoService.ImprimirEtiquetaPaleteInventario(InvDetPalete.CdBarraPalete, PlataformaAtual.Codigo, Inventario.Codigo);
                            DisplayMessageSuccess();
                        }
                    }
                }

                LimparCampos();
            }
            catch (Exception e)
            {
                DisplayError(e);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Navigation entry point. The inventory is set before the page is pushed, because OnShow
        /// needs it to load chambers.
        /// </summary>
        public static async Task Open(Inventario inventario)
        {
            var vm = NavigationService.GetViewModel<JALBEREX7443_ApontamentoViewModel>();
            vm.Inventario = inventario;
            await NavigationService.PushAsync(vm);
        }

        #region Metodos Privados

        /// <summary>
        /// Throws rather than returning false, so callers stop at the first missing prerequisite
        /// and their catch shows the message.
        /// </summary>
        private void ValidarEstocagemSelecionada()
        {
            if (Camara == null)
            {
                throw new JALBEREXException("Local de estocagem não informado.");
            }
        }

        private void ValidarPaleteInformado()
        {
            if (InvDetPalete == null)
            {
                throw new JALBEREXException("Palete não informado.");
            }
        }

        private void ValidarPosicaoInformada()
        {
            if (Posicao == null)
            {
                throw new JALBEREXException("Informe o endereço.");
            }
        }

        /// <summary>
        /// With no inventory an empty list is used, so bindings never see null.
        /// </summary>
        private async Task CarregarLocalEstocagem()
        {
            if (Inventario != null)
            {
                Camaras = await InventarioService.ListarCamaras(Inventario.CdEmpresa, Inventario.CdFilial, Inventario.Codigo);
            }
            else
            {
                Camaras = new List<EstocagemFisica>();
            }
        }

        /// <summary>
        /// Clears the screen, then records the pallet barcode in InvDetalhe before checking the
        /// chamber and calling the server. The barcode is therefore there even when the lookup
        /// fails, and ConfirmarLocalEstoque relies on that. On success the pallet is shown, alerts
        /// are raised and counting is reset; on failure only the server message is shown.
        /// </summary>
        private async Task ConsultarPalete(string cdBarraPalete)
        {
            LimparCampos();
            InvDetalhe.CdBarraPalete = cdBarraPalete;
            ValidarEstocagemSelecionada();
            var result = await ObterDetalhePalete(cdBarraPalete);
            if (result.Success)
            {
                InvDetPalete = result.Data;
                await ValidarPaleteInventariado();
                ValidarSituacao();
                ReiniciarContagem = true;
            }
            else
            {
                DisplayMessageAlert(result.Message);
            }
        }

        /// <summary>
        /// Asks the server for the pallet's inventory record for the current user. When the answer
        /// says a stock location is needed, the action is remembered, the location panel is opened
        /// and the location list is loaded.
        /// </summary>
        private async Task<Result<InventarioDetalhe>> ObterDetalhePalete(string cdBarraPalete)
        {
            var invDetalhe = new InventarioDetalhe
            {
                CdEmpresa = Inventario.CdEmpresa,
                CdFilial = Inventario.CdFilial,
                CdInventario = Inventario.Codigo,
                CdBarraPalete = cdBarraPalete,
                CdUsuario = UsuarioAtual.CdUsuario
            };
            var result = await InventarioService.ObterDetalhePalete(invDetalhe);
            if (!result.Success)
            {
                AcaoRetorno = result.Action;
                if (result.Action == AcaoRetornoEnum.LocalEstoqueDestinoPalete ||
                    result.Action == AcaoRetornoEnum.LocalEstoqueInformarParaPalete)
                {
                    IsLocalEstoquePaleteVisible = true;
                    await CarregarLocalEstoquePalete();
                }
            }

            return result;
        }

        /// <summary>
        /// Average net weight per piece, used to estimate the weight of a counted volume. It uses
        /// the initial figures when there are initial pieces, otherwise the final ones. For
        /// example, 200 over 40 pieces gives 5. Variable-weight pallets, and pallets with no
        /// pieces, return 0.
        /// </summary>
        private decimal ObterPesoMedioPalete()
        {
            if (InvDetPalete.TipoPeso != TipoPesoEnum.PesoVariavel)
            {
                if (InvDetPalete.QtPecasVolumeInicial > 0)
                {
                    return InvDetPalete.QtPesoLiquidoInicial / InvDetPalete.QtPecasVolumeInicial;
                }
                else if (InvDetPalete.QtPecasVolumeFinal > 0)
                {
                    return InvDetPalete.QtPesoLiquidoFinal / InvDetPalete.QtPecasVolumeFinal;
                }
            }

            return 0;
        }

        /// <summary>
        /// Loads the pallet's stored position, when its code is above zero, and fills the street,
        /// box and position fields from it.
        /// </summary>
        private async Task ObterEnderecoPalete()
        {
            if (InvDetPalete.CdEstocagemPosicao > 0)
            {
                Posicao = await EnderecoService.ObterPosicao(Inventario.CdEmpresa, Inventario.CdFilial, InvDetPalete.CdEstocagemPosicao);
                AtualizarSiglasEndereco(Posicao);
            }
        }

        /// <summary>
        /// Only warns; it never blocks. Ganho pallets are told they allow only an address change,
        /// and pallets that already have a final count are told a new count cancels the previous
        /// one.
        /// </summary>
        private async Task ValidarPaleteInventariado()
        {
            if (InvDetPalete.Origem == InventarioDetalheOrigemEnum.Ganho)
            {
                DisplayAlert($"Pelete gerado como ganho.{Environment.NewLine}Permite apenas troca de endereço.");
            }
            else if (InvDetPalete.QtPecasVolumeFinal > 0)
            {
                DisplayAlert($"Palete já inventariado na posição {Posicao?.DsEndereco ?? string.Empty}. {Environment.NewLine}Se efetuar nova conferência, a conferência anterior será cancelada.");
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Decides what the operator may edit for the loaded pallet. A pallet not released for
        /// inventory locks everything. A pallet with CdLocalEstoque 360 can be counted but not
        /// addressed. Otherwise addressing follows the inventory's IdAtualizaPosicaoFisica flag,
        /// and only a value of 1 enables it.
        /// </summary>
        private void ValidarSituacao()
        {
            IsQuantidadeVisible = InvDetPalete.Origem != InventarioDetalheOrigemEnum.Ganho;
            if (InvDetPalete.IdInventariar == 0)
            {
                IsEnderecoEnabled = false;
                IsQtVolumeFisicoEnabled = false;
                DisplayMessageAlert("Palete não está liberado para o inventário.");
                return;
            }

            IsQtVolumeFisicoEnabled = true;
            AtualizarSiglasEndereco(null);
            CdBarraPosicao = null;

            if (InvDetPalete.CdLocalEstoque == 360)
            {
                IsEnderecoEnabled = false;
                DisplayMessageAlert("Palete no local 360 não poderá ser endereçado.");
                return;
            }

            if (Inventario.IdAtualizaPosicaoFisica == 1)
            {
                IsEnderecoEnabled = true;
            }
            else
            {
                IsEnderecoEnabled = false;
            }
        }

        /// <summary>
        /// Resolves a position barcode, which must belong to the chosen chamber. The address fields
        /// are filled from it. Ganho pallets are re-addressed at once; other pallets may get a
        /// capacity warning from the server.
        /// </summary>
        private async Task ValidarCbPosicao(string cdBarraPosicao)
        {
            try
            {
                if (!IsEnderecoEnabled)
                {
                    return;
                }

                if (string.IsNullOrEmpty(cdBarraPosicao))
                {
                    Posicao = null;
                    return;
                }

                ValidarEstocagemSelecionada();
                ValidarPaleteInformado();
                var posicao = await EnderecoService.ObterPosicaoCB(Inventario.CdEmpresa, Inventario.CdFilial, cdBarraPosicao);
                if (posicao == null)
                {
                    throw new JALBEREXException("Posição não encontrada.");
                }
                else if (posicao.CdLocalEstocagem != Camara.Codigo)
                {
                    throw new JALBEREXException("Posição não pertence a câmara informada.");
                }

                Posicao = posicao;
                AtualizarSiglasEndereco(Posicao);
                if (await VerificarTrocaPosicaoGanho())
                {
                    return;
                }

                if (Posicao != null &&
                    !await ValidarQuantidadePaletePosicao(Posicao.Codigo, InvDetPalete.CdBarraPalete))
                {
                    throw new JALBEREXException("Operação cancelada.");
                }
            }
            catch
            {
                Posicao = null;
                throw;
            }
        }

        /// <summary>
        /// Builds lightweight Rua and Box objects from the position's own codes, so ValidarBox and
        /// ValidarPosicao can continue from a scanned position. A null position clears all address
        /// fields.
        /// </summary>
        private void AtualizarSiglasEndereco(Posicao posicao)
        {
            if (posicao != null)
            {
                Rua = new Rua { Codigo = posicao.CdEstocagemRua, DsSigla = posicao.DsSiglaRua };
                Box = new Box { Codigo = posicao.CdEstocagemBox, DsSigla = posicao.DsSiglaBox };
            }
            else
            {
                Rua = null;
                Box = null;
            }

            SiglaRua = posicao?.DsSiglaRua;
            SiglaBox = posicao?.DsSiglaBox;
            SiglaPosicao = posicao?.DsSigla;
        }

        /// <summary>
        /// Returns true only after a Ganho pallet has been re-addressed; any failure in Enderecar
        /// propagates to the caller.
        /// </summary>
        private async Task<bool> VerificarTrocaPosicaoGanho()
        {
            if (InvDetPalete.Origem == InventarioDetalheOrigemEnum.Ganho)
            {
                await Enderecar();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Saves a new position for the pallet without recording a count. The server's capacity
        /// warning must be confirmed first, and the screen is cleared after saving.
        /// </summary>
        private async Task Enderecar()
        {
            ValidarPaleteInformado();
            ValidarPosicaoInformada();
            if (!await ValidarQuantidadePaletePosicao(Posicao.Codigo, InvDetPalete.CdBarraPalete))
            {
                throw new JALBEREXException("Operação cancelada.");
            }

            await InventarioService.AtualizarEstocagemPosicao(Inventario.CdEmpresa, Inventario.CdFilial, Inventario.Codigo, InvDetPalete.CdBarraPalete, Posicao.Codigo, UsuarioAtual.CdUsuario);
            DisplayMessageSuccess();
            LimparCampos();
        }

        /// <summary>
        /// Resets per-pallet state and every panel. Camara, InvDetalhe, ListaDatasVolume and
        /// ReiniciarContagem are left as they are, so the chamber choice survives between pallets.
        /// </summary>
        private void LimparCampos()
        {
            InvDetPalete = null;
            Posicao = null;
            CdBarraPosicao = null;
            AtualizarSiglasEndereco(null);
            QtVolumeFisico = null;
            QtVolumeConferido = null;
            ListaConferido.Clear();
            CdBarraVolume = null;
            IsQuantidadeVisible = false;
            IsCaixaVisible = false;
            IsVolumeVisible = false;
            IsNovaDataVisible = false;
            IsLocalEstoquePaleteVisible = false;
            IsFinalizarPaleteVisible = false;
        }

        /// <summary>
        /// Formats dates day-first for user messages.
        /// </summary>
        private string DateToString(DateTime dt)
        {
            return dt.ToString("dd/MM/yyyy");
        }

        /// <summary>
        /// The expected volume comes from the latest completed count (1 to 3), falling back to the
        /// initial volume. For example, QtContagemPalete 2 returns QtPecasVolumeContagem2, and 0
        /// returns QtPecasVolumeInicial.
        /// </summary>
        private int ObterVolumeAtualPalete()
        {
            int volPalete = InvDetPalete.QtPecasVolumeInicial;
            if (InvDetPalete.QtContagemPalete == 1)
            {
                volPalete = InvDetPalete.QtPecasVolumeContagem1;
            }
            else if (InvDetPalete.QtContagemPalete == 2)
            {
                volPalete = InvDetPalete.QtPecasVolumeContagem2;
            }
            else if (InvDetPalete.QtContagemPalete == 3)
            {
                volPalete = InvDetPalete.QtPecasVolumeContagem3;
            }

            return volPalete;
        }

        /// <summary>
        /// Caixa pallets wait for box scans. Volume pallets load their dates and show the date
        /// inputs. Any other type shows neither panel.
        /// </summary>
        private async Task ConfigurarTipoConferencia()
        {
            IsCaixaVisible = false;
            IsVolumeVisible = false;
            switch (InvDetPalete.TipoPalete)
            {
                case TipoPaleteEnum.Caixa:
                    IsCaixaVisible = true;
                    break;
                case TipoPaleteEnum.Volume:
                    IsVolumeVisible = true;
                    await ConfigurarConferenciaVolume();
                    break;
            }
        }

        /// <summary>
        /// Sends the next count number with zero volume, then clears the screen, because nothing
        /// more can be counted on an empty pallet.
        /// </summary>
        private async Task AtualizarContagemZero()
        {
            var invDet = new InventarioDetalhe
            {
                CdEmpresa = Inventario.CdEmpresa,
                CdFilial = Inventario.CdFilial,
                CdInventario = Inventario.Codigo,
                CdBarraPalete = InvDetalhe.CdBarraPalete,
                CdUsuario = UsuarioAtual.CdUsuario,
                QtContagemPalete = ObterContagemPalete()
            };

            await InventarioService.AtualizarContagemZero(invDet);
            DisplayMessageSuccess();
            LimparCampos();
        }

        /// <summary>
        /// Saves one count step. For a full match it saves the whole pallet. Otherwise it saves one
        /// box or one date/shift quantity, then updates the running total and shows the finish
        /// button. In every case that gets past the checks, addressing and count entry are locked
        /// and ReiniciarContagem is cleared afterwards.
        /// </summary>
        private async Task AtualizarContagem()
        {
            if (!ValidarParametros())
            {
                return;
            }

            // The position is the one on screen, or the pallet's stored position when none was
            // chosen. The count number is the next one, capped at 3.
            var invDet = new InventarioDetalhe
            {
                CdEmpresa = Inventario.CdEmpresa,
                CdFilial = Inventario.CdFilial,
                CdInventario = Inventario.Codigo,
                CdBarraPalete = InvDetalhe.CdBarraPalete,
                CdBarraVolume = InvDetalhe.CdBarraVolume,
                DtInicioValidade = InvDetalhe.DtInicioValidade,
                DtProducao = InvDetalhe.DtProducao,
                CdTurno = InvDetalhe.CdTurno,
                QtPecasVolumeFinal = InvDetalhe.QtPecasVolumeFinal,
                QtPesoLiquidoFinal = InvDetalhe.QtPesoLiquidoFinal,
                CdEstocagemPosicao = Posicao?.Codigo ?? InvDetPalete.CdEstocagemPosicao,
                QtContagemPalete = ObterContagemPalete(),
                ReiniciarContagem = ReiniciarContagem,
                CdUsuario = UsuarioAtual.CdUsuario
            };

            if (InvDetPalete.TipoPalete == TipoPaleteEnum.Volume)
            {
                var _dataSelecionada = new InventarioDetalheVolume { IsNovaData = false };
                // Partial Volume saves need a real validity date, a production date, a shift above
                // 0 and a quantity. Each missing one alerts and returns without saving.
                if (!FisicoIgual)
                {
                    if (AbateVolume == null ||
                        AbateVolume.DtInicioValidade == DateTime.MinValue ||
                        AbateVolume.DtInicioValidade == DateTime.MaxValue)
                    {
                        DisplayMessageAlert("Informe a data de abate.");
                        return;
                    }
                    else if (ProducaoVolume == null)
                    {
                        DisplayMessageAlert("Informe a data de produção.");
                        return;
                    }
                    else if (!CdTurnoVolume.HasValue || CdTurnoVolume.Value <= 0)
                    {
                        DisplayMessageAlert("Informe o turno.");
                        return;
                    }
                    else if (!QtCaixaVolume.HasValue)
                    {
                        DisplayMessageAlert("Informe a quantidade de volumes.");
                        return;
                    }

                    // Finds or creates the local entry for the chosen date pair and shift. A new
                    // combination comes back flagged IsNovaData and is inserted rather than
                    // updated.
                    _dataSelecionada = AdicionarDataVolume(ProducaoVolume.DtInicioValidade, ProducaoVolume.DtProducao, CdTurnoVolume.Value);
                    invDet.DtInicioValidade = _dataSelecionada.DtInicioValidade;
                    invDet.DtProducao = _dataSelecionada.DtProducao;
                    invDet.CdTurno = _dataSelecionada.CdTurno;
                    invDet.QtPecasVolumeFinal = QtCaixaVolume.Value;
                    // Weight is estimated as quantity times average piece weight; for example, 12
                    // volumes at 5 each gives 60. Variable-weight pallets get 0.
                    invDet.QtPesoLiquidoFinal = invDet.QtPecasVolumeFinal * ObterPesoMedioPalete();
                }

                // Volume pallets have no box barcodes, so the pallet barcode serves as the volume
                // key both for the server and for ListaConferido.
                invDet.CdBarraVolume = invDet.CdBarraPalete;
                if (!_dataSelecionada.IsNovaData)
                {
                    await InventarioService.AtualizarContagem(invDet, FisicoIgual);
                }
                else
                {
                    await InventarioService.InserirVolume(invDet);
                    // After the insert, the local entry is marked as existing and keeps the saved
                    // quantity, so a repeat save for the same date and shift becomes an update.
                    _dataSelecionada.IsNovaData = false;
                    _dataSelecionada.QtVolume = invDet.QtPecasVolumeFinal;
                }
            }
            else if (InvDetPalete.TipoPalete == TipoPaleteEnum.Caixa)
            {
                await InventarioService.AtualizarContagem(invDet, FisicoIgual);
            }
            else
            {
                throw new JALBEREXException("Tipo de palete incorreto.");
            }

            if (FisicoIgual)
            {
                DisplayMessageSuccess();
                LimparCampos();
            }
            else
            {
                if (InvDetPalete.TipoPalete == TipoPaleteEnum.Caixa)
                {
                    DisplayMessageSuccess($"Caixa conferida com sucesso: {InvDetalhe.CdBarraVolume}");
                }
                else
                {
                    // Resets the date inputs to the placeholder so the next date must be chosen
                    // explicitly.
                    AbateVolume = ListaAbateVolume[0];
                    ProducaoVolume = null;
                    CdTurnoVolume = null;
                    QtCaixaVolume = null;
                    QtPesoVolume = null;
                    DisplayMessageSuccess($"Data conferida com sucesso: {DateToString(invDet.DtInicioValidade)}");
                }

                AtualizarQuantidadeConferida(invDet);
                IsFinalizarPaleteVisible = true;
            }

            IsEnderecoEnabled = false;
            IsQtVolumeFisicoEnabled = false;
            ReiniciarContagem = false;
        }

        /// <summary>
        /// Returns false after an alert when the count is missing or not above zero. A missing
        /// position, while addressing is enabled, throws instead.
        /// </summary>
        private bool ValidarParametros()
        {
            if (IsEnderecoEnabled)
            {
                ValidarPosicaoInformada();
            }

            if (!QtVolumeFisico.HasValue)
            {
                DisplayMessageAlert("Informe o volume físico.");
                return false;
            }
            else if (QtVolumeFisico.Value <= 0)
            {
                DisplayMessageAlert("Quantidade deve ser maior que Zero.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Next count number, capped at 3: 0 gives 1, 2 gives 3 and 3 stays 3.
        /// </summary>
        private int ObterContagemPalete()
        {
            int contagemPalete = InvDetPalete.QtContagemPalete + 1;
            if (contagemPalete > 3)
            {
                contagemPalete = 3;
            }

            return contagemPalete;
        }

        /// <summary>
        /// An empty server message means the position has room. Otherwise the operator's answer to
        /// that message decides whether to continue.
        /// </summary>
        private async Task<bool> ValidarQuantidadePaletePosicao(int cdPosicao, string cdBarraPalete)
        {
            var msgAlerta = await InventarioService.ValidarQuantidadePaletePosicao(Inventario.CdEmpresa, Inventario.CdFilial, Inventario.Codigo, cdPosicao, cdBarraPalete);
            return string.IsNullOrEmpty(msgAlerta) || await DisplayConfirm(msgAlerta);
        }

        /// <summary>
        /// A repeated save of the same volume, dates and shift replaces that item's quantity
        /// instead of adding a new item. For example, saving 10 and then 12 for the same date
        /// counts 12, not 22.
        /// </summary>
        private void AtualizarQuantidadeConferida(InventarioDetalhe invDet)
        {
            var registro = ListaConferido.Find(x => x.CdBarraVolume == invDet.CdBarraVolume && x.DtInicioValidade == invDet.DtInicioValidade && x.DtProducao == invDet.DtProducao && x.CdTurno == invDet.CdTurno);
            if (registro != null)
            {
                registro.QtPecasVolumeFinal = invDet.QtPecasVolumeFinal;
            }
            else
            {
                ListaConferido.Add(invDet);
            }

            QtVolumeConferido = ListaConferido.Sum(x => x.QtPecasVolumeFinal);
        }

        /// <summary>
        /// Loaded once and then reused for every later pallet that needs a location.
        /// </summary>
        private async Task CarregarLocalEstoquePalete()
        {
            if (LocaisEstoque == null)
            {
                LocaisEstoque = await InventarioService.ListarLocalEstoqueDestino(Inventario.CdEmpresa, Inventario.CdFilial);
            }
        }

        /// <summary>
        /// Looks up a scanned box against the current pallet and validates it. The box's initial
        /// pieces and weight are copied into InvDetalhe as the counted values, and the box is saved
        /// as one partial count.
        /// </summary>
        private async Task ConsultarCaixa(string cdBarraVolume)
        {
            var invDet = new InventarioDetalhe
            {
                CdEmpresa = Inventario.CdEmpresa,
                CdFilial = Inventario.CdFilial,
                CdInventario = Inventario.Codigo,
                CdBarraPalete = InvDetalhe.CdBarraPalete,
                CdBarraVolume = cdBarraVolume,
                CdUsuario = UsuarioAtual.CdUsuario
            };

            var invDetCaixa = await InventarioService.ObterDetalheCaixa(invDet);
            await ValidarCaixa(invDetCaixa);

            InvDetalhe.CdBarraVolume = invDetCaixa.CdBarraVolume;
            InvDetalhe.DtInicioValidade = invDetCaixa.DtInicioValidade;
            InvDetalhe.DtProducao = invDetCaixa.DtProducao;
            InvDetalhe.CdTurno = invDetCaixa.CdTurno;
            InvDetalhe.QtPecasVolumeFinal = invDetCaixa.QtPecasVolumeInicial;
            InvDetalhe.QtPesoLiquidoFinal = invDetCaixa.QtPesoLiquidoInicial;
            await AtualizarContagem();
        }

        /// <summary>
        /// The box must carry the pallet's item and must not be of Ganho origin. Then the weight
        /// range and any earlier count are checked; each check throws to stop the save.
        /// </summary>
        private async Task ValidarCaixa(InventarioDetalhe invDetCaixa)
        {
            if (invDetCaixa.CdItem != InvDetPalete.CdItem)
            {
                throw new JALBEREXException("Item da caixa diferente do palete.");
            }
            else if (invDetCaixa.Origem == InventarioDetalheOrigemEnum.Ganho)
            {
                throw new JALBEREXException("Caixa de ganho não permite conferência.");
            }

            await ValidarFaixaPesoCaixa(invDetCaixa);
            await ValidarCaixaInventariada(invDetCaixa);
        }

        /// <summary>
        /// Only variable-weight pallets check that the box's weight range fits the pallet's range;
        /// ValidarFaixa signals a mismatch.
        /// </summary>
        private async Task ValidarFaixaPesoCaixa(InventarioDetalhe invDetCaixa)
        {
            if (InvDetPalete.TipoPeso == TipoPesoEnum.PesoVariavel)
            {
                await ProducaoService.ValidarFaixa(Inventario.CdEmpresa, Inventario.CdFilial, InvDetPalete.CdItem, invDetCaixa.ItemFaixa.IdFaixa, InvDetPalete.ItemFaixa);
            }
        }

        /// <summary>
        /// A box that belongs to another pallet is a transfer. When it was already counted there,
        /// the operator sees its old pallet and position and must confirm the move; declining
        /// throws and nothing is saved.
        /// </summary>
        private async Task ValidarCaixaInventariada(InventarioDetalhe invDetCaixa)
        {
            if (InvDetalhe.CdBarraPalete != invDetCaixa.CdBarraPalete)
            {
                bool confirmacao = true;
                if (invDetCaixa.QtContagemPalete > 0 &&
                    invDetCaixa.QtPecasVolumeFinal > 0 &&
                    !string.IsNullOrEmpty(invDetCaixa.CdBarraPalete))
                {
                    var posicao = await EnderecoService.ObterPosicao(Inventario.CdEmpresa, Inventario.CdFilial, invDetCaixa.CdEstocagemPosicao);
                    confirmacao = await DisplayConfirm($"Caixa já conferida no palete {invDetCaixa.CdBarraPalete} na posição {posicao?.DsEndereco ?? string.Empty}.{Environment.NewLine}Deseja efetuar a transferência para o palete {InvDetalhe.CdBarraPalete} ?");
                }

                if (!confirmacao)
                {
                    throw new JALBEREXException("Apontamento não efetuado.");
                }
            }
        }

        /// <summary>
        /// Finds the pallet of a scanned box and, after confirmation, looks that pallet up. A box
        /// without a pallet can get a newly generated pallet. When the operator declines, the
        /// screen stays cleared.
        /// </summary>
        private async Task VerificarConferenciaPaletePorCaixa(string cdBarraVolume)
        {
            LimparCampos();
            ValidarEstocagemSelecionada();
            var invDet = new InventarioDetalhe
            {
                CdEmpresa = Inventario.CdEmpresa,
                CdFilial = Inventario.CdFilial,
                CdInventario = Inventario.Codigo,
                CdBarraPalete = null,
                CdBarraVolume = cdBarraVolume,
                CdUsuario = UsuarioAtual.CdUsuario
            };
            var invDetCaixa = await InventarioService.ObterDetalheCaixa(invDet);
            bool blnConferir;
            if (!string.IsNullOrEmpty(invDetCaixa.CdBarraPalete))
            {
                blnConferir = await DisplayConfirm("Deseja conferir o palete desta caixa?");
            }
            else
            {
                blnConferir = await DisplayConfirm("Caixa sem palete. Deseja gerar um novo palete?");
                if (blnConferir)
                {
                    invDetCaixa.CdBarraPalete = await InventarioService.GerarPalete(invDet.CdEmpresa, invDet.CdFilial, invDet.CdInventario, cdBarraVolume, invDet.CdUsuario);
                }
            }

            if (blnConferir)
            {
                await ConsultarPalete(invDetCaixa.CdBarraPalete);
            }
        }

        #region Metodos Volume

        /// <summary>
        /// Clears earlier date inputs, then fetches the pallet's existing dates and builds the
        /// validity list from them.
        /// </summary>
        private async Task ConfigurarConferenciaVolume()
        {
            CdTurnoVolume = null;
            QtCaixaVolume = null;
            QtPesoVolume = null;

            await ObterDatasPaleteVolume();
            PopularDataAbateVolume();
        }

        private async Task ObterDatasPaleteVolume()
        {
            ListaDatasVolume = await InventarioService.ObterDatasPaleteVolume(Inventario.CdEmpresa, Inventario.CdFilial, Inventario.Codigo, InvDetPalete.CdBarraPalete);
        }

        /// <summary>
        /// Builds distinct, sorted validity dates with the two sentinels around them. For example,
        /// dates of 3 and 1 (with a duplicate 3) become placeholder, 1, 3, new-date. The
        /// placeholder is selected.
        /// </summary>
        private void PopularDataAbateVolume()
        {
            var listaDados = ListaDatasVolume.GroupBy(x => new { x.DtInicioValidade })
                .Select(d => new InventarioDetalheVolume { DtInicioValidade = d.Key.DtInicioValidade })
                .OrderBy(x => x.DtInicioValidade)
                .ToList();

            listaDados.Insert(0, new InventarioDetalheVolume { DtInicioValidade = DateTime.MinValue });
            listaDados.Add(new InventarioDetalheVolume { DtInicioValidade = DateTime.MaxValue });
            ListaAbateVolume = listaDados;
            AbateVolume = ListaAbateVolume[0];
        }

        /// <summary>
        /// A null date lists production dates across all validity dates. Each production date
        /// appears once, carrying the validity date of its first match, and the selection is
        /// cleared.
        /// </summary>
        private void PopularDataProducaoVolume(DateTime? dtInicioValidade)
        {
            var listaDados = ListaDatasVolume
                                .FindAll(x => !dtInicioValidade.HasValue || x.DtInicioValidade == dtInicioValidade.Value)
                                .GroupBy(x => new { x.DtProducao })
                                .Select(d => new InventarioDetalheVolume
                                {
                                    DtInicioValidade = d.First().DtInicioValidade,
                                    DtProducao = d.Key.DtProducao,
                                })
                                .OrderBy(o => o.DtProducao)
                                .ToList();

            ListaProducaoVolume = listaDados;
            ProducaoVolume = null;
        }

        /// <summary>
        /// Reuses an existing entry with the same validity date, production date and shift.
        /// Otherwise it stores a new entry with time parts stripped and zero quantity, flagged
        /// IsNovaData, in ListaDatasVolume.
        /// </summary>
        private InventarioDetalheVolume AdicionarDataVolume(DateTime dtInicioValidade, DateTime dtProducao, int cdTurno)
        {
            var data = ListaDatasVolume.Find(x => x.DtInicioValidade == dtInicioValidade && x.DtProducao == dtProducao && x.CdTurno == cdTurno);
            if (data == null)
            {
                data = new InventarioDetalheVolume
                {
                    DtInicioValidade = dtInicioValidade.Date,
                    DtProducao = dtProducao.Date,
                    CdTurno = cdTurno,
                    QtVolume = 0,
                    IsNovaData = true
                };
                ListaDatasVolume.Add(data);
            }

            return data;
        }

        #endregion

        #endregion
    }
}
