/*
 * Drives a screen where a user picks a branch, an evaluation date, a cut type, a bone type and a
 * session, then reviews, edits and approves the matching AvaliacaoPremioDesossa kept by a local
 * service. The choices cascade: the list methods for dates, cut types and bone types clear the
 * loaded levels below them, then load the next level filtered by branch, date, user and the
 * SomentePendentes flag. Sincronizar uploads locally stored evaluations, downloads reference data
 * into the local store and reloads Ambiente. The day and hour limits in Ambiente then gate editing
 * through PermiteAtualizar and HabilitaBotaoAprovar. A branch must be chosen first, since every
 * later load reads FilialSelecionada and Ambiente.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Screen state lives in change-notifying properties that the view binds to. The commands wrap
    /// the async methods through GetCommand, and each public async method raises IsProcessing while
    /// it runs and sends exceptions to DisplayError instead of letting them escape.
    /// </summary>
    public class JALBEREX7248ViewModel : BaseViewModel
    {
        public JALBEREX7248ViewModel()
        {
        }

        /// <summary>
        /// Runs when the screen appears. After the base setup it loads the user's branches, and
        /// with exactly one branch it selects it and runs SelecionarFilial (sync, then the date
        /// list), so the user starts at the date choice.
        /// </summary>
        public override async Task OnShow()
        {
            try
            {
                IsProcessing = true;
                await base.OnShow();

                // The branch with Codigo 555 is left out of the choices. When several branches
                // remain, nothing is selected and nothing loads until the user picks one.
                Filiais = UsuarioAtual.Filiais.Where(a => a.Codigo != 555).ToList();

                if (Filiais.Count() == 1)
                {
                    this.FilialSelecionada = Filiais.FirstOrDefault();
                    await SelecionarFilial();
                }

                // Label for the evaluating user: code 42 with name X gives "42 - X".
                this.DsUsuarioAvaliacao = this.UsuarioAtual.CdUsuario + " - " + this.UsuarioAtual.NmUsuario;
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

        #region PROPRIEDADES

        /// <summary>
        /// Both services are resolved from DependencyContainer when the view model is built. The
        /// local one backs every list, the evaluation load and the approval save; the other is used
        /// only inside Sincronizar for the uploads and downloads.
        /// </summary>
        private readonly IAvaliacaoPremioDesossaLocalService AvalPremioDesossaLocalService = DependencyContainer.Get<IAvaliacaoPremioDesossaLocalService>();
        private readonly IAvaliacaoPremioDesossaService AvalPremioDesossaService = DependencyContainer.Get<IAvaliacaoPremioDesossaService>();

        private bool _AvaliacoesCarregadas;
        public bool AvaliacoesCarregadas // Informa se o status Atualizada do carregamento das avaliacoes realizada, para mostrar botao aprovar.
        {
            get { return _AvaliacoesCarregadas; }
            set
            {
                if (_AvaliacoesCarregadas == value) { return; }
                _AvaliacoesCarregadas = value;

                // ConsiderarColetivas and HabilitaBotaoAprovar both read this flag, so they are
                // re-raised here; without this the approve button and the collective flag would
                // show stale values.
                RaisePropertyChanged(nameof(ConsiderarColetivas));
                RaisePropertyChanged(nameof(HabilitaBotaoAprovar));
                RaisePropertyChanged(nameof(AvaliacoesCarregadas));
            }
        }

        /// <summary>
        /// Starts true. CarregarAvaliacoes resets it from the header's approved flag, then may
        /// force it false for a stale sync or an expired day window. ValidaDtAprovacao can also
        /// turn it off, and only CarregarAvaliacoes can turn it back on.
        /// </summary>
        private bool _PermiteAtualizar = true;
        public bool PermiteAtualizar // Decide se as alterações vão ser possíveis conforme a data de aprovação.
        {
            get { return _PermiteAtualizar; }
            set
            {
                if (_PermiteAtualizar == value) { return; }
                _PermiteAtualizar = value;

                RaisePropertyChanged(nameof(HabilitaBotaoAprovar));
                RaisePropertyChanged(nameof(PermiteAtualizar));
            }
        }

        public bool ConsiderarColetivas
        {
            get
            {
                // Returns false until an evaluation is loaded, so it reflects the header's
                // IdConsideraColetiva only after CarregarAvaliacoes has filled Avaliacao.
                if (AvaliacoesCarregadas == false || Avaliacao == null) return false;
                else return Avaliacao.IdConsideraColetiva;
            }
        }

        //Verifica se deve habilitar o botão aprovar.
        public bool HabilitaBotaoAprovar
        {
            get
            {
                // The whole days since the chosen date, truncated, must not exceed
                // QtDiasLimiteAprovacao, which counts as 0 while Ambiente is unset. With a limit
                // of 3, a date 3 days 20 hours back gives 3 > 3, false, and stays enabled; 4 days
                // 2 hours back gives 4 > 3 and disables the button. With no date chosen,
                // DtAvaliacao is DateTime.MinValue, so the gap is huge and the button stays off.
                var dataDiff = DateTime.Now - this.DtAvaliacao;
                var diasDiffLimite = (int)dataDiff.TotalDays > (this.Ambiente?.QtDiasLimiteAprovacao ?? 0);

                // All three conditions must hold: the header is still editable, the date is inside
                // the day window, and an evaluation is loaded for the current filters.
                if ((PermiteAtualizar == true) && (diasDiffLimite == false) && (AvaliacoesCarregadas == true))
                    return true;
                return false;
            }
        }

        private IEnumerable<IFilial> _Filiais;
        public IEnumerable<IFilial> Filiais
        {
            get { return this._Filiais; }
            // Set only from OnShow. List equality here is by reference, so assigning a fresh list
            // always raises the change.
            private set
            {
                if (Equals(this.Filiais, value)) { return; }
                this._Filiais = value;
                this.RaisePropertyChanged(nameof(this.Filiais));
            }
        }

        private IFilial _FilialSelecionada;
        public IFilial FilialSelecionada
        {
            get { return this._FilialSelecionada; }
            set
            {
                if (Equals(this._FilialSelecionada, value)) { return; }
                this._FilialSelecionada = value;
                this.RaisePropertyChanged(nameof(this.FilialSelecionada));
            }
        }

        /// <summary>
        /// Set by Sincronizar: dark green after an online sync completes, red when no connection is
        /// found. It stays unchanged if the sync throws partway.
        /// </summary>
        private Color _CorSincronizacao;
        public Color CorSincronizacao
        {
            get { return _CorSincronizacao; }
            set
            {
                if (_CorSincronizacao == value) { return; }
                _CorSincronizacao = value;

                RaisePropertyChanged(nameof(CorSincronizacao));
            }
        }

        private DateTime _DtSincronizacao;
        /// <summary>
        /// Copied from Ambiente after each sync attempt. CarregarAvaliacoes measures the hours from
        /// this value to now against QtHorasSincronizacaoMinima.
        /// </summary>
        public DateTime DtSincronizacao
        {
            get { return this._DtSincronizacao; }
            set
            {
                if (DateTime.Equals(this._DtSincronizacao, value)) { return; }
                this._DtSincronizacao = value;
                this.RaisePropertyChanged(nameof(this.DtSincronizacao));
            }
        }

        private string _DsDtSincronizacao;
        /// <summary>
        /// Display text for DtSincronizacao, or the not-synchronized label when the stored date is
        /// DateTime.MinValue.
        /// </summary>
        public string DsDtSincronizacao
        {
            get { return this._DsDtSincronizacao; }
            set
            {
                if (string.Equals(this._DsDtSincronizacao, value, StringComparison.Ordinal)) { return; }
                this._DsDtSincronizacao = value;
                this.RaisePropertyChanged(nameof(this.DsDtSincronizacao));
            }
        }

        private string _DsUsuarioAvaliacao;
        public string DsUsuarioAvaliacao
        {
            get { return this._DsUsuarioAvaliacao; }
            set
            {
                if (string.Equals(this._DsUsuarioAvaliacao, value, StringComparison.Ordinal)) { return; }
                this._DsUsuarioAvaliacao = value;
                this.RaisePropertyChanged(nameof(this.DsUsuarioAvaliacao));
            }
        }

        private ParametroAmbiente _Ambiente;
        public ParametroAmbiente Ambiente // Classe que mantém todos as variáveis de ambiente necessárias para Sincronização.
        {
            get { return this._Ambiente; }
            set
            {
                if (Equals(this._Ambiente, value)) { return; }
                this._Ambiente = value;
                // HabilitaBotaoAprovar reads its day limit from Ambiente, so a new parameter set
                // re-evaluates the button.
                RaisePropertyChanged(nameof(this.HabilitaBotaoAprovar));
                RaisePropertyChanged(nameof(this.Ambiente));
            }
        }

        private AvaliacaoPremioDesossa _Avaliacao;
        public AvaliacaoPremioDesossa Avaliacao // Guarda uma avaliação que ja existe, listada assim que o usuario seleciona a data, corte, etc.
        {
            get { return this._Avaliacao; }
            set
            {
                if (Equals(this._Avaliacao, value)) { return; }
                this._Avaliacao = value;

                // ConsiderarColetivas reads IdConsideraColetiva from this object, so it is
                // refreshed along with it.
                RaisePropertyChanged(nameof(this.ConsiderarColetivas));
                RaisePropertyChanged(nameof(this.Avaliacao));
            }
        }

        private List<TipoCortePremioDesossa> _LstTipoCorte;
        public List<TipoCortePremioDesossa> LstTipoCorte // Listar os Tipos de Corte que estiverem disponiveis para os criterios do usuario, da filial, etc.
        {
            get { return this._LstTipoCorte; }
            set
            {
                // The Equals check compares list references, so each reload that returns a new
                // list raises the change even when the contents match.
                if (Equals(this.LstTipoCorte, value)) { return; }
                this._LstTipoCorte = value;
                this.RaisePropertyChanged(nameof(this.LstTipoCorte));
            }
        }

        private TipoCortePremioDesossa _TipoCorteSelecionado;
        public TipoCortePremioDesossa TipoCorteSelecionado //Guardar o tipo selecionado, ele muda as subcategorias de tipo osso e sessão conforme o id.
        {
            get { return _TipoCorteSelecionado; }
            set
            {
                if (Equals(_TipoCorteSelecionado, value)) { return; }
                _TipoCorteSelecionado = value;
                this.RaisePropertyChanged(nameof(this.TipoCorteSelecionado));
            }
        }

        private List<TipoOssoPremioDesossa> _LstTipoOsso;
        public List<TipoOssoPremioDesossa> LstTipoOsso // Listar os Tipos de Osso que estiverem disponiveis para o tipo de corte selecionado e os criterios do usuario.
        {
            get { return this._LstTipoOsso; }
            set
            {
                if (Equals(this.LstTipoOsso, value)) { return; }
                this._LstTipoOsso = value;
                this.RaisePropertyChanged(nameof(this.LstTipoOsso));
            }
        }

        private TipoOssoPremioDesossa _TipoOssoSelecionado;
        public TipoOssoPremioDesossa TipoOssoSelecionado //Guardar o tipo selecionado, ele muda as subcategorias de sessão conforme o id.
        {
            get { return _TipoOssoSelecionado; }
            set
            {
                if (Equals(_TipoOssoSelecionado, value)) { return; }
                _TipoOssoSelecionado = value;
                this.RaisePropertyChanged(nameof(this.TipoOssoSelecionado));
            }
        }

        private List<SessaoPremioDesossa> _LstSessao;
        public List<SessaoPremioDesossa> LstSessao // Listar as sessões que estiverem disponiveis para o tipo de corte e osso selecionado, alem do tipo do usuario.
        {
            get { return this._LstSessao; }
            set
            {
                if (Equals(this.LstSessao, value)) { return; }
                this._LstSessao = value;
                this.RaisePropertyChanged(nameof(this.LstSessao));
            }
        }

        private SessaoPremioDesossa _SessaoSelecionada;
        public SessaoPremioDesossa SessaoSelecionada //Guardar o tipo selecionado.
        {
            get { return _SessaoSelecionada; }
            set
            {
                if (Equals(_SessaoSelecionada, value)) { return; }
                _SessaoSelecionada = value;
                this.RaisePropertyChanged(nameof(this.SessaoSelecionada));
            }
        }

        private ObservableCollection<AvaliacaoIndividual> _AvaliacoesIndividuais;
        public ObservableCollection<AvaliacaoIndividual> AvaliacoesIndividuais // Sempre vai preencher com o resultado vindo do método de pesquisa de avaliações existentes.
        {
            get { return this._AvaliacoesIndividuais; }
            set
            {
                if (Equals(this.AvaliacoesIndividuais, value)) { return; }
                this._AvaliacoesIndividuais = value;
                this.RaisePropertyChanged(nameof(this.AvaliacoesIndividuais));
            }
        }

        private AvaliacaoIndividual _AvalIndividualSelecionada;// Avaliação individual selecionada na tela que mostra os itens avaliados do colaborador.
        public AvaliacaoIndividual AvalIndividualSelecionada
        {
            get { return this._AvalIndividualSelecionada; }
            set
            {
                if (Equals(this._AvalIndividualSelecionada, value)) { return; }
                this._AvalIndividualSelecionada = value;

                this.RaisePropertyChanged(nameof(this.AvalIndividualSelecionada));
            }
        }

        private List<AvaliacaoColetiva> _AvaliacoesColetivas;
        public List<AvaliacaoColetiva> AvaliacoesColetivas
        {
            get { return _AvaliacoesColetivas; }
            set
            {
                if (Equals(_AvaliacoesColetivas, value)) { return; }
                _AvaliacoesColetivas = value;

                // The two labels, the maximum and the two open commands all index into this list,
                // so each is re-raised. The command properties are included so bindings fetch them
                // again for the new list.
                RaisePropertyChanged(nameof(DsAvaliacaoCol1));
                RaisePropertyChanged(nameof(DsAvaliacaoCol2));
                RaisePropertyChanged(nameof(QtMediaColetiva));

                RaisePropertyChanged(nameof(AbrirAvalColetiva1Command));
                RaisePropertyChanged(nameof(AbrirAvalColetiva2Command));
                RaisePropertyChanged(nameof(AvaliacoesColetivas));
            }
        }

        private List<string> _LstDatasDisponiveis;
        public List<string> LstDatasDisponiveis // Carrega uma lista de datas, filtrando pelos critérios do usuáriom, filial, etc.
        {
            get { return this._LstDatasDisponiveis; }
            set
            {
                if (Equals(this._LstDatasDisponiveis, value)) { return; }
                this._LstDatasDisponiveis = value;
                this.RaisePropertyChanged(nameof(this.LstDatasDisponiveis));
            }
        }

        private string _DataSelecionada;
        public string DataSelecionada // Guarda a data que foi selecionada, para pesquisa no banco de dados.
        {
            get { return this._DataSelecionada; }
            set
            {
                if (string.Equals(this._DataSelecionada, value, StringComparison.Ordinal)) { return; }
                this._DataSelecionada = value;
                // DtAvaliacao is parsed from this string and HabilitaBotaoAprovar depends on that
                // date, so both are re-raised with the selection.
                RaisePropertyChanged(nameof(DtAvaliacao));
                RaisePropertyChanged(nameof(HabilitaBotaoAprovar));
                this.RaisePropertyChanged(nameof(this.DataSelecionada));
            }
        }

        public string DsAvaliacaoCol1
        {
            get
            {
                // When the list is set, it must hold at least one entry for this label and two for
                // DsAvaliacaoCol2, since both index it directly.
                if (AvaliacoesColetivas != null)
                    return "Aval. Coletiva 1: \n " + AvaliacoesColetivas[0].QtMedia;
                return "Aval. Coletiva 1: \n 0";
            }
        }

        public string DsAvaliacaoCol2
        {
            get
            {
                if (AvaliacoesColetivas != null)
                    return "Aval. Coletiva 2: \n" + AvaliacoesColetivas[1].QtMedia;
                return "Aval. Coletiva 2: \n 0";
            }
        }

        public string QtMediaColetiva
        {
            get
            {
                if (AvaliacoesColetivas != null)
                {
                    // Max over nullable averages skips nulls, so the label shows the highest
                    // collective average rounded to 2 places: averages 7.456 and 6.1 give 7.46.
                    var maximo = AvaliacoesColetivas.Max(a => a.QtMedia);

                    // A null maximum arises when every average is null or the list is empty. It is
                    // turned to text without rounding.
                    if (maximo == null)
                        return maximo.ToString();

                    return Math.Round(maximo.Value, 2).ToString();
                }

                return "0";
            }
        }

        private int _TamanhoAvaliacoes;
        private bool _somentePendentes = true;
        private string _DsFiltro = "(-) Filtros";
        private bool _isExpanded = true;

        public int TamanhoAvaliacoes
        {
            get { return _TamanhoAvaliacoes; }
            set
            {
                if (_TamanhoAvaliacoes == value) { return; }
                _TamanhoAvaliacoes = value;

                RaisePropertyChanged(nameof(TamanhoAvaliacoes));
            }
        }

        public DateTime DtAvaliacao
        {
            // Parsed with Convert.ToDateTime from the short-date text made in
            // CarregarDatasDisponiveis, so that text must parse back under the same culture. A
            // null selection yields DateTime.MinValue.
            get { return Convert.ToDateTime(this.DataSelecionada); }
        }

        public bool SomentePendentes // Se estiver true mostra somente avaliações pendentes, se não mostra as aprovadas tambem.
        {
            get { return _somentePendentes; }
            set
            {
                if (_somentePendentes != value)
                {
                    _somentePendentes = value;
                    RaisePropertyChanged(nameof(SomentePendentes));

                    // Toggling the filter rebuilds the date list and clears everything below it.
                    // The returned task is not awaited; ListarDatasDisponiveis catches and shows
                    // its own errors.
                    ListarDatasDisponiveis();
                }
            }
        }

        public string DsFiltro
        {
            get { return this._DsFiltro; }
            set
            {
                if (string.Equals(this._DsFiltro, value, StringComparison.Ordinal)) { return; }
                this._DsFiltro = value;
                this.RaisePropertyChanged(nameof(this.DsFiltro));
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    RaisePropertyChanged(nameof(IsExpanded));

                    // Keeps the filter header label in step with the expander: "(-)" when open,
                    // "(+)" when collapsed.
                    if (_isExpanded)
                    {
                        DsFiltro = "(-) Filtros";
                    }
                    else
                    {
                        DsFiltro = "(+) Filtros";
                    }
                }
            }
        }
        #endregion

        #region COMMAND

        /// <summary>
        /// Each command wraps the matching method through GetCommand from the base class.
        /// </summary>
        public System.Windows.Input.ICommand ListarTipoCorteCommand => GetCommand(ListarTipoCorte);
        public System.Windows.Input.ICommand ListarTipoOssoCommand => GetCommand(ListarTipoOsso);
        public System.Windows.Input.ICommand ListarAvaliacoesCommand => GetCommand(ListarAvaliacoes);
        public System.Windows.Input.ICommand ListasSessoesCommand => GetCommand(ListarSessoes);
        public System.Windows.Input.ICommand AprovarCommand => GetCommand(Aprovar);
        public System.Windows.Input.ICommand AtualizarListaCommand => GetCommand(AtualizarLista);
        public System.Windows.Input.ICommand SincronizarCommand => GetCommand(Sincronizar);
        public System.Windows.Input.ICommand SelecionarFilialCommand => GetCommand(SelecionarFilial);
        public System.Windows.Input.ICommand SelecionarDataCommand => GetCommand(SelecionarData);
        /// <summary>
        /// The two collective commands ignore their parameter and open entry 0 or entry 1 of
        /// AvaliacoesColetivas. The edit command casts its parameter to AvaliacaoIndividual.
        /// </summary>
        public System.Windows.Input.ICommand AbrirAvalColetiva1Command => GetCommand<object>(AvaliacaoColetiva1 => AbrirAvalColetiva(AvaliacoesColetivas[0]));
        public System.Windows.Input.ICommand AbrirAvalColetiva2Command => GetCommand<object>(AvaliacaoColetiva2 => AbrirAvalColetiva(AvaliacoesColetivas[1]));
        public System.Windows.Input.ICommand EditarLancamentoIndividualCommand => GetCommand<object>(AvaliacoesIndividuais => EditarLancamentoIndividual((AvaliacaoIndividual)AvaliacoesIndividuais));

        #endregion

        #region MÉTODOS

        /// <summary>
        /// Opens the edit dialog for one collective, then reloads. Avaliacao must already be
        /// loaded, because the validation below checks only the filter selections.
        /// </summary>
        private async Task AbrirAvalColetiva(AvaliacaoColetiva avaliacaoColetiva)
        {
            try
            {
                IsProcessing = true;

                ValidarAbrirAvaliacao();

                // Copies the header's IdConsideraColetiva onto the collective, so the dialog
                // starts from the current header flag.
                avaliacaoColetiva.IdConsideraColetiva = Avaliacao.IdConsideraColetiva;
                // The dialog gets the header's date, company and branch plus the current approve
                // state. Afterwards CarregarAvaliacoes reloads, so the averages and labels show
                // whatever the dialog saved.
                await JALBEREX7248_AlterarColetivoViewModel.Open(avaliacaoColetiva, this.Avaliacao.DtAvaliacao, this.Avaliacao.CdEmpresa, this.Avaliacao.CdFilial, this.HabilitaBotaoAprovar, this.Avaliacao.IdConsideraColetiva);
                await this.CarregarAvaliacoes();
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

        public async Task ListarDatasDisponiveis()
        {
            try
            {
                IsProcessing = true;
                // Empties the cut, bone and session lists, the bone and session selections and the
                // loaded evaluation, and marks no evaluation loaded, before the dates for the
                // current branch and filter are fetched.
                this.LstTipoCorte = null;
                this.TipoOssoSelecionado = null;
                this.LstTipoOsso = null;
                this.TipoOssoSelecionado = null;
                this.LstSessao = null;
                this.SessaoSelecionada = null;
                this.Avaliacao = null;
                this.AvaliacoesColetivas = null;
                this.AvaliacoesIndividuais = null;
                this.AvaliacoesCarregadas = false;
                await CarregarDatasDisponiveis();
            }
            catch (Exception ex)
            {
                // On failure the date list and the chosen date are cleared, so no stale date
                // drives the later loads.
                this.LstDatasDisponiveis = null;
                this.DataSelecionada = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task CarregarDatasDisponiveis()
        {
            // Needs FilialSelecionada and Ambiente. SelecionarFilial fills both through
            // Sincronizar before it calls here.
            var lista = await this.AvalPremioDesossaLocalService.ListarDatasDisponiveis(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, this.UsuarioAtual, SomentePendentes);

            // Dates older than the approval window are dropped. With QtDiasLimiteAprovacao 3 and
            // today the 10th, dataLimite falls on the 7th, so the 7th through the 10th remain, in
            // ascending order.
            DateTime dataLimite = DateTime.Now.AddDays(-Ambiente.QtDiasLimiteAprovacao); //Busca data a partir da data limite de aprovação.

            lista = lista.FindAll(w => w.Value.Date >= dataLimite.Date).OrderBy(x => x.Value).ToList();

            // Each date becomes a short-date string in the current culture; DtAvaliacao parses the
            // chosen one back.
            this.LstDatasDisponiveis = lista.ConvertAll(date => Convert.ToDateTime(date).ToShortDateString());

        }

        public async Task ListarTipoCorte()
        {
            try
            {
                IsProcessing = true;
                // Clears the bone and session levels and the loaded evaluation, so nothing from
                // the previous date stays on screen. The cut list itself is replaced by the load
                // below.
                this.LstTipoOsso = null;
                this.TipoOssoSelecionado = null;
                this.LstSessao = null;
                this.SessaoSelecionada = null;
                this.Avaliacao = null;
                this.AvaliacoesColetivas = null;
                this.AvaliacoesIndividuais = null;
                this.AvaliacoesCarregadas = false;
                await CarregarTipoCorte();
            }
            catch (Exception ex)
            {
                // On failure the cut list and its selection are emptied, so no stale cut stays
                // selected.
                this.LstTipoCorte = null;
                this.TipoCorteSelecionado = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task CarregarTipoCorte()
        {
            this.LstTipoCorte = await AvalPremioDesossaLocalService.ListarTipoCorteLocal(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, this.UsuarioAtual, DtAvaliacao, SomentePendentes, 2);
            // Orders the loaded cut types by IdTipoCorte. A null result from the service stays
            // null.
            this.LstTipoCorte = this.LstTipoCorte?.OrderBy(x => x.IdTipoCorte).ToList();
        }

        public async Task ListarTipoOsso()
        {
            try
            {
                IsProcessing = true;
                this.LstSessao = null;
                this.SessaoSelecionada = null;
                this.Avaliacao = null;
                this.AvaliacoesColetivas = null;
                this.AvaliacoesIndividuais = null;
                this.AvaliacoesCarregadas = false;
                // TipoCorteSelecionado must be set; a null selection throws here and lands in the
                // catch, which empties the bone list.
                await CarregarTipoOsso(this.TipoCorteSelecionado.IdTipoCorte);
            }
            catch (Exception ex)
            {
                this.LstTipoOsso = null;
                this.TipoOssoSelecionado = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task CarregarTipoOsso(int idTipoCorte)
        {
            // Queries by the current TipoCorteSelecionado id together with branch, date and the
            // pending filter, then orders by IdTipoOsso.
            this.LstTipoOsso = await this.AvalPremioDesossaLocalService.ListarTipoOssoLocal(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, this.TipoCorteSelecionado.IdTipoCorte, DtAvaliacao, SomentePendentes);
            this.LstTipoOsso = this.LstTipoOsso?.OrderBy(x => x.IdTipoOsso).ToList();
        }

        public async Task ListarAvaliacoes()
        {
            try
            {
                IsProcessing = true;

                await this.CarregarAvaliacoes();
            }
            catch (Exception ex)
            {
                // Unlike the list methods above, nothing is cleared before the load. On failure
                // only the individual list and its selection are reset.
                this.AvaliacoesIndividuais = null;
                this.AvalIndividualSelecionada = null;

                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task CarregarAvaliacoes()
        {
            AvaliacoesCarregadas = true;
            // The filter needs branch, cut, bone and session all chosen. Any null selection throws
            // here, and each caller catches and displays the error.
            AvaliacaoPremioDesossa filtro = new AvaliacaoPremioDesossa()
            {
                CdEmpresa = this.FilialSelecionada.CdEmpresa,
                CdFilial = this.FilialSelecionada.Codigo,
                IdTipoCorte = this.TipoCorteSelecionado.IdTipoCorte,
                DsTipoCorte = this.TipoCorteSelecionado.DsTipoCorte,
                IdTipoOsso = this.TipoOssoSelecionado.IdTipoOsso,
                DsTipoOsso = this.TipoOssoSelecionado.DsTipoOsso,
                IdSessao = this.SessaoSelecionada.IdSessao,
                DsSessao = this.SessaoSelecionada.DsSessao,
                DtAvaliacao = DtAvaliacao
            };
            // Obter returns the stored evaluation for this combination. Its individual and
            // collective lists feed the two displays below.
            this.Avaliacao = await this.AvalPremioDesossaLocalService.Obter(filtro);

            // Individuals are copied into a new collection sorted by employee name. Both edit
            // dialogs call back here afterwards, so edits show up through a full reload.
            this.AvaliacoesIndividuais = new ObservableCollection<AvaliacaoIndividual>(Avaliacao.AvaliacaoIndividual.OrderBy(o => o.NmEmpregado).ToList());
            AvaliacoesColetivas = Avaliacao.AvaliacaoColetiva;

            // Editable only while the header is not approved, that is IdAprovada 0.
            PermiteAtualizar = Avaliacao.IdAprovada == 0;

            // If the truncated hours since the last sync exceed QtHorasSincronizacaoMinima,
            // editing locks. With a minimum of 12, 13.5 hours gives 13 > 12 and locks; 12.9 hours
            // gives 12 and stays open. A store never synced (DtSincronizacao MinValue) gives a
            // huge gap and locks.
            if ((int)(DateTime.Now - DtSincronizacao).TotalHours > Ambiente.QtHorasSincronizacaoMinima)
            {
                PermiteAtualizar = false;
                DisplayAlert($"É necessário sincronizar os dados após {Ambiente.QtHorasSincronizacaoMinima} da ultima sincronização");
            }

            // The day-window check runs last and can only turn editing off, never back on.
            ValidaDtAprovacao();
        }

        public async Task ListarSessoes()
        {
            try
            {
                IsProcessing = true;

                await this.CarregarSessoes();
            }
            catch (Exception ex)
            {
                this.LstSessao = null;
                this.SessaoSelecionada = null;

                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task CarregarSessoes()
        {
            // Sessions are looked up by the chosen bone type, date, pending filter and user, then
            // ordered by IdSessao. A null TipoOssoSelecionado throws, and the catch clears the
            // session list.
            var listaSessao = await this.AvalPremioDesossaLocalService.ListarSessaoLocal(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, this.TipoOssoSelecionado.IdTipoOsso, DtAvaliacao, SomentePendentes, this.UsuarioAtual, 2);
            this.LstSessao = listaSessao?.OrderBy(x => x.IdSessao).ToList();
        }

        public void ValidarAbrirAvaliacao()
        {
            // Throws a JALBEREXException for the first missing choice, checked in the order cut,
            // bone, session, so the message names only the earliest gap.
            if (TipoCorteSelecionado == null)
                throw new JALBEREXException("Família não selecionada");

            if (TipoOssoSelecionado == null)
                throw new JALBEREXException("Tipo de osso não selecionado");

            if (SessaoSelecionada == null)
                throw new JALBEREXException("Sessão não selecionada");

            if (DtAvaliacao == null)
                throw new JALBEREXException("Data da avaliação não selecionada");
        }

        public void ValidaDtAprovacao()
        {
            // Uses the same truncated-day rule as HabilitaBotaoAprovar but reads Ambiente
            // directly, so Ambiente must be loaded. Past the limit it turns PermiteAtualizar off
            // and alerts; inside the limit it leaves the flag unchanged.
            var dataDiff = DateTime.Now - DtAvaliacao;

            if (((int)(dataDiff).TotalDays > Ambiente.QtDiasLimiteAprovacao))
            {
                PermiteAtualizar = false;
                DisplayAlert("Limite de dias para aprovação excedido para essa data");
            }
        }

        public async Task Aprovar()
        {
            try
            {
                IsProcessing = true;

                // Marks the loaded header approved with the current time and the user's
                // registration number and name before the local save. Avaliacao must be loaded.
                this.Avaliacao.IdAprovada = 1;
                this.Avaliacao.DtAprovacao = DateTime.Now;
                this.Avaliacao.CdGestorAprovador = UsuarioAtual.CdMatricula;
                this.Avaliacao.NmGestorAprovador = UsuarioAtual.NmUsuario;

                await this.AvalPremioDesossaLocalService.AprovarAvaliacaoPremioDesossa(this.Avaliacao);

                // Sincronizar then uploads the locally listed evaluations and refreshes the
                // screen. It catches its own errors, so the success message appears once the local
                // save has completed.
                await Sincronizar();

                DisplayMessageSuccess("Operação realizada com sucesso.");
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

        public async Task AtualizarLista()
        {
            try
            {
                IsProcessing = true;

                // The setter ignores an unchanged value, so setting null and then the same
                // collection forces two change notifications and makes bindings re-read the
                // current items.
                var temp = this.AvaliacoesIndividuais;
                this.AvaliacoesIndividuais = null;
                this.AvaliacoesIndividuais = temp;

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

        public async Task Sincronizar()
        {
            try
            {
                IsProcessing = true;

                // Online, it pushes local evaluations, pulls reference data and writes it to the
                // local store. Offline, it only marks the status red. Both paths then reload
                // Ambiente from the local store, so an offline session keeps the last stored
                // parameters.
                var conectividade = new Conectivity();
                if (conectividade.IsConnected())
                {
                    // The registration number is fetched only when missing on the user object.
                    // Aprovar and the user-release query both use it.
                    if (UsuarioAtual.CdMatricula == null)
                        this.UsuarioAtual.CdMatricula = await AvalPremioDesossaService.ConsultaMatricula(UsuarioAtual.CdUsuario);
                    var avaliacoesOut = await AvalPremioDesossaLocalService.ListarAvaliacoes(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, null);

                    // The upload runs before any download, so local changes are sent before
                    // AtualizaDadosBaseLocal writes the downloaded data into the store.
                    if (avaliacoesOut.Count > 0)
                        await this.AvalPremioDesossaService.AtualizarAvaliacaoPremioDesossa(avaliacoesOut);

                    // The parameters are read and stored under the key JALBEREX7247, and Ambiente
                    // below is read back from that same key.
                    ParametroAmbiente parametroPremio = await AvalPremioDesossaService.BuscarParametroPremio("JALBEREX7247");
                    List<TipoCortePremioDesossa> lstTipoCorte = await AvalPremioDesossaService.ListarTipoCorte(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo);
                    List<TipoOssoPremioDesossa> lstTipoOsso = await AvalPremioDesossaService.ListarTipoOsso(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, null);
                    List<SessaoPremioDesossa> lstSessao = await AvalPremioDesossaService.ListarSessao(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, null, null);
                    List<LiberacaoUsuarioPremioDesossa> lstUsuarioLiberacao = await AvalPremioDesossaService.ListarLiberacaoUsuario(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, UsuarioAtual.CdUsuario, UsuarioAtual.CdMatricula, CdProgramaAtual);
                    List<AvaliacaoIndividual> lstColaboradores = await AvalPremioDesossaService.ListarEmpregados(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, UsuarioAtual.CdUsuario);

                    var lstAval = await AvalPremioDesossaService.ListarAvaliacoes(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, UsuarioAtual.CdUsuario);

                    // All downloaded lists and the parameter set go to the local store in one
                    // call, for this branch and under the same program key used to read Ambiente.
                    await AvalPremioDesossaLocalService.AtualizaDadosBaseLocal(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, "JALBEREX7247", lstTipoCorte, lstTipoOsso, lstSessao, lstColaboradores, lstAval, lstUsuarioLiberacao, parametroPremio);

                    CorSincronizacao = Color.DarkGreen;

                }
                else
                {
                    CorSincronizacao = Color.Red;
                }

                Ambiente = await AvalPremioDesossaLocalService.BuscarParametroPremio(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, "JALBEREX7247");

                DtSincronizacao = Ambiente.DtSincronizacao;

                // DateTime.MinValue in the stored parameters means no sync has been recorded.
                if (DtSincronizacao != DateTime.MinValue)
                    DsDtSincronizacao = DtSincronizacao.ToString();
                else
                    DsDtSincronizacao = "Não Sincronizado";

                // If an evaluation for this branch was on screen, the date list is rebuilt, which
                // also clears the lower levels. Otherwise only the loaded evaluation state is
                // dropped.
                if (AvaliacoesCarregadas && Avaliacao != null && Avaliacao.CdEmpresa == FilialSelecionada.CdEmpresa && Avaliacao.CdFilial == FilialSelecionada.Codigo)
                    await this.ListarDatasDisponiveis();
                else
                {
                    this.Avaliacao = null;
                    this.AvaliacoesColetivas = null;
                    this.AvaliacoesIndividuais = null;
                    this.AvaliacoesCarregadas = false;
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

        public async Task SelecionarFilial()
        {
            try
            {
                IsProcessing = true;
                // Clears the three lower lists, syncs the newly chosen branch so its local data
                // and Ambiente exist, then loads its dates. This order is required because the
                // date load reads Ambiente.
                this.LstTipoOsso = null;
                this.LstTipoCorte = null;
                this.LstSessao = null;

                await this.Sincronizar();

                await this.ListarDatasDisponiveis();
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

        public async Task SelecionarData()
        {
            try
            {
                IsProcessing = true;
                // Nothing happens while IsFirstShow is true. Otherwise the day-window check may
                // lock editing first, and then the cut list for the new date is loaded.
                if (IsFirstShow == false)
                {
                    ValidaDtAprovacao();

                    await this.ListarTipoCorte();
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

        private async Task EditarLancamentoIndividual(AvaliacaoIndividual avaliacaoIndividual)
        {
            try
            {
                // Returns without opening the dialog when approving is not allowed. This leaves
                // rows read-only once the header is approved, the day window has passed, the sync
                // is too old, or no evaluation is loaded.
                if (this.HabilitaBotaoAprovar == false)
                    return;

                IsProcessing = true;

                // After the dialog closes, the evaluation is reloaded so saved changes appear in
                // the lists and the collective averages.
                await JALBEREX7248_AlterarIndividualViewModel.Open(avaliacaoIndividual, this.Avaliacao.DtAvaliacao);
                await this.CarregarAvaliacoes();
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
