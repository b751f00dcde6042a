/*
 * Drives a modal screen for choosing employees to lend from another session's individual
 * evaluations, and hands the chosen rows back to the caller. Open sets company, branch, evaluated
 * session, date and filter mode, pushes the modal and waits for its result; a null result becomes
 * a cancel error. With filters enabled, OnShow loads cut types, and the commands then step through
 * cut, bone and session lists, each reload clearing the levels below it. With filters disabled,
 * the caller's cut, bone and session are used and OnShow loads the evaluations at once. Confirmar
 * keeps the rows flagged IdEmprestar, stores them as a success Result and pops the modal with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Every property setter writes its backing field and raises a change notice only when the
    /// value differs. For List properties Equals compares references, so putting the same instance
    /// back raises nothing.
    /// </summary>
    public class JALBEREX7247_ColabEmprestadoViewModel : BaseViewModel
    {

        #region Referências

        /// <summary>
        /// Serviço local para avaliação de premio de desossa.
        /// </summary>
        private readonly IAvaliacaoPremioDesossaLocalService AvalPremioDesossaLocalService = DependencyContainer.Get<IAvaliacaoPremioDesossaLocalService>();

        /// <summary>
        /// Serviço remoto para avaliação de premio de desossa.
        /// </summary>
        private readonly IAvaliacaoPremioDesossaService AvalPremioDesossaService = DependencyContainer.Get<IAvaliacaoPremioDesossaService>();

        /// <summary>
        /// Resultado do processo.
        /// </summary>
        private Result<List<AvaliacaoIndividual>> Result = new ErrorResult<List<AvaliacaoIndividual>>("Operação cancelada.");

        #endregion

        #region Fieds

        /// <summary>
        /// Starts true, so the refresh action is allowed unless something turns it off.
        /// </summary>
        private bool _PermiteAtualizar = true;
        private bool _AvaliacoesCarregadas;
        private int _CdEmpresa;
        private int _CdFilial;
        private AvaliacaoPremioDesossa _Avaliacao;
        private List<TipoCortePremioDesossa> _LstTipoCorte;
        private TipoCortePremioDesossa _TipoCorteSelecionado;
        private List<TipoOssoPremioDesossa> _LstTipoOsso;
        private TipoOssoPremioDesossa _TipoOssoSelecionado;
        private List<SessaoPremioDesossa> _LstSessao;
        /// <summary>
        /// The source session whose evaluations are loaded. In fixed-filter mode Open sets it to
        /// the same object as SessaoAvaliada.
        /// </summary>
        private SessaoPremioDesossa _SessaoSelecionada;
        /// <summary>
        /// The session under evaluation. CarregarSessoes drops it from the session list so it
        /// cannot be picked as its own source.
        /// </summary>
        private SessaoPremioDesossa _SessaoAvaliada;
        private List<AvaliacaoIndividual> _AvaliacoesIndividuais;
        /// <summary>
        /// Evaluations passed in by the caller for the evaluated session; in fixed-filter mode they
        /// decide which employees are removed from the loaded list.
        /// </summary>
        private List<AvaliacaoIndividual> _AvaliacoesColInd;
        /// <summary>
        /// Registration numbers passed in by Open; in fixed-filter mode, rows whose CdMtEmpregado
        /// appears here come pre-marked for lending.
        /// </summary>
        private List<string> _AvalIndSomenteColetivas;
        private AvaliacaoIndividual _AvalIndividualSelecionada;
        /// <summary>
        /// Starts as an empty list rather than null, so reads before any assignment get an empty
        /// list.
        /// </summary>
        private List<AmostragemColetiva> _AmostragensColetiva = new List<AmostragemColetiva>();
        private int _TamanhoAvaliacoes;
        /// <summary>
        /// Must hold a value before CarregarAvaliacoes runs, because it reads .Value, which throws
        /// on null.
        /// </summary>
        private DateTime? _DtAvaliacao;
        /// <summary>
        /// Starts true; Open overwrites it with the caller's mode before the modal is shown.
        /// </summary>
        private bool _HabilitaFiltros = true;

        #endregion

        #region Propriedades


        /// <summary>
        /// Informa se o botão de atualizar deverá ficar visível.
        /// </summary>
        public bool PermiteAtualizar
        {
            get { return _PermiteAtualizar; }
            set
            {
                if (_PermiteAtualizar == value)
                    return;
                _PermiteAtualizar = value;
                RaisePropertyChanged(nameof(PermiteAtualizar));
            }
        }

        /// <summary>
        /// Informa que as avaliações individuais foram carregadas.
        /// </summary>
        public bool AvaliacoesCarregadas
        {
            get { return _AvaliacoesCarregadas; }
            set
            {
                if (_AvaliacoesCarregadas == value)
                    return;
                _AvaliacoesCarregadas = value;
                RaisePropertyChanged(nameof(AvaliacoesCarregadas));
            }
        }

        /// <summary>
        /// Código da Empresa.
        /// </summary>
        public int CdEmpresa
        {
            get { return _CdEmpresa; }
            set
            {
                if (_CdEmpresa == value)
                    return;
                _CdEmpresa = value;
                RaisePropertyChanged(nameof(CdEmpresa));
            }
        }

        /// <summary>
        /// Código da Filial.
        /// </summary>
        public int CdFilial
        {
            get { return _CdFilial; }
            set
            {
                if (_CdFilial == value)
                    return;
                _CdFilial = value;
                RaisePropertyChanged(nameof(CdFilial));
            }
        }

        /// <summary>
        /// Avaliação de premio de desossa.
        /// </summary>
        public AvaliacaoPremioDesossa Avaliacao
        {
            get { return _Avaliacao; }
            set
            {
                if (Equals(_Avaliacao, value))
                    return;

                _Avaliacao = value;
                RaisePropertyChanged(nameof(Avaliacao));
            }
        }

        /// <summary>
        /// Lista de tipo de cortes.
        /// </summary>
        public List<TipoCortePremioDesossa> LstTipoCorte
        {
            get { return _LstTipoCorte; }
            set
            {
                if (Equals(LstTipoCorte, value))
                    return;

                _LstTipoCorte = value;
                RaisePropertyChanged(nameof(LstTipoCorte));
            }
        }

        /// <summary>
        /// Tipôo de corte utilizado como filtro.
        /// </summary>
        public TipoCortePremioDesossa TipoCorteSelecionado
        {
            get { return _TipoCorteSelecionado; }
            set
            {
                if (Equals(_TipoCorteSelecionado, value))
                    return;

                _TipoCorteSelecionado = value;
                RaisePropertyChanged(nameof(TipoCorteSelecionado));
            }
        }

        /// <summary>
        /// Lista de tipos de ossos.
        /// </summary>
        public List<TipoOssoPremioDesossa> LstTipoOsso
        {
            get { return _LstTipoOsso; }
            set
            {
                if (Equals(LstTipoOsso, value))
                    return;

                _LstTipoOsso = value;
                RaisePropertyChanged(nameof(LstTipoOsso));
            }
        }

        /// <summary>
        /// Tipôo de osso utilizado como filtro.
        /// </summary>
        public TipoOssoPremioDesossa TipoOssoSelecionado
        {
            get { return _TipoOssoSelecionado; }
            set
            {
                if (Equals(_TipoOssoSelecionado, value))
                    return;

                _TipoOssoSelecionado = value;
                RaisePropertyChanged(nameof(TipoOssoSelecionado));
            }
        }

        /// <summary>
        /// Lsita de sessões.
        /// </summary>
        public List<SessaoPremioDesossa> LstSessao
        {
            get { return _LstSessao; }
            set
            {
                if (Equals(LstSessao, value))
                    return;

                _LstSessao = value;
                RaisePropertyChanged(nameof(LstSessao));
            }
        }

        /// <summary>
        /// Sessão utilizada como filtro.
        /// </summary>
        public SessaoPremioDesossa SessaoSelecionada
        {
            get { return _SessaoSelecionada; }
            set
            {
                if (Equals(_SessaoSelecionada, value))
                    return;

                _SessaoSelecionada = value;
                RaisePropertyChanged(nameof(SessaoSelecionada));
            }
        }

        /// <summary>
        /// Sessão que está sendo avaliada.
        /// </summary>
        public SessaoPremioDesossa SessaoAvaliada
        {
            get { return _SessaoAvaliada; }
            set
            {
                if (Equals(_SessaoAvaliada, value))
                    return;

                _SessaoAvaliada = value;
                RaisePropertyChanged(nameof(SessaoAvaliada));
            }
        }

        /// <summary>
        /// Lista de avaliações individuais que serão exibidas na lista.
        /// </summary>
        public List<AvaliacaoIndividual> AvaliacoesIndividuais
        {
            get { return _AvaliacoesIndividuais; }
            set
            {
                if (Equals(AvaliacoesIndividuais, value))
                    return;

                _AvaliacoesIndividuais = value;
                RaisePropertyChanged(nameof(AvaliacoesIndividuais));
            }
        }

        /// <summary>
        /// Lista de avaliações individuais com avaliação colteiva.
        /// </summary>
        public List<AvaliacaoIndividual> AvaliacoesColInd
        {
            get { return _AvaliacoesColInd; }
            set
            {
                if (Equals(AvaliacoesColInd, value))
                    return;

                _AvaliacoesColInd = value;
                RaisePropertyChanged(nameof(AvaliacoesColInd));
            }
        }

        /// <summary>
        /// Lista de avaliações individuais a mostrar apenas coletivas.
        /// </summary>
        public List<string> AvalIndSomenteColetivas
        {
            get { return _AvalIndSomenteColetivas; }
            set
            {
                if (Equals(AvalIndSomenteColetivas, value))
                    return;

                _AvalIndSomenteColetivas = value;
                RaisePropertyChanged(nameof(AvalIndSomenteColetivas));
            }
        }

        /// <summary>
        /// Avaliação individual selecionada.
        /// </summary>
        public AvaliacaoIndividual AvalIndividualSelecionada
        {
            get { return _AvalIndividualSelecionada; }
            set
            {
                if (Equals(_AvalIndividualSelecionada, value))
                    return;

                _AvalIndividualSelecionada = value;
                RaisePropertyChanged(nameof(AvalIndividualSelecionada));
            }
        }

        /// <summary>
        /// Lista de amostragens coletivas.
        /// </summary>
        public List<AmostragemColetiva> AmostragensColetiva
        {
            get { return _AmostragensColetiva; }
            set
            {
                if (Equals(AmostragensColetiva, value))
                    return;

                _AmostragensColetiva = value;
                RaisePropertyChanged(nameof(AmostragensColetiva));
            }
        }

        /// <summary>
        /// Quantidade de avaliações.
        /// </summary>
        public int TamanhoAvaliacoes
        {
            get { return _TamanhoAvaliacoes; }
            set
            {
                if (_TamanhoAvaliacoes == value)
                    return;

                _TamanhoAvaliacoes = value;
                RaisePropertyChanged(nameof(TamanhoAvaliacoes));
            }
        }

        /// <summary>
        /// Data da avaliação.
        /// </summary>
        public DateTime? DtAvaliacao
        {
            get { return _DtAvaliacao; }
            set
            {
                // Nullable dates compare by value here: null against null, or the same date,
                // raises no notice.
                if (Equals(DtAvaliacao, value))
                    return;

                _DtAvaliacao = value;
                RaisePropertyChanged(nameof(DtAvaliacao));
            }
        }

        /// <summary>
        /// Habilita o uso de filtros.
        /// </summary>
        public bool HabilitaFiltros
        {
            get { return _HabilitaFiltros; }
            set
            {
                if (_HabilitaFiltros == value)
                    return;

                _HabilitaFiltros = value;
                // The derived property has no field of its own, so its notice is raised here
                // whenever the value it mirrors changes.
                RaisePropertyChanged(nameof(HalibitaDsSessaoSelecionada));
                RaisePropertyChanged(nameof(HabilitaFiltros));
            }
        }

        #region Boleans

        /// <summary>
        /// Always the inverse of HabilitaFiltros: true in fixed-filter mode, when the session
        /// description label replaces the filter pickers.
        /// </summary>
        public bool HalibitaDsSessaoSelecionada { get { return !HabilitaFiltros; } }

        #endregion

        #region String

        private string _DsFiltroSessaoSelecionada;

        /// <summary>
        /// Descrição da sessão que foi utilizada como filtro.
        /// </summary>
        public string DsFiltroSessaoSelecionada
        {
            get { return _DsFiltroSessaoSelecionada; }
            set
            {
                // Ordinal comparison is case-sensitive, and null against null counts as equal, so
                // no notice is raised.
                if (string.Equals(_DsFiltroSessaoSelecionada, value, StringComparison.Ordinal))
                    return;

                _DsFiltroSessaoSelecionada = value;
                RaisePropertyChanged(nameof(DsFiltroSessaoSelecionada));
            }
        }

        #endregion


        #region Commands

        /// <summary>
        /// Comando responsável pelo carregamento dos dados de Tipo de corte.
        /// </summary>
        public ICommand ListarTipoCorteCommand => base.GetCommand(ListarTipoCorte);

        /// <summary>
        /// Comando responsável pelo carregamento dos dados de Tipo de osso.
        /// </summary>
        public ICommand ListarTipoOssoCommand => base.GetCommand(ListarTipoOsso);

        /// <summary>
        /// Comando responsável pelo carregamento dos dados de Avaliações.
        /// </summary>
        public ICommand ListarAvaliacoesCommand => base.GetCommand(ListarAvaliacoes);

        /// <summary>
        /// Comando responsável pelo carregamento dos dados de Sessões.
        /// </summary>
        public ICommand ListasSessoesCommand => base.GetCommand(ListarSessoes);

        /// <summary>
        /// Runs Confirmar, which closes the modal carrying the employees marked for lending.
        /// </summary>
        public ICommand ConfirmarCommand => base.GetCommand(Confirmar);

        /// <summary>
        /// Comando responsável por recarregar os dados na tela.
        /// </summary>
        public ICommand AtualizarListaCommand => base.GetCommand(() => AtualizarLista());
        #endregion
        #endregion
        #region Métodos

        /// <summary>
        /// Abre a tela de emprestar colaboradores.
        /// </summary>
        /// <returns></returns>
        public static async Task<Result<List<AvaliacaoIndividual>>> Open(int CdEmpresa, int CdFilial, TipoCortePremioDesossa corteSelecionado, TipoOssoPremioDesossa ossoSelecionado, SessaoPremioDesossa Sessao, List<AvaliacaoIndividual> avalIndividuais, List<string> matSomenteColetivas, DateTime? DtAvaliacao, bool habilitaFiltros)
        {
            // All values are set before the modal is pushed, so OnShow already sees the filter
            // mode and any fixed selections.
            var viewModel = NavigationService.GetViewModel<JALBEREX7247_ColabEmprestadoViewModel>();
            viewModel.CdEmpresa = CdEmpresa;
            viewModel.CdFilial = CdFilial;
            viewModel.SessaoAvaliada = Sessao;
            viewModel.DtAvaliacao = DtAvaliacao;
            viewModel.HabilitaFiltros = habilitaFiltros;

            // In fixed-filter mode the caller's cut, bone and session become the selections that
            // CarregarAvaliacoes reads. Sessao must be non-null here, because its DsSessao is read
            // for the label.
            if (!habilitaFiltros)
            {
                viewModel.TipoCorteSelecionado = corteSelecionado;
                viewModel.TipoOssoSelecionado = ossoSelecionado;
                viewModel.SessaoSelecionada = Sessao;
                viewModel.DsFiltroSessaoSelecionada = Sessao.DsSessao;
                viewModel.AvalIndSomenteColetivas = matSomenteColetivas;
                viewModel.AvaliacoesColInd = avalIndividuais;
            }

            // Waits until the modal closes. A null return becomes the same cancel error that the
            // Result field starts with, and a non-null value of another type comes back as null
            // from the as cast.
            var result = await NavigationService.PushModalAsync(viewModel);
            if (result == null)
                return new ErrorResult<List<AvaliacaoIndividual>>("Operação cancelada.");
            return result as Result<List<AvaliacaoIndividual>>;

        }


        /// <summary>
        /// Rotina executada quando a tela for exibida.
        /// </summary>
        /// <returns></returns>
        public override async Task OnShow()
        {
            try
            {
                // The nested List methods also set IsProcessing false in their own finally blocks,
                // so the flag can drop before this method's finally runs.
                IsProcessing = true;
                await base.OnShow();

                // Enabled filters start the cascade at cut types; otherwise cut, bone and session
                // were already set by Open, so the evaluations load directly.
                if (HabilitaFiltros)
                    await ListarTipoCorte();
                else
                    await ListarAvaliacoes();
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and not rethrown, so the screen stays open.
                BaseViewModel.DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Lista lso diversos tipos de corte para a avaliação de premio de desossa.
        /// </summary>
        /// <returns></returns>
        public async Task ListarTipoCorte()
        {
            try
            {
                IsProcessing = true;
                // A new cut invalidates everything below it, so the bone list, session list,
                // selections and loaded evaluations are cleared before the reload.
                LstTipoOsso = null;
                TipoOssoSelecionado = null;

                LstSessao = null;
                SessaoSelecionada = null;

                Avaliacao = null;
                AvaliacoesIndividuais = null;

                await CarregarTipoCorte();
            }
            catch (Exception ex)
            {
                // On failure the cut list and selection are also cleared, so no stale cut stays
                // selectable.
                LstTipoCorte = null;
                TipoCorteSelecionado = null;
                BaseViewModel.DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }


        /// <summary>
        /// Retorna os tipos de corte pelo filtro da filial.
        /// </summary>
        /// <returns></returns>
        private async Task CarregarTipoCorte()
        {
            // Reads from the local service filtered by company and branch. The null-conditional
            // keeps a null reply as null, and the list is ordered by IdTipoCorte, e.g. ids 3, 1, 2
            // become 1, 2, 3.
            var result = await AvalPremioDesossaLocalService.ListarTipoCorteLocal(CdEmpresa, CdFilial);
            LstTipoCorte = result;
            LstTipoCorte = LstTipoCorte?.OrderBy(x => x.IdTipoCorte).ToList();
        }

        /// <summary>
        /// Lista os diversos tipos de osso para a avaliação de premio de desossa.
        /// </summary>
        /// <returns></returns>
        public async Task ListarTipoOsso()
        {
            try
            {
                IsProcessing = true;
                // A changed cut invalidates sessions and evaluations; the bone selection itself is
                // cleared only if the reload fails.
                LstSessao = null;
                SessaoSelecionada = null;

                Avaliacao = null;
                AvaliacoesIndividuais = null;

                // TipoCorteSelecionado must be set. A null selection throws here and lands in the
                // catch, which clears the bone list.
                await CarregarTipoOsso(TipoCorteSelecionado.IdTipoCorte);
            }
            catch (Exception ex)
            {
                LstTipoOsso = null;
                TipoOssoSelecionado = null;
                BaseViewModel.DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Retorna os tipos de osso pelo filtro da filial.
        /// </summary>
        /// <returns></returns>
        private async Task CarregarTipoOsso(int idTipoCorte)
        {
            // Filters by company, branch and the selected cut, then orders by IdTipoOsso.
            var result = await AvalPremioDesossaLocalService.ListarTipoOssoLocal(CdEmpresa, CdFilial, TipoCorteSelecionado.IdTipoCorte);
            LstTipoOsso = result;
            LstTipoOsso = LstTipoOsso?.OrderBy(x => x.IdTipoOsso).ToList();
        }

        /// <summary>
        /// Lista as avaliações para o usuário.
        /// </summary>
        public async Task ListarAvaliacoes()
        {
            try
            {
                IsProcessing = true;
                await CarregarAvaliacoes();
            }
            catch (Exception ex)
            {
                // On failure only the evaluation list is cleared; the filter selections stay as
                // they were.
                AvaliacoesIndividuais = null;
                BaseViewModel.DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Builds a query object from company, branch, the three selections and the date, and loads
        /// its individual evaluations. A null selection or an empty DtAvaliacao throws, and
        /// ListarAvaliacoes catches the exception.
        /// </summary>
        private async Task CarregarAvaliacoes()
        {
            var avaliacoes = new AvaliacaoPremioDesossa
            {
                CdEmpresa = CdEmpresa,
                CdFilial = CdFilial,
                IdTipoCorte = TipoCorteSelecionado.IdTipoCorte,
                DsTipoCorte = TipoCorteSelecionado.DsTipoCorte,
                IdTipoOsso = TipoOssoSelecionado.IdTipoOsso,
                DsTipoOsso = TipoOssoSelecionado.DsTipoOsso,
                IdSessao = SessaoSelecionada.IdSessao,
                DsSessao = SessaoSelecionada.DsSessao,
                DtAvaliacao = DtAvaliacao.Value
            };

            var result = await AvalPremioDesossaLocalService.Obter(avaliacoes);
            // Rows are ordered by NmEmpregado, so the list reads alphabetically by employee name.
            AvaliacoesIndividuais = result.AvaliacaoIndividual.OrderBy(x => x.NmEmpregado).ToList();

            // Fixed-filter mode only: rows are pre-marked from the caller's list, then employees
            // who must not be paid are removed.
            if (!HabilitaFiltros)
            {
                if (AvalIndSomenteColetivas?.Count > 0)
                {
                    // This sets IdEmprestar on every row, true or false. For example, with the
                    // list ["101"], the row for registration 101 becomes true, and the row for 102
                    // becomes false even if it was true before.
                    AvaliacoesIndividuais.ForEach(item =>
                        item.IdEmprestar = AvalIndSomenteColetivas.Any(a => a == item.CdMtEmpregado)
                    );
                }

                // An employee is excluded when IdNaoPagar is set, or when IdConsideraColetiva is
                // false and any individual sample has a QtAmostra. For example, an employee with
                // one sample of quantity 5 and IdConsideraColetiva false is excluded.
                // AvaliacoesColInd must be non-null here.
                var matriculasNaoPagar = AvaliacoesColInd
                    .Where(a => a.IdNaoPagar || a.AmostragensIndividuais.Any(x => x.QtAmostra.HasValue && !a.IdConsideraColetiva))
                    .Select(a => a.CdMtEmpregado)
                    .ToList();

                // Removes by registration number, so every loaded row of an excluded employee
                // goes, not only the first one.
                AvaliacoesIndividuais.RemoveAll(item => matriculasNaoPagar.Contains(item.CdMtEmpregado));
            }
        }


        /// <summary>
        /// Lista as sessões para a avaliação de premio de desossa.
        /// </summary>
        /// <returns></returns>
        public async Task ListarSessoes()
        {
            try
            {
                IsProcessing = true;
                await CarregarSessoes();
            }
            catch (Exception ex)
            {
                // On failure the session list and selection are cleared, so the evaluation load
                // cannot use an old session.
                LstSessao = null;
                SessaoSelecionada = null;
                BaseViewModel.DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Retorna as sessões do tipo de osso, exceto a sessão avaliada.
        /// </summary>
        /// <returns></returns>
        private async Task CarregarSessoes()
        {
            // Sessions are filtered by company, branch, the selected bone type and the current
            // user. TipoOssoSelecionado must be set.
            var result = await AvalPremioDesossaLocalService.ListarSessaoLocal(CdEmpresa, CdFilial, TipoOssoSelecionado.IdTipoOsso, null, false, UsuarioAtual);

            // List.Remove drops the first element equal to SessaoAvaliada under the element type's
            // Equals; if no element matches, the list is unchanged.
            result.Remove(SessaoAvaliada);

            // Sessions are ordered by IdSessao before they are published.
            LstSessao = result?.OrderBy(x => x.IdSessao).ToList();
        }

        /// <summary>
        /// Fecha a tela devolvendo o resultado.
        /// </summary>
        /// <returns></returns>
        private async Task Close()
        {
            // Passes the stored Result out through the modal pop. Until Confirmar replaces it,
            // Result holds the initial cancel error.
            await JALBEREXContext.Navigation.PopModalAsync(Result);
        }

        /// <summary>
        /// Collects the rows marked for lending and closes the modal with them as a success Result.
        /// A null AvaliacoesIndividuais throws in Where, and the catch below shows the error.
        /// </summary>
        public async Task Confirmar()
        {
            try
            {
                IsProcessing = true;

                    // Filtra apenas os colaboradores marcados para empréstimo
                    var listaColab = AvaliacoesIndividuais.Where(w => w.IdEmprestar).ToList();

                    // Retorna imediatamente o resultado, sem chamar o serviço facade
                    Result = new SuccessResult<List<AvaliacaoIndividual>>(
                        "Processo realizado com sucesso.",
                        Core.Domain.Enum.AcaoRetornoEnum.Nenhum,
                        listaColab
                    );

                // Close runs only on a successful result; otherwise the modal stays open.
                if (Result.Success)
                    await Close();
            }
            catch (Exception ex)
            {
                // Errors are displayed and the modal stays open, so the user can retry.
                BaseViewModel.DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }


        /// <summary>
        /// Recarrega a lista de avaliações individuais.
        /// </summary>
        /// <returns></returns>
        public async Task AtualizarLista()
        {
            try
            {
                IsProcessing = true;

                // The setter compares lists by reference, so putting back the same instance would
                // raise nothing. Going through null raises two notices, which lets bound views
                // reread the current items, e.g. after IdEmprestar flags change inside the list.
                var AvaliacaoIndividual = AvaliacoesIndividuais;
                AvaliacoesIndividuais = null;
                AvaliacoesIndividuais = AvaliacaoIndividual;


                // No real asynchronous work happens here; the method returns a Task only so that
                // it fits the command signature.
                await Task.CompletedTask;

            }
            catch (Exception ex)
            {
                BaseViewModel.DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Atualiza a lista informada.
        /// </summary>
        /// <typeparam name="T">Tipo de lista para atualizar</typeparam>
        /// <param name="list">Lista para atualizar</param>
        public void UpdateList<T>(List<T> list)
        {
            try
            {
                this.IsProcessing = true;

                // The type argument alone picks which property to re-notify. T =
                // AvaliacaoIndividual refreshes AvaliacoesIndividuais, T = AmostragemColetiva
                // refreshes AmostragensColetiva, and any other T only toggles IsProcessing.
                var typeList = typeof(List<T>);
                if (typeList == typeof(List<AvaliacaoIndividual>))
                {
                    // The null-then-same-instance step forces a change notice that a direct
                    // reassignment would not raise.
                    var AvaliacaoIndividual = AvaliacoesIndividuais;
                    AvaliacoesIndividuais = null;
                    AvaliacoesIndividuais = AvaliacaoIndividual;
                }
                else if (typeList == typeof(List<AmostragemColetiva>))
                {
                    // The same null-then-same-instance step as above, applied to the collective
                    // samples list.
                    var AmostragemColetiva = AmostragensColetiva;
                    AmostragensColetiva = null;
                    AmostragensColetiva = AmostragemColetiva;
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.DisplayError(ex);
            }
            finally
            {
                this.IsProcessing = false;
            }
        }

        #endregion
    }
}
