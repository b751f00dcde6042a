/*
 * Drives a screen that assigns a pallet to a storage position. The user picks a movement reason
 * and a storage area, then identifies a pallet by barcode, and the view model loads it, checks its
 * status, schedule and user restrictions, and either addresses it at once or proposes a position.
 * The position is confirmed by scanning its barcode or by typing street, box and position codes in
 * turn, and each typed step needs the one before it. ValidarPosicao, ValidarCbPosicao, the
 * single-position branch and the reversal branch all end in Enderecar, which sends the assignment
 * to the address service. Shared state such as Palete, PosicaoPalete, Posicao, Rua, Box, Motivo
 * and Estocagem is filled step by step and read by later steps, so most actions raise an error
 * when an earlier selection is missing. Open lets another screen launch it modally with a preset
 * pallet, reason and area, which are applied on the first OnShow.
 */
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Receives scanner input through IBarCodeReader.OnReadBarCode. Every property setter raises
    /// change notification only when the value actually differs, so assigning the same value again
    /// triggers nothing.
    /// </summary>
    public class JALBEREX7401ViewModel : BusinessViewModel, IBarCodeReader
    {
        #region Services

        /// <summary>
        /// Services are resolved once from the container when the view model is created. All
        /// lookups and the final assignment go through them.
        /// </summary>
        private readonly IEnderecoService EnderecoService = DependencyContainer.Get<IEnderecoService>();
        private readonly ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();
        private readonly IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
        private readonly IMotivoMovimentoService MotivoService = DependencyContainer.Get<IMotivoMovimentoService>();
        private readonly IMovimentoEstocagemService MovimentoEstocagemService = DependencyContainer.Get<IMovimentoEstocagemService>();
        private readonly IImpressaoService ImpressaoService = DependencyContainer.Get<IImpressaoService>();

        #endregion

        #region Parâmetros

        /// <summary>
        /// Preset values written by Open before the screen is shown. VerificarParametro reads them
        /// on the first show to lock the reason and pallet inputs and to preselect the reason and
        /// area.
        /// </summary>
        private int? _ParamCdMotivo = null;
        public int? ParamCdMotivo
        {
            get => _ParamCdMotivo;
            set
            {
                if (Nullable.Equals(ParamCdMotivo, value))
                    return;

                _ParamCdMotivo = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Besides the first show, ValidarEstocagem queries this pallet again whenever the area
        /// changes while it is set.
        /// </summary>
        private string _ParamCdBarraPalete = null;
        public string ParamCdBarraPalete
        {
            get => _ParamCdBarraPalete;
            set
            {
                if (string.Equals(_ParamCdBarraPalete, value, StringComparison.Ordinal))
                    return;

                _ParamCdBarraPalete = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Applied only when ParamCdMotivo is also set, because VerificarParametro reads it inside
        /// that branch.
        /// </summary>
        private int? _ParamCdEstocagem;
        public int? ParamCdEstocagem
        {
            get => _ParamCdEstocagem;
            set
            {
                if (Nullable.Equals(ParamCdEstocagem, value))
                    return;

                _ParamCdEstocagem = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        #region Propriedades

        /// <summary>
        /// Text set by ValidarAgendamentoPalete from the box-count comparison, and emptied when
        /// pallet processing fails.
        /// </summary>
        private string _lblPaleteIncompleto;
        public string lblPaleteIncompleto
        {
            get => _lblPaleteIncompleto;
            set
            {
                if (string.Equals(_lblPaleteIncompleto, value, StringComparison.Ordinal))
                    return;

                _lblPaleteIncompleto = value;
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// Raw scanned or preset pallet code. ProcessarCodigoBarras empties it after each attempt
        /// so the next scan starts clean.
        /// </summary>
        private string _CodigoBarras;
        public string CodigoBarras
        {
            get => _CodigoBarras;
            set
            {
                if (string.Equals(_CodigoBarras, value, StringComparison.Ordinal))
                    return;

                _CodigoBarras = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Pallet being addressed. ConsultarPalete sets it, and it is cleared after a successful
        /// Enderecar or a failed scan. ValidarCbPosicao and Enderecar require it.
        /// </summary>
        private Palete _Palete;
        public Palete Palete
        {
            get => _Palete;
            set
            {
                if (object.Equals(_Palete, value))
                    return;

                _Palete = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Position the pallet currently occupies, or null when it has none. A non-null value
        /// starts the move-confirmation flow and enables the Preferencial-only rule in
        /// ValidarPosicaoDestino.
        /// </summary>
        private Posicao _PosicaoPalete;
        public Posicao PosicaoPalete
        {
            get => _PosicaoPalete;
            set
            {
                if (object.Equals(_PosicaoPalete, value))
                    return;

                _PosicaoPalete = value;
                RaisePropertyChanged();
            }
        }

        private List<MotivoMovimento> _Motivos;
        public List<MotivoMovimento> Motivos
        {
            get => _Motivos;
            set
            {
                if (object.Equals(Motivos, value))
                    return;

                _Motivos = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Selected reason. Its IdTipoMovimento decides whether the flow is a reversal and whether
        /// user restrictions are checked.
        /// </summary>
        private MotivoMovimento _Motivo;
        public MotivoMovimento Motivo
        {
            get => _Motivo;
            set
            {
                if (object.Equals(_Motivo, value))
                    return;

                _Motivo = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Filled once in OnShow. VerificarParametro casts the match to EstocagemFisica, so an
        /// entry of another IEstocagemFisica type leaves Estocagem null.
        /// </summary>
        private IEnumerable<IEstocagemFisica> _Estocagens;
        public IEnumerable<IEstocagemFisica> Estocagens
        {
            get => _Estocagens;
            set
            {
                if (object.Equals(Estocagens, value))
                    return;

                _Estocagens = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Selected storage area. Its Codigo is passed to every address lookup, and
        /// ValidarEstocagem reacts to a new selection.
        /// </summary>
        private EstocagemFisica _Estocagem;
        public EstocagemFisica Estocagem
        {
            get => _Estocagem;
            set
            {
                if (object.Equals(_Estocagem, value))
                    return;

                _Estocagem = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Street found by ValidarRua or built by AtualizarSiglas. ValidarBox refuses to run while
        /// it is null.
        /// </summary>
        private Rua _Rua;
        public Rua Rua
        {
            get => _Rua;
            set
            {
                if (object.Equals(_Rua, value))
                    return;

                _Rua = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Box found by ValidarBox or built by AtualizarSiglas. ValidarPosicao refuses to run while
        /// it is null.
        /// </summary>
        private Box _Box;
        public Box Box
        {
            get => _Box;
            set
            {
                if (object.Equals(_Box, value))
                    return;

                _Box = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Target position. Only ValidarPosicao, ValidarCbPosicao, the single-position branch or
        /// the reversal in Enderecar set it, so a suggestion alone never does.
        /// </summary>
        private Posicao _Posicao;
        public Posicao Posicao
        {
            get => _Posicao;
            set
            {
                if (object.Equals(_Posicao, value))
                    return;

                _Posicao = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Typed or suggested street code. An empty value makes ValidarRua clear Rua, and likewise
        /// for box and position below.
        /// </summary>
        private string _SiglaRua;
        public string SiglaRua
        {
            get => _SiglaRua;
            set
            {
                if (string.Equals(_SiglaRua, value, StringComparison.Ordinal))
                    return;

                _SiglaRua = value;
                RaisePropertyChanged();
            }
        }

        private string _SiglaBox;
        public string SiglaBox
        {
            get => _SiglaBox;
            set
            {
                if (string.Equals(_SiglaBox, value, StringComparison.Ordinal))
                    return;

                _SiglaBox = value;
                RaisePropertyChanged();
            }
        }

        private string _SiglaPosicao;
        public string SiglaPosicao
        {
            get => _SiglaPosicao;
            set
            {
                if (string.Equals(_SiglaPosicao, value, StringComparison.Ordinal))
                    return;

                _SiglaPosicao = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Scans shorter than 15 characters land here. ValidarCbPosicao clears it in finally,
        /// whether the check passes or fails.
        /// </summary>
        private string _CdBarraPosicao;
        public string CdBarraPosicao
        {
            get => _CdBarraPosicao;
            set
            {
                if (string.Equals(_CdBarraPosicao, value, StringComparison.Ordinal))
                    return;

                _CdBarraPosicao = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// When true, Enderecar prints the pallet's address label after a successful assignment.
        /// </summary>
        private bool _ImprimirEndereco = false;
        public bool ImprimirEndereco
        {
            get => _ImprimirEndereco;
            set
            {
                if (_ImprimirEndereco == value)
                    return;

                _ImprimirEndereco = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// VerificarParametro disables the reason input when Open preset a reason and the pallet
        /// input when Open preset a pallet. EnderecoEnabled follows the selected area's
        /// IdMostrarBipEndereco flag.
        /// </summary>
        private bool _MotivoEnabled = false;
        public bool MotivoEnabled
        {
            get => _MotivoEnabled;
            set
            {
                if (_MotivoEnabled == value)
                    return;

                _MotivoEnabled = value;
                RaisePropertyChanged();
            }
        }

        private bool _PaleteEnabled = false;
        public bool PaleteEnabled
        {
            get => _PaleteEnabled;
            set
            {
                if (_PaleteEnabled == value)
                    return;

                _PaleteEnabled = value;
                RaisePropertyChanged();
            }
        }

        private bool _EnderecoEnabled = false;
        public bool EnderecoEnabled
        {
            get => _EnderecoEnabled;
            set
            {
                if (_EnderecoEnabled == value)
                    return;

                _EnderecoEnabled = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A single parser is reused for every scan. ProcessarCodigoBarras assigns the resolved
        /// text and then reads IsPalete, IsPaleteAgrupador and TextValue.
        /// </summary>
        private BarCodeParser _CB = new BarCodeParser();
        private BarCodeParser CB
        {
            get => _CB;
            set
            {
                if (object.Equals(_CB, value))
                    return;

                _CB = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// These commands wrap the async handlers. OnReadBarCode executes two of them with a null
        /// parameter, and the rest are exposed for the view.
        /// </summary>
        public ICommand LerCBCommand => GetCommand(ProcessarCodigoBarras);
        public ICommand ValidarEstocagemCommand => GetCommand(ValidarEstocagem);
        public ICommand ValidarRuaCommand => GetCommand(ValidarRua);
        public ICommand ValidarBoxCommand => GetCommand(ValidarBox);
        public ICommand ValidarPosicaoCommand => GetCommand(ValidarPosicao);
        public ICommand ValidarCbPosicaoCommand => GetCommand(ValidarCbPosicao);

        #endregion

        #region Eventos

        /// <summary>
        /// Loads reasons and storage areas only on the first show, and before VerificarParametro,
        /// which looks up the preset codes in those lists. Any failure, including one from the
        /// preset pallet lookup, is shown through DisplayError.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                if (IsFirstShow == true)
                {
                    await PopularMotivos();
                    Estocagens = await PopularLocalEstocagem();

                    await VerificarParametro();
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
        /// Routes the scan by length: a scan shorter than 15 characters is treated as a position
        /// barcode, and a longer or equal one as a pallet barcode. For example, a 12-character scan
        /// goes to ValidarCbPosicao and a 20-character one to ProcessarCodigoBarras.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            CodigoBarras = data;

            if (data.Length < 15)
            {
                CdBarraPosicao = data;
                ValidarCbPosicaoCommand.Execute(null);
            }

            else
                LerCBCommand.Execute(null);
        }

        /// <summary>
        /// Resolves the scan through RetornarCbSequencial and lets the parser classify it. Only
        /// pallet or grouping-pallet codes reach ConsultarPalete, and anything else becomes an
        /// error. Any failure in the whole pallet flow lands in the catch, which clears the pallet
        /// and its label.
        /// </summary>
        public async Task ProcessarCodigoBarras()
        {
            try
            {
                IsProcessing = true;

                // Returning here still runs finally, so IsProcessing is reset and CodigoBarras
                // emptied.
                if (string.IsNullOrEmpty(CodigoBarras))
                    return;

                CB.Text = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo, TipoCodigoBarraEnum.Leitura, CodigoBarras);

                if (CB.IsPalete || CB.IsPaleteAgrupador)
                    await ConsultarPalete(CB.TextValue);
                else
                    throw new JALBEREXException("Código de barras inválido.");
            }
            catch (Exception ex)
            {
                DisplayError(ex);
                Palete = null;
                lblPaleteIncompleto = "";
            }
            finally
            {
                CodigoBarras = string.Empty;
                IsProcessing = false;
            }
        }

        /// <summary>
        /// A new area discards any chosen position and the street, box and position codes, because
        /// they belong to the previous area. When a pallet was preset, it is queried again so the
        /// suggestion is made for the new area.
        /// </summary>
        public async Task ValidarEstocagem()
        {
            try
            {
                if (Estocagem != null)
                {
                    EnderecoEnabled = Estocagem.IdMostrarBipEndereco;

                    Posicao = null;
                    AtualizarSiglas(null);

                    if (!string.IsNullOrEmpty(ParamCdBarraPalete))
                        await ConsultarPalete(ParamCdBarraPalete);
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
        /// Needs a reason and an area before the lookup. For movement types 26, 27 or 65 it also
        /// checks the user restriction for that street. Any error clears Rua, which in turn blocks
        /// ValidarBox.
        /// </summary>
        public async Task ValidarRua()
        {
            try
            {
                IsProcessing = true;

                if (string.IsNullOrEmpty(SiglaRua))
                {
                    Rua = null;
                    return;
                }

                ValidarMotivoSelecionado();
                ValidarEstocagemSelecionada();

                Rua = await EnderecoService.ConsultarRuaSigla(
                    FilialLogada.CdEmpresa,
                    FilialLogada.Codigo,
                    Estocagem.Codigo,
                    SiglaRua);

                await ValidarRestricaoUsuario(Rua.CdLocalEstocagem, Rua.Codigo);
            }
            catch (Exception ex)
            {
                Rua = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task ValidarBox()
        {
            try
            {
                IsProcessing = true;

                if (string.IsNullOrEmpty(SiglaBox))
                {
                    Box = null;
                    return;
                }

                // A missing street shows an alert and returns without throwing, so Box keeps its
                // previous value.
                if (Rua == null)
                {
                    DisplayMessageAlert("Rua não informada.");
                    return;
                }

                Box = await EnderecoService.ConsultarBoxSigla(
                    FilialLogada.CdEmpresa,
                    FilialLogada.Codigo,
                    Estocagem.Codigo,
                    Rua.Codigo,
                    SiglaBox);
            }
            catch (Exception ex)
            {
                Box = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Last step of the typed path. It looks up the position under the chosen area, street and
        /// box, then hands over to Enderecar, and a failure there also clears Posicao.
        /// </summary>
        public async Task ValidarPosicao()
        {
            try
            {
                IsProcessing = true;

                if (string.IsNullOrEmpty(SiglaPosicao))
                {
                    Posicao = null;
                    return;
                }

                if (Box == null)
                {
                    DisplayMessageAlert("Box não informado.");
                    return;
                }

                Posicao = await EnderecoService.ConsultarPosicaoSigla(
                    FilialLogada.CdEmpresa,
                    FilialLogada.Codigo,
                    Estocagem.Codigo,
                    Rua.Codigo,
                    Box.Codigo,
                    SiglaPosicao);

                await Enderecar();
            }
            catch (Exception ex)
            {
                Posicao = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task ValidarCbPosicao()
        {
            try
            {
                // Captured before any await, so the value checked stays the scanned one even if
                // the bound field changes during the calls.
                var cdBarraPosicao = CdBarraPosicao;

                IsProcessing = true;

                if (string.IsNullOrEmpty(cdBarraPosicao))
                    return;

                // A position scan only proceeds once a pallet is loaded.
                ValidarPaleteSelecionado();

                // Asks for a suggestion without an area filter. The returned code is passed to
                // ValidarEnderecamento along with the scanned barcode and the pallet's current
                // position.
                var cdLocalEstocagem = await RetornaSugestaoPosicao(null as int?);

                Posicao = await EnderecoService.ValidarEnderecamento(
                        FilialLogada.CdEmpresa,
                        FilialLogada.Codigo,
                        Palete.CdItem,
                        Estocagem.Codigo,
                        cdLocalEstocagem,
                        cdBarraPosicao,
                        Palete.CdEstocagemPosicao);

                // The restriction check uses the street of the scanned position. AtualizarSiglas
                // then shows its street, box and position codes before the assignment.
                await ValidarRestricaoUsuario(Posicao.CdLocalEstocagem, Posicao.CdEstocagemRua);

                AtualizarSiglas(Posicao);

                await Enderecar();
            }
            catch (Exception ex)
            {
                Posicao = null;
                DisplayError(ex);
            }
            finally
            {
                CdBarraPosicao = null;
                IsProcessing = false;
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// The as-cast leaves Motivos null when the service returns a sequence that is not a List.
        /// </summary>
        private async Task PopularMotivos()
        {
            var listaMotivos = await MotivoService.ListarPorPrograma(CdProgramaAtual, UsuarioAtual.CdUsuario);

            Motivos = listaMotivos as List<MotivoMovimento>;
        }

        /// <summary>
        /// Parameters are set on the view model before it is pushed, so the first OnShow can apply
        /// them. The awaited modal result is returned as a Palete, or as null when it is of another
        /// type.
        /// </summary>
        public static async Task<Palete> Open(string cdBarraPalete, int? cdMotivoMovimento, int? cdEstocagem = null)
        {
            var viewModel = NavigationService.GetViewModel<JALBEREX7401ViewModel>();

            viewModel.ParamCdBarraPalete = cdBarraPalete;
            viewModel.ParamCdMotivo = cdMotivoMovimento;
            viewModel.ParamCdEstocagem = cdEstocagem;

            return await NavigationService.PushModalAsync(viewModel) as Palete;
        }

        /// <summary>
        /// Applies presets only when a reason code was given. The reason and area are picked from
        /// the loaded lists, and the pallet is queried directly without passing through
        /// RetornarCbSequencial. An unknown reason code leaves Motivo null, so ConsultarPalete
        /// raises the missing-reason error, which OnShow shows. Without a matching area the pallet
        /// query is skipped until ValidarEstocagem runs.
        /// </summary>
        private async Task VerificarParametro()
        {
            MotivoEnabled = ParamCdMotivo == null;
            PaleteEnabled = string.IsNullOrEmpty(ParamCdBarraPalete);

            if (ParamCdMotivo != null)
            {
                Motivo = Motivos.FirstOrDefault(x => x.Codigo == ParamCdMotivo.Value);
                CodigoBarras = ParamCdBarraPalete;

                if (ParamCdEstocagem != null)
                    Estocagem = Estocagens.FirstOrDefault(x => x.Codigo == ParamCdEstocagem.Value) as EstocagemFisica;

                if (Estocagem != null)
                    await ConsultarPalete(CodigoBarras);
            }
        }

        /// <summary>
        /// Central pallet flow, which throws its errors to the caller. After the status, schedule
        /// and restriction checks, a pallet that already has a position is either reversed at once,
        /// addressed to the area's only position, or given a suggestion if the user agrees to move
        /// it. A pallet without a position goes straight to the suggestion.
        /// </summary>
        private async Task ConsultarPalete(string cdBarraPalete)
        {
            ValidarMotivoSelecionado();
            ValidarEstocagemSelecionada();

            Palete = await PaleteService.ObterPalete(
                FilialLogada.CdEmpresa,
                FilialLogada.Codigo,
                cdBarraPalete,
                true);

            if (Palete == null)
                throw new JALBEREXException("Palete não encontrado.");

            // Only Fechado or Armazenado pallets pass, and any other status is named in the
            // message.
            if (Palete.Status != StatusPaleteEnum.Fechado && Palete.Status != StatusPaleteEnum.Armazenado)
                throw new JALBEREXException($"Msg. Atenção, palete {Palete.Status.ToString()} não pode ser endereçado.");

            await ValidarAgendamentoPalete();
            await VerificarFechamentoPalete();

            // PosicaoPalete must be loaded before the branches below, which all read it.
            await ConsultarPosicaoPalete();

            if (PosicaoPalete != null)
            {
                await ValidarRestricaoUsuario(PosicaoPalete.CdLocalEstocagem, PosicaoPalete.CdEstocagemRua);

                // For a reversal no new position is chosen, so Enderecar runs immediately.
                if (EstornoArmazenamento())
                {
                    await Enderecar();
                    return;
                }

                if (await VerificarEnderecarCamaraPosicaoUnica())
                    return;

                // A false result means the preset-launched screen was closed. Declining in any
                // other case throws instead.
                if (!(await VerificarTrocaEndereco()))
                    return;
            }

            await SugerirPosicao(Estocagem.Codigo);
        }

        /// <summary>
        /// Loads the current position only when the pallet has one, using the pallet's own company
        /// and branch. Otherwise it clears the field so no stale position carries over from a
        /// previous pallet.
        /// </summary>
        private async Task ConsultarPosicaoPalete()
        {
            if (Palete.CdEstocagemPosicao.HasValue)
            {
                var posicao = await EnderecoService.ObterPosicao(
                        Palete.CdEmpresa,
                        Palete.CdFilial,
                        Palete.CdEstocagemPosicao.Value);

                PosicaoPalete = posicao;
            }
            else
                PosicaoPalete = null;
        }

        private async Task VerificarFechamentoPalete()
        {
            if (Palete.Status == StatusPaleteEnum.Aberto)
            {
                if (await DisplayConfirm("Palete está aberto. Deseja fechar?"))
                {
                    Palete.Status = StatusPaleteEnum.Fechado;
                    await PaleteService.Fechar(Palete);
                }
            }
        }

        /// <summary>
        /// Shows the current chamber, street, box, position and level and asks whether to move the
        /// pallet. When the screen was launched with a preset reason, declining closes it and
        /// returns false; otherwise declining throws, so the caller's catch shows the cancellation.
        /// True lets ConsultarPalete go on to the suggestion.
        /// </summary>
        private async Task<bool> VerificarTrocaEndereco()
        {
            if (!(await DisplayConfirm("Palete já está no endereço:" + Environment.NewLine +
                                        " Câmara - " + PosicaoPalete.DsLocalEstocagem + Environment.NewLine +
                                        " Rua - " + PosicaoPalete.DsSiglaRua + Environment.NewLine +
                                        " Box - " + PosicaoPalete.DsSiglaBox + Environment.NewLine +
                                        " Posição - " + PosicaoPalete.DsSigla + Environment.NewLine +
                                        " Nível - " + PosicaoPalete.NrNivel.ToString() + Environment.NewLine +
                                         " Deseja mudar de endereço?")))
            {
                if (ParamCdMotivo != null)
                {
                    await JALBEREXContext.Navigation.PopAsync();
                    return false;
                }
                else
                    throw new JALBEREXException("Operação cancelada.");
            }

            return true;
        }

        /// <summary>
        /// Builds Rua and Box holding only Codigo and DsSigla. That is enough for ValidarBox and
        /// ValidarPosicao to use Rua.Codigo and Box.Codigo without another lookup. A null position
        /// clears Rua, Box and all three code fields.
        /// </summary>
        private void AtualizarSiglas(Posicao posicao)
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
        /// These guards throw JALBEREXException, so each caller's catch shows the message and stops
        /// the step.
        /// </summary>
        private void ValidarMotivoSelecionado()
        {
            if (Motivo == null)
                throw new JALBEREXException("Motivo não informado.");
        }

        private void ValidarEstocagemSelecionada()
        {
            if (Estocagem == null)
                throw new JALBEREXException("Local de estocagem não informado.");
        }

        private void ValidarPaleteSelecionado()
        {
            if (Palete == null)
                throw new JALBEREXException("Palete não informado.");
        }

        /// <summary>
        /// A pallet counts as scheduled when the service returns its own code. Otherwise the first
        /// entry from ObterPaleteIncompleto compares the boxes on the pallet with the registered
        /// count: 48 against 48 gives Palete Completo, 50 against 48 Palete Qt Superior, and 40
        /// against 48 Palete Incompleto. An empty list also counts as complete.
        /// </summary>
        private async Task ValidarAgendamentoPalete()
        {
            var codigo = await MovimentoEstocagemService.RetornaAgendamentoPalete(FilialLogada.CdEmpresa,
                FilialLogada.Codigo, Palete.Codigo);

            if (codigo == Palete.Codigo)
                throw new JALBEREXException("O palete possui um agendamento.");

            var listPaleteIncompleto = await PaleteService.ObterPaleteIncompleto(
                Palete.CdEmpresa,
                Palete.CdFilial,
                Palete.CdItem,
                Palete.CdLocalEstoque,
                Palete.Codigo
                );

            if (listPaleteIncompleto.Count() > 0)
            {
                if (listPaleteIncompleto[0].qt_cx_palete == listPaleteIncompleto[0].qt_cx_cadastro)
                    lblPaleteIncompleto = "Palete Completo";
                else if (listPaleteIncompleto[0].qt_cx_palete > listPaleteIncompleto[0].qt_cx_cadastro)
                    lblPaleteIncompleto = "Palete Qt Superior";
                else
                    lblPaleteIncompleto = "Palete Incompleto";
            }
            else
                lblPaleteIncompleto = "Palete Completo";
        }

        /// <summary>
        /// Only movement types 26, 27 and 65 are checked. The service result is not read, so the
        /// call acts only through an exception it raises, which stops the caller.
        /// </summary>
        private async Task ValidarRestricaoUsuario(int cdLocalEstocagem, int cdEstocagemRua)
        {
            if (Motivo.IdTipoMovimento == 26 ||
                Motivo.IdTipoMovimento == 27 ||
                Motivo.IdTipoMovimento == 65)
            {
                var usuarioBloqueado = new UsuarioRestricaoArmazenagem
                {
                    CdEmpresa = FilialLogada.CdEmpresa,
                    CdFilial = FilialLogada.Codigo,
                    CdUsuario = UsuarioAtual.CdUsuario,
                    CdLocalEstocagem = cdLocalEstocagem,
                    CdEstocagemRua = cdEstocagemRua
                };

                await EnderecoService.ValidarRestricaoUsuarioArmazenagem(usuarioBloqueado);
            }
        }

        /// <summary>
        /// Returns a position only when the area lists exactly one. Zero or several give null.
        /// </summary>
        private async Task<Posicao> ConsultarPosicaoUnica()
        {
            var listPosicoes = await EnderecoService.ListarPosicao(
                FilialLogada.CdEmpresa,
                FilialLogada.Codigo,
                Estocagem.Codigo,
                tipoPosicao: default(TipoPosicaoEnum)
                );

            if (listPosicoes.Count == 1)
                return listPosicoes[0];

            return null;
        }

        /// <summary>
        /// When the area has a single position, the pallet is addressed there without a prompt, and
        /// true tells ConsultarPalete to stop.
        /// </summary>
        private async Task<bool> VerificarEnderecarCamaraPosicaoUnica()
        {
            var posicaoUnica = await ConsultarPosicaoUnica();

            if (posicaoUnica != null)
            {
                await ValidarRestricaoUsuario(posicaoUnica.CdLocalEstocagem, posicaoUnica.CdEstocagemRua);

                Posicao = posicaoUnica;
                AtualizarSiglas(Posicao);

                await Enderecar();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends the pallet's distinct non-null market codes joined by commas, the total gross
        /// weight of its items and their lowest NrSIF. For items with markets 3, 3, null and 5, the
        /// list is "3,5". Callers treat a result of 0 as no position.
        /// </summary>
        private async Task<int> RetornaSugestaoPosicao(int? cdLocalEstocagem)
        {
            var cdMercados = string.Join(",", Palete.Itens
                    .Where(x => x.CdMercado != null)
                    .Select(x => x.CdMercado).Distinct().ToArray());

            var cdPosicao = await EnderecoService.SugerirPosicao(
                            FilialLogada.CdEmpresa,
                            FilialLogada.Codigo,
                            Palete.CdItem,
                            cdMercados,
                            cdLocalEstocagem,
                            null,
                            null,
                            Palete.Itens.Sum(p => p.QtPesoBruto),
                            null,
                            Palete.Itens.Min(x => x.NrSIF)
                            );

            return cdPosicao;
        }

        /// <summary>
        /// The suggestion only fills the street, box and position codes for the user to confirm.
        /// Enderecar is reached once ValidarPosicao or ValidarCbPosicao sets Posicao.
        /// </summary>
        private async Task SugerirPosicao(int? cdLocalEstocagem)
        {
            var cdPosicao = await RetornaSugestaoPosicao(cdLocalEstocagem);

            if (cdPosicao == 0)
            {
                AtualizarSiglas(null);
                return;
            }

            var posicao = await EnderecoService.ObterPosicao(
                FilialLogada.CdEmpresa,
                FilialLogada.Codigo, cdPosicao);

            AtualizarSiglas(posicao);
        }

        /// <summary>
        /// Movement types 27 and 132 select the reversal path in ConsultarPalete and Enderecar.
        /// </summary>
        private bool EstornoArmazenamento()
            => Motivo.IdTipoMovimento == 27 ||
               Motivo.IdTipoMovimento == 132;

        /// <summary>
        /// Final step of every path. A reversal uses position code 0 and asks for confirmation,
        /// while a normal assignment first validates the target and any sharing. The request reads
        /// Estocagem, which the earlier steps already required. The pallet code is kept in a local
        /// before Palete and PosicaoPalete are cleared, so the label can still be printed.
        /// </summary>
        private async Task Enderecar()
        {
            ValidarMotivoSelecionado();
            ValidarPaleteSelecionado();

            if (EstornoArmazenamento())
            {
                // A billing-class pallet with any item carrying a SeqOC blocks the reversal.
                if (Palete.FinalidadeClasseItem == FinalidadeClasseEnum.Faturamento
                    && Palete.Itens.Any(a => a.SeqOC != null))
                    throw new JALBEREXException("Produção de terceiro em processo de faturamento.");

                // Position 0 is sent as the target of a reversal.
                Posicao = new Posicao { Codigo = 0 };

                if (!await DisplayConfirm("Confirma o estorno de armazenagem?"))
                    return;
            }
            else
            {
                await ValidarPosicaoDestino();

                if (!(await VerificarPosicaoComPalete()))
                    return;
            }

            var enderecamento = new Enderecamento
            {
                CdEmpresa = FilialLogada.CdEmpresa,
                CdFilial = FilialLogada.Codigo,
                CdBarraPalete = Palete.Codigo,
                CdItem = Palete.CdItem,
                CdLocalEstocagem = Estocagem.Codigo,
                CdPosicao = Posicao.Codigo,
                CdMotivo = Motivo.Codigo,
                CdPrograma = CdProgramaAtual,
                CdUsuario = UsuarioAtual.CdUsuario
            };

            await EnderecoService.EnderecarPalete(enderecamento);

            var cdBarraPalete = Palete.Codigo;

            Palete = null;
            PosicaoPalete = null;

            DisplayMessageSuccess();

            if (ImprimirEndereco)
            {
                await ImpressaoService.ImprimirEtiquetaEnderecoPalete(
                    cdBarraPalete,
                    PlataformaAtual.Codigo);
            }
        }

        /// <summary>
        /// Asks the suggestion service about the chosen position itself, passing its area and code.
        /// A 0 answer means the position cannot take this pallet and raises the occupied or
        /// reserved error.
        /// </summary>
        private async Task ValidarPosicaoEstocagem()
        {
            if (Posicao != null)
            {
                var cdPosicao = await EnderecoService.SugerirPosicao(
                            FilialLogada.CdEmpresa,
                            FilialLogada.Codigo,
                            Palete.CdItem,
                            null,
                            Posicao.CdLocalEstocagem,
                            Posicao.Codigo,
                            null,
                            Palete.Itens.Sum(p => p.QtPesoBruto),
                            null,
                            Palete.Itens.Min(x => x.NrSIF)
                            );

                if (cdPosicao == 0)
                    throw new JALBEREXException("Posição ocupada ou reservada para outra movimentação.");
            }
        }

        /// <summary>
        /// Checks run in order: a position is present, its type is not Restrita or NSortido, the
        /// branch move rule holds, item mixing is allowed, and finally the service check passes.
        /// </summary>
        private async Task ValidarPosicaoDestino()
        {
            if (Posicao == null)
                throw new JALBEREXException("Posição não informada.");

            if (Posicao.TipoPosicao == TipoPosicaoEnum.Restrita ||
                Posicao.TipoPosicao == TipoPosicaoEnum.NSortido)
            {
                throw new JALBEREXException("Tipo de posição não permitida para palete.");
            }

            // Under this branch regulation, a move is allowed only when both the current and the
            // target positions are Preferencial. A pallet with no current position is not a move.
            if (FilialLogada.IdRegraCD == (short)TipoRegraCD.ApenasPaleteriaManual && PosicaoPalete != null)
            {
                if (PosicaoPalete.TipoPosicao != TipoPosicaoEnum.Preferencial ||
                    Posicao.TipoPosicao != TipoPosicaoEnum.Preferencial)
                {
                    throw new JALBEREXException($"Troca de endereço permitda apenas entre posições do tipo {(int)TipoPosicaoEnum.Preferencial}-{TipoPosicaoEnum.Preferencial.ToString()}");
                }
            }

            // With mixing off, an occupied position only accepts the same item. A position holding
            // item 10 with 2 pallets rejects a pallet of item 12 but accepts one of item 10.
            if (Posicao.IdMisturaItem == 0 &&
                Posicao.QtOcupada > 0 &&
                Posicao.CdItemOcupado > 0 &&
                Posicao.CdItemOcupado != Palete.CdItem)
            {
                throw new JALBEREXException($"Posição ocupada com o item {Posicao.CdItemOcupado} e não permite misturar itens.");
            }

            await ValidarPosicaoEstocagem();
        }

        /// <summary>
        /// For a shared position that already stores pallets but is not full, for example 1 of 3,
        /// the user must confirm adding this one. Declining returns false and Enderecar stops
        /// without saving. A full or unshared position passes without a prompt.
        /// </summary>
        private async Task<bool> VerificarPosicaoComPalete()
        {
            if (Posicao.IdCompartilhada &&
                Posicao.Situacao == SituacaoPosicaoEnum.Armazenado &&
                Posicao.QtOcupada < Posicao.QtPaletesPosicao)
            {
                if (!(await DisplayConfirm("Já existe palete nessa posição." + Environment.NewLine + "Confirma a inclusão desse palete na mesma posição?")))
                {
                    DisplayMessageAlert("Operação cancelada.");
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
