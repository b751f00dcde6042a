/*
 * Drives a scan screen with two modes, pallet and box, chosen by the TabPalete and TabCaixa flags.
 * A scan comes in through OnReadBarCode. The barcode service turns it into a sequential code,
 * BarCodeParser parses that code, and the result is sent to ConsultarPalete or ConsultarCaixa
 * depending on the barcode kind and the active tab. Those lookups fill the pallet and box
 * properties, and the commands then act on them. Each command first checks that the object is
 * loaded and that the user has the matching permission. Permission state and the reprint reasons
 * are loaded on the first show, and they decide which actions are visible.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
    public class JALBEREX7152ViewModel : BaseViewModel, IBarCodeReader
    {
        #region Atributos

        /// <summary>
        /// Each service is resolved from DependencyContainer in the field initializers, so the
        /// container must be configured before an instance of this view model is created.
        /// </summary>
        private ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();
        private IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
        private IEstoqueService EstoqueService = DependencyContainer.Get<IEstoqueService>();
        private IImpressaoService ImpressaoService = DependencyContainer.Get<IImpressaoService>();
        private IMotivoMovimentoService MotivoService = DependencyContainer.Get<IMotivoMovimentoService>();
        private IEnderecoService EnderecoService = DependencyContainer.Get<IEnderecoService>();
        private IUsuarioService UsuarioService = DependencyContainer.Get<IUsuarioService>();
        private readonly IItemService ItemService = DependencyContainer.Get<IItemService>();

        /// <summary>
        /// Pallet mode is active from construction. The two tab flags are independent:
        /// ProcessarCodigoBarras tests the pallet tab first, and LimparCampos prefers it when both
        /// are true.
        /// </summary>
        private bool _TabPalete = true;
        /// <summary>
        /// Set by ConsultarPalete from the incomplete-pallet query and reset to null by
        /// LimparCampos on the pallet tab.
        /// </summary>
        private string _lblPaleteIncompleto;
        #endregion

        #region Construtor
        public JALBEREX7152ViewModel()
        {
        }
        #endregion

        #region Propriedades

        public string lblPaleteIncompleto
        {
            get => _lblPaleteIncompleto;
            set
            {
                // Ordinal comparison means no PropertyChanged event is raised when the same text
                // is assigned again.
                if (string.Equals(_lblPaleteIncompleto, value, StringComparison.Ordinal))
                    return;

                _lblPaleteIncompleto = value;
                RaisePropertyChanged(nameof(lblPaleteIncompleto));
            }
        }

        /// <summary>
        /// The visibility flags that are computed from this tab are notified along with the tab
        /// itself, so bound buttons refresh when the tab changes.
        /// </summary>
        public bool TabPalete
        {
            get { return _TabPalete; }
            set
            {
                if (_TabPalete == value) return;

                _TabPalete = value;
                RaisePropertyChanged(nameof(EstornarPaleteVisible));
                RaisePropertyChanged(nameof(ImprimirCaixaPaleteVisible));
                RaisePropertyChanged(nameof(TabPalete));
            }
        }

        private bool _TabCaixa;
        /// <summary>
        /// Switching to this tab refreshes the box reversal and box reprint visibility, because
        /// both start with a TabCaixa test.
        /// </summary>
        public bool TabCaixa
        {
            get { return _TabCaixa; }
            set
            {
                if (_TabCaixa == value) return;

                _TabCaixa = value;
                RaisePropertyChanged(nameof(EstornarCaixaVisible));
                RaisePropertyChanged(nameof(ImprimirCaixaVisible));
                RaisePropertyChanged(nameof(TabCaixa));
            }
        }

        private bool _TabPaleteAberto;
        /// <summary>
        /// Only stored and notified; nothing in this class reads it.
        /// </summary>
        public bool TabPaleteAberto
        {
            get { return _TabPaleteAberto; }
            set
            {
                if (_TabPaleteAberto == value) return;

                _TabPaleteAberto = value;
                RaisePropertyChanged(nameof(TabPaleteAberto));
            }
        }

        private string _CodigoBarras;
        public string CodigoBarras
        {
            get => _CodigoBarras;
            set
            {
                if (string.Equals(_CodigoBarras, value, StringComparison.Ordinal))
                    return;

                _CodigoBarras = value;
                RaisePropertyChanged(nameof(CodigoBarras));
            }
        }

        /// <summary>
        /// One parser instance is reused for every scan: ProcessarCodigoBarras assigns its Text and
        /// then reads IsPalete, IsCaixa and TextValue from it.
        /// </summary>
        private BarCodeParser _CB = new BarCodeParser();
        private BarCodeParser CB
        {
            get => _CB;
            set
            {
                if (Equals(_CB, value))
                    return;

                _CB = value;
                RaisePropertyChanged(nameof(CB));
            }
        }

        private MotivoMovimento _MotivoEstorno;
        /// <summary>
        /// Holds the first movement reason of type X returned for this program and user. A null
        /// value means the user cannot reverse palletization: both reversal buttons are hidden and
        /// ValidarPermissaoEstorno throws.
        /// </summary>
        private MotivoMovimento MotivoEstorno
        {
            get => _MotivoEstorno;
            set
            {
                if (Equals(_MotivoEstorno, value))
                    return;

                _MotivoEstorno = value;
                RaisePropertyChanged(nameof(EstornarPaleteVisible));
                RaisePropertyChanged(nameof(EstornarCaixaVisible));
                RaisePropertyChanged(nameof(MotivoEstorno));
            }
        }

        private bool _ReimpressaoCaixa;
        /// <summary>
        /// Result of ObterPermissoes. It gates both reprint visibility flags and
        /// ValidarPermissaoImpressao.
        /// </summary>
        private bool ReimpressaoCaixa
        {
            get => _ReimpressaoCaixa;
            set
            {
                if (_ReimpressaoCaixa == value) return;

                _ReimpressaoCaixa = value;
                RaisePropertyChanged(nameof(ImprimirCaixaPaleteVisible));
                RaisePropertyChanged(nameof(ImprimirCaixaVisible));
                RaisePropertyChanged(nameof(ReimpressaoCaixa));
            }
        }

        /// <summary>
        /// Executed directly by OnReadBarCode, as well as by whatever control the view binds to it.
        /// </summary>
        public ICommand LerCBCommand
        {
            get { return GetCommand(ProcessarCodigoBarras); }
        }
        #endregion

        #region Evento de código de barras

        /// <summary>
        /// The four loads run only on the first show and one after another, so if one throws, the
        /// ones after it are skipped and only the error is shown. The visibility flags depend on
        /// ObterPermissoes and ObterMotivoEstorno having run.
        /// </summary>
        public async override Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                if (IsFirstShow)
                {
                    await ObterPermissoes();
                    await ObterMotivoEstorno();
                    await CarregarMotivosReimpressao();
                    await ListarPaleteAberto();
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
        /// Evento quando uma nova leitura do código de barras acontece.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            // The value is stored before the command runs because ProcessarCodigoBarras reads
            // CodigoBarras instead of taking a parameter.
            CodigoBarras = data;
            LerCBCommand.Execute(null);
        }

        /// <summary>
        /// Processar código de barras.
        /// </summary>
        public async Task ProcessarCodigoBarras()
        {
            try
            {
                IsProcessing = true;

                // The inventory permission is checked even for an empty scan. If it fails, the
                // catch clears the fields of the current tab and shows the error.
                await ValidarPermissaoInventario();

                // An empty scan only clears the fields of the active tab. The finally block still
                // resets the barcode and the busy flag.
                if (string.IsNullOrEmpty(CodigoBarras))
                {
                    LimparCampos();
                    return;
                }
                // The raw scan is first resolved by the service into a sequential code of the
                // exclusive type, and that returned value is what gets parsed, not the scanned
                // text.
                CB.Text = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo, TipoCodigoBarraEnum.Exclusivo, CodigoBarras);


                // Routing needs both the barcode kind and the matching tab. For example, a box
                // barcode scanned while only the pallet tab is active matches neither branch and
                // ends in the invalid-barcode exception.
                if (CB.IsPalete && TabPalete)
                {
                    await ConsultarPalete(CB.TextValue);
                    return;
                }

                if (CB.IsCaixa && TabCaixa)
                {
                    await ConsultarCaixa(CB.TextValue);
                    return;
                }

                throw new JALBEREXException("Código de barras inválido.");
            }
            catch (Exception ex)
            {
                LimparCampos();
                DisplayError(ex);
            }
            finally
            {
                // Runs on success, on error and after the early return, so every scan starts from
                // an empty CodigoBarras.
                CodigoBarras = string.Empty;
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Clears only the fields of the active tab. The open-pallet list and the selected reprint
        /// reason are left as they are.
        /// </summary>
        private void LimparCampos()
        {
            if (TabPalete)
            {
                Palete = null;
                CaixaPalete = null;
                PosicaoPalete = null;
                lblPaleteIncompleto = null;
            }
            else if (TabCaixa)
            {
                Caixa = null;
                PosicaoCaixa = null;
            }
        }

        #endregion

        #region Controle de acesso

        public async Task ObterPermissoes()
        {
            // Asks for the Acessar action on the current program and user. The boolean answer
            // becomes ReimpressaoCaixa, which controls reprinting, not access to the screen.
            var reimpressao = await DependencyContainer.Get<IUsuarioService>().VerificarPermissaoAcao(FilialLogada.CdEmpresa, FilialLogada.Codigo, JALBEREXContext.ProcessoGerencial, CdProgramaAtual, UsuarioAtual.CdUsuario, Acoes.Acessar.ToString());

            ReimpressaoCaixa = reimpressao;
        }

        public async Task ObterMotivoEstorno()
        {
            // The result is cast with as, so this relies on the service returning a
            // List<MotivoMovimento>. FirstOrDefault leaves MotivoEstorno null when no reason has
            // movement type X.
            var lista = await MotivoService.ListarPorPrograma(CdProgramaAtual, UsuarioAtual.CdUsuario) as List<MotivoMovimento>;

            MotivoEstorno = lista.FirstOrDefault(x => x.IdTipoMovimentacao == "X");
        }

        public void ValidarPermissaoEstorno()
        {
            // Used by both reversal actions before any confirmation is asked.
            if (MotivoEstorno == null)
                throw new JALBEREXException("Usuário sem permissão.");
        }

        public void ValidarPermissaoImpressao()
        {
            // Used by box reprint and by pallet box printing.
            if (!ReimpressaoCaixa)
                throw new JALBEREXException("Usuário sem permissão.");
        }

        private async Task ValidarPermissaoInventario()
        {
            // Checks the Gravar action. It returns no value, so the operation is blocked only when
            // the call throws, and that exception goes to the caller.
            await UsuarioService.ValidarPermissaoInventario(FilialLogada.CdEmpresa, FilialLogada.Codigo, JALBEREXContext.ProcessoGerencial, CdProgramaAtual, UsuarioAtual.CdUsuario, Acoes.Gravar.ToString());
        }
        #endregion

        #region Palete

        private Palete _Palete;
        /// <summary>
        /// Caixas and ImprimirCaixaPaleteVisible are computed from the loaded pallet, so they are
        /// notified together with it.
        /// </summary>
        public Palete Palete
        {
            get { return _Palete; }
            set
            {
                if (Equals(_Palete, value)) return;

                _Palete = value;
                RaisePropertyChanged(nameof(Caixas));
                RaisePropertyChanged(nameof(ImprimirCaixaPaleteVisible));
                RaisePropertyChanged(nameof(Palete));
            }
        }

        private ControleEstoque _CaixaPalete;
        /// <summary>
        /// Set by ConsultarPalete to the first element of Palete.Itens, or null when the pallet has
        /// no items.
        /// </summary>
        public ControleEstoque CaixaPalete
        {
            get { return _CaixaPalete; }
            set
            {
                if (Equals(_CaixaPalete, value)) return;

                _CaixaPalete = value;
                RaisePropertyChanged(nameof(CaixaPalete));
            }
        }

        private Posicao _PosicaoPalete;
        public Posicao PosicaoPalete
        {
            get { return _PosicaoPalete; }
            set
            {
                if (Equals(_PosicaoPalete, value)) return;

                _PosicaoPalete = value;
                RaisePropertyChanged(nameof(PosicaoPalete));
            }
        }

        public List<ControleEstoque> Caixas
        {
            // Null while no pallet is loaded.
            get { return Palete?.ItensAgrupados; }
        }

        public bool EstornarPaleteVisible
        {
            // Visible only on the pallet tab and only when a reversal reason was found at first
            // show.
            get { return TabPalete && MotivoEstorno != null; }
        }

        public bool ImprimirCaixaPaleteVisible
        {
            // Requires the pallet tab, reprint permission and a quantity-type pallet. With no
            // pallet loaded, the null-conditional comparison is false, so the button is hidden.
            get { return TabPalete && ReimpressaoCaixa && (Palete?.Tipo == TipoPaleteEnum.Quantidade); }
        }

        public ICommand SalvarPaleteCommand
        {
            get { return GetCommand(SalvarPalete); }
        }

        public ICommand AtualizarPesosPaleteCommand
        {
            get { return GetCommand(AtualizarPesosPalete); }
        }

        public ICommand FecharPaleteCommand
        {
            get { return GetCommand(FecharPalete); }
        }

        public ICommand ImprimirPaleteCommand
        {
            get { return GetCommand(ImprimirPalete); }
        }

        public ICommand EstornarPaleteCommand
        {
            get { return GetCommand(EstornarPalete); }
        }

        public ICommand ImprimirCaixasCommand
        {
            get { return GetCommand(ImprimirCaixas); }
        }

        public ICommand ImprimirEnderecoCommand
        {
            get { return GetCommand(ImprimirEndereco); }
        }


        /// <summary>
        /// ValidarPalete runs before IsProcessing is set, so a missing pallet shows its error
        /// without toggling the busy state. The object sent to Alterar carries only the keys, the
        /// current user and the observation from the loaded pallet.
        /// </summary>
        public async Task SalvarPalete()
        {
            try
            {
                ValidarPalete();

                IsProcessing = true;

                if (await DisplayConfirm("Deseja realmente salvar?"))
                {
                    var palete = new Palete
                    {
                        CdEmpresa = Palete.CdEmpresa,
                        CdFilial = Palete.CdFilial,
                        Codigo = Palete.Codigo,
                        CdUsuario = UsuarioAtual.CdUsuario,
                        DsObservacao = Palete.DsObservacao
                    };

                    await PaleteService.Alterar(palete);

                    DisplayMessageSuccess();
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

        public async Task AtualizarPesosPalete()
        {
            try
            {
                ValidarPalete();

                // Opens the close-pallet dialog in update-weight mode. Only a non-null result
                // reloads the pallet, so cancelling leaves the screen as it was. This action does
                // not set IsProcessing.
                if (await FecharPaleteViewModel.Open(Palete.Codigo, CdProgramaAtual, null, AcaoRetornoEnum.AtualizarPesoPalete) != null)
                {
                    await ConsultarPalete(Palete.Codigo);
                }
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        public async Task FecharPalete()
        {
            try
            {
                ValidarPalete();

                // Closing is refused with an alert unless the pallet is still open.
                if (Palete.Status != StatusPaleteEnum.Aberto)
                {
                    DisplayMessageAlert("Palete não está aberto");
                    return;
                }

                // Same dialog as AtualizarPesosPalete but in close mode. After a non-null result
                // the pallet is reloaded so its status and label reflect the change.
                if (await FecharPaleteViewModel.Open(Palete.Codigo, CdProgramaAtual, null, AcaoRetornoEnum.FecharPalete) != null)
                {
                    await ConsultarPalete(Palete.Codigo);
                }
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        public async Task EstornarPalete()
        {
            try
            {
                // Both validations throw before the busy flag and the confirmation, so the user is
                // never asked to confirm an action they cannot perform.
                ValidarPalete();

                ValidarPermissaoEstorno();

                IsProcessing = true;

                if (await DisplayConfirm("Confirma o estorno da paletização?"))
                {
                    // Reverses the whole pallet with the chosen reason, the user, the observation,
                    // the program and the platform. Afterwards the pallet is reloaded to show its
                    // new state.
                    await PaleteService.EstornarPaletizacao(Palete.CdEmpresa, Palete.CdFilial, Palete.Codigo, MotivoEstorno.Codigo, UsuarioAtual.CdUsuario, Palete.DsObservacao, CdProgramaAtual, PlataformaAtual.Codigo);

                    DisplayMessageSuccess();

                    await ConsultarPalete(Palete.Codigo);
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

        public async Task ImprimirPalete()
        {
            try
            {
                ValidarPalete();

                // This is the reverse of FecharPalete's check: the pallet label can be printed
                // only once the pallet is no longer open.
                if (Palete.Status == StatusPaleteEnum.Aberto)
                {
                    DisplayMessageAlert("Palete está aberto.");
                    return;
                }

                IsProcessing = true;

                if (await DisplayConfirm("Confirma a impressão da etiqueta do palete?"))
                {
                    await ImpressaoService.ImprimirEtiqueta(Palete.Codigo, PlataformaAtual.Codigo);
                    DisplayMessageSuccess();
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

        public async Task ImprimirCaixas()
        {
            try
            {
                ValidarPalete();

                ValidarPermissaoImpressao();

                // Volume-controlled pallets are refused. This matches the Tipo condition in
                // ImprimirCaixaPaleteVisible.
                if (Palete.Tipo != TipoPaleteEnum.Quantidade)
                {
                    DisplayMessageAlert("Palete controlado por volume.");
                    return;
                }

                IsProcessing = true;

                // Printing is delegated to the box printing dialog for this pallet. The busy flag
                // stays set until the dialog's task completes.
                await ImpressaoCaixasPaleteViewModel.Open(Palete.Codigo, CdProgramaAtual);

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

        public async Task ImprimirEndereco()
        {
            try
            {
                // Apart from a loaded pallet, no status or permission is checked before printing
                // the address label.
                ValidarPalete();

                IsProcessing = true;

                if (await DisplayConfirm("Confirma a impressão da etiqueta de endereço?"))
                {
                    await ImpressaoService.ImprimirEtiquetaEnderecoPalete(Palete.Codigo, PlataformaAtual.Codigo);
                    DisplayMessageSuccess();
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
        /// Has no try/catch of its own, so every caller wraps it to show errors and manage
        /// IsProcessing.
        /// </summary>
        public async Task ConsultarPalete(string cdBarraPalete)
        {
            await ValidarPermissaoInventario();

            // Palete is assigned before the null check, so a failed lookup already clears the
            // previous pallet.
            Palete = await PaleteService.ObterPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdBarraPalete, true);

            if (Palete == null)
            {
                // LimparCampos follows the active tab. When this is reached from the box tab, it
                // clears the box fields instead of the pallet ones.
                LimparCampos();
                DisplayMessageAlert("Palete não encontrado.");
                return;
            }

            CaixaPalete = Palete.Itens.FirstOrDefault();

            // The position is looked up only when the pallet has a storage position. Otherwise the
            // previous position is cleared so it cannot remain from an earlier pallet.
            if (Palete.CdEstocagemPosicao != null)
            {
                var endereco = await EnderecoService.ObterPosicao(Palete.CdEmpresa, Palete.CdFilial, (int)Palete.CdEstocagemPosicao);
                PosicaoPalete = endereco;
            }
            else
            {
                PosicaoPalete = null;
            }

            // verificar se é completo.

            var paleteIncompleto = await PaleteService.ObterPaleteIncompleto(Palete.CdEmpresa, Palete.CdFilial, Palete.CdItem, Palete.CdLocalEstoque, Palete.Codigo);

            // Only the first row is compared. For example, 40 boxes on the pallet against 40
            // registered gives Palete Completo, 42 against 40 gives Palete Qt Superior, and 30
            // against 40 gives Palete Incompleto. An empty result is also shown as complete.
            if (paleteIncompleto.Count > 0)
            {
                if (paleteIncompleto[0].qt_cx_palete == paleteIncompleto[0].qt_cx_cadastro)
                {
                    lblPaleteIncompleto = "Palete Completo";
                }
                else if (paleteIncompleto[0].qt_cx_palete > paleteIncompleto[0].qt_cx_cadastro)
                {
                    lblPaleteIncompleto = "Palete Qt Superior";
                }
                else
                {
                    lblPaleteIncompleto = "Palete Incompleto";
                }
            }
            else
            {
                lblPaleteIncompleto = "Palete Completo";
            }
        }

        public void ValidarPalete()
        {
            // Every pallet command calls this first, so they all require a pallet loaded by a scan
            // or a selection.
            if (Palete == null)
                throw new JALBEREXException("Palete não informado.");
        }
        #endregion

        #region Caixa

        private ObservableCollection<RefCodes> _ListaMotivosReimpressao;
        /// <summary>
        /// Filled once by CarregarMotivosReimpressao on the first show, with a placeholder entry at
        /// the start.
        /// </summary>
        public ObservableCollection<RefCodes> ListaMotivosReimpressao
        {
            get => _ListaMotivosReimpressao;
            set
            {
                if (Equals(ListaMotivosReimpressao, value))
                    return;

                _ListaMotivosReimpressao = value;
                RaisePropertyChanged(nameof(ListaMotivosReimpressao));
            }
        }

        private RefCodes _MotivoReimpressaoSelecionado;
        /// <summary>
        /// Starts on the placeholder. ImprimirCaixa refuses to print while the selection's LowValue
        /// is null.
        /// </summary>
        public RefCodes MotivoReimpressaoSelecionado
        {
            get => _MotivoReimpressaoSelecionado;
            set
            {
                if (Equals(_MotivoReimpressaoSelecionado, value))
                    return;

                _MotivoReimpressaoSelecionado = value;
                RaisePropertyChanged(nameof(MotivoReimpressaoSelecionado));
            }
        }

        private ControleEstoque _Caixa;
        /// <summary>
        /// EstornarCaixaVisible depends on the box's pallet barcode, so it is refreshed whenever
        /// the box changes.
        /// </summary>
        public ControleEstoque Caixa
        {
            get { return _Caixa; }
            set
            {
                if (Equals(_Caixa, value)) return;

                _Caixa = value;
                RaisePropertyChanged(nameof(EstornarCaixaVisible));
                RaisePropertyChanged(nameof(Caixa));
            }
        }

        private Posicao _PosicaoCaixa;
        public Posicao PosicaoCaixa
        {
            get { return _PosicaoCaixa; }
            set
            {
                if (Equals(_PosicaoCaixa, value)) return;

                _PosicaoCaixa = value;
                RaisePropertyChanged(nameof(PosicaoCaixa));
            }
        }

        public bool EstornarCaixaVisible
        {
            // Reversal is offered only for a box that is currently on a pallet, meaning its
            // CdBarraPalete is not empty.
            get { return TabCaixa && MotivoEstorno != null && !string.IsNullOrEmpty(Caixa?.CdBarraPalete); }
        }

        public bool ImprimirCaixaVisible
        {
            get { return TabCaixa && ReimpressaoCaixa; }
        }


        public ICommand EstornarPaletizacaoCaixaCommand
        {
            get { return GetCommand(EstornarPaletizacaoCaixa); }
        }

        public ICommand ImprimirCaixaCommand
        {
            get { return GetCommand(ImprimirCaixa); }
        }

        public ICommand SelecionarPaleteCaixaCommand
        {
            get { return GetCommand(SelecionarPaleteCaixa); }
        }

        /// <summary>
        /// Checks run in order: box loaded, then reversal permission, then confirmation. Only after
        /// that is IsProcessing relevant.
        /// </summary>
        public async Task EstornarPaletizacaoCaixa()
        {
            try
            {
                ValidarCaixa();

                ValidarPermissaoEstorno();

                IsProcessing = true;

                if (await DisplayConfirm("Confirma o estorno da paletização da caixa?"))
                {
                    // Passing the box's own pallet barcode with a one-element list reverses only
                    // this volume, instead of the whole pallet as EstornarPalete does.
                    var caixas = new List<string> { Caixa.CdBarraVolume };

                    await PaleteService.EstornarPaletizacao(Caixa.CdEmpresa, Caixa.CdFilial, Caixa.CdBarraPalete, MotivoEstorno.Codigo, UsuarioAtual.CdUsuario, null, CdProgramaAtual, PlataformaAtual.Codigo, caixas);

                    DisplayMessageSuccess();

                    // Reloads the box by its volume barcode. ConsultarCaixa clears the fields
                    // first, so the box reversal button updates from the new data.
                    await ConsultarCaixa(Caixa.CdBarraVolume);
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


        public async Task ImprimirCaixa()
        {
            try
            {
                ValidarCaixa();

                ValidarPermissaoImpressao();

                IsProcessing = true;

                // The placeholder entry has a null LowValue, so leaving it selected stops here
                // with this message. The finally block then resets IsProcessing.
                if (MotivoReimpressaoSelecionado.LowValue == null)
                {
                    throw new JALBEREXException("Informe o motivo de reimpressão");
                }

                // If the reason value does not convert to an integer, the call throws and the
                // catch displays the error.
                int motivoReimpressao = Convert.ToInt32(MotivoReimpressaoSelecionado.LowValue);

                // An item needing primary-label checking must pass the validation dialog first. A
                // false result cancels without any message.
                if (!await ValidarItemEtiqueta(Caixa.CdItem))
                    return;

                if (await DisplayConfirm("Confirma a impressão da etiqueta da caixa novamente?"))
                {
                    // The reprint log is written only after the print call returns, so a failed
                    // print leaves no log entry.
                    await ImpressaoService.ImprimirEtiqueta(Caixa.CdBarraVolume, PlataformaAtual.Codigo);
                    List<ControleEstoque> lista = new List<ControleEstoque> { Caixa };
                    await PaleteService.GravarLogReimpressaoCB(lista, UsuarioAtual.CdUsuario, motivoReimpressao, CdProgramaAtual);
                    DisplayMessageSuccess();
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

        public async Task SelecionarPaleteCaixa()
        {
            try
            {
                ValidarCaixa();

                // A loose box that is not on a pallet does nothing here.
                if (string.IsNullOrEmpty(Caixa.CdBarraPalete))
                    return;

                IsProcessing = true;

                // Loads the box's pallet into the pallet properties. The tab flags are not
                // changed.
                await ConsultarPalete(Caixa.CdBarraPalete);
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

        private async Task CarregarMotivosReimpressao()
        {
            // Uses the same as-cast pattern as ObterMotivoEstorno, so a result of another type
            // leaves the list null.
            var lista = await DependencyContainer.Get<IRefCodesService>().Listar("JALBEREX7152.MOTIVO_REIMPRESSAO") as List<RefCodes>;
            // The placeholder with a null LowValue is what forces the user to choose a real reason
            // before reprinting.
            lista.Add(new RefCodes { LowValue = null, Abbreviation = "Informe o motivo" });
            ListaMotivosReimpressao = new ObservableCollection<RefCodes>();
            // The default ordering puts the null LowValue before every other value, so the
            // placeholder becomes the first entry and is selected on the next line.
            ListaMotivosReimpressao.AddRange(lista.OrderBy(o => o.LowValue).ToList());
            MotivoReimpressaoSelecionado = ListaMotivosReimpressao.FirstOrDefault();
        }

        /// <summary>
        /// Consultar caixa
        /// </summary>
        /// <param name="cdBarraVolume">Código de barras do volume.</param>
        public async Task ConsultarCaixa(string cdBarraVolume)
        {
            // The fields are cleared before the permission check and the lookup, so a failure or a
            // missing box leaves the box fields empty instead of stale.
            LimparCampos();

            await ValidarPermissaoInventario();

            Caixa = await EstoqueService.ObterEstoqueCaixa(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdBarraVolume);

            if (Caixa == null)
            {
                DisplayMessageAlert("Caixa não encontrada.");
                return;
            }

            // PosicaoCaixa was already cleared by LimparCampos on the box tab, so it stays null
            // when the box has no storage position.
            if (Caixa.CdEstocagemPosicao != null)
            {
                var endereco = await EnderecoService.ObterPosicao(Caixa.CdEmpresa, Caixa.CdFilial, (int)Caixa.CdEstocagemPosicao);
                PosicaoCaixa = endereco;
            }
        }

        public void ValidarCaixa()
        {
            // Every box command calls this first.
            if (Caixa == null)
                throw new JALBEREXException("Caixa não informada.");
        }

        private async Task<bool> ValidarItemEtiqueta(int cdItem)
        {
            // Loads the item in the logged-in branch. When its IdChecaPrimaria is "S", the answer
            // comes from the validation dialog. Any other value lets printing go ahead.
            var item = await ItemService.Obter(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdItem);

            if (item.IdChecaPrimaria == "S")
            {
                return await ValidacaoItemEtiquetaViewModel.Open(item);
            }

            return true;
        }

        #endregion

        #region Lista Palete Aberto

        private List<Palete> _Paletes;
        /// <summary>
        /// List of pallets shown for selection. It is replaced as a whole by ListarPaleteAberto and
        /// never edited in place.
        /// </summary>
        public List<Palete> Paletes
        {
            get { return _Paletes; }
            set
            {
                if (Equals(Paletes, value)) return;

                _Paletes = value;
                RaisePropertyChanged(nameof(Paletes));
            }
        }


        public ICommand ListarPaleteAbertoCommand
        {
            get { return GetCommand(ListarPaleteAberto); }
        }

        public ICommand SelecionarPaleteAbertoCommand
        {
            // The command parameter is cast to string before SelecionarPaleteAberto's try block
            // runs, so the binding must pass the pallet barcode as a string.
            get { return GetCommand<object>(codigo => SelecionarPaleteAberto((string)codigo)); }
        }



        /// <summary>
        /// Runs on the first show and again through its command. The inventory permission is
        /// checked before any listing.
        /// </summary>
        public async Task ListarPaleteAberto()
        {
            try
            {
                IsProcessing = true;

                await ValidarPermissaoInventario();

                var lista = await PaleteService.Listar(FilialLogada.CdEmpresa, FilialLogada.Codigo, 1);

                // Sorted with the newest pallets first by creation date before the list is
                // published to the view.
                Paletes = lista.OrderByDescending(x => x.DtCriacao).ToList();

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
        /// Wraps ConsultarPalete with the busy flag and error display, because ConsultarPalete does
        /// not catch its own exceptions.
        /// </summary>
        public async Task SelecionarPaleteAberto(string cdBarraPalete)
        {
            try
            {
                IsProcessing = true;
                await ConsultarPalete(cdBarraPalete);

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
