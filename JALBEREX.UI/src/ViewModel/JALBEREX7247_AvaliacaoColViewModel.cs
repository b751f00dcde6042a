/*
 * Backs a modal screen where the collective evaluations for one cut type, bone type and session
 * are reviewed and edited. The static Open method fills a view model obtained from
 * NavigationService, pushes it modally and awaits what the screen returns. OnShow selects the
 * first evaluation, and the commands list its samples, validate and rebind after edits, pick
 * borrowed employees through another modal, and clear the list of registrations marked as
 * collective-only. The Result field is shared state: SalvarAlteracoes replaces it with a success
 * carrying the edited list and then closes the modal, returning that value to Open's caller.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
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
    public class JALBEREX7247_AvaliacaoColViewModel : BaseViewModel
    {
        public JALBEREX7247_AvaliacaoColViewModel()
        {
        }

        #region Variáveis locais

        /// <summary>
        /// Value handed back when the modal is popped; it stays this cancellation error unless
        /// SalvarAlteracoes replaces it with a success.
        /// </summary>
        private Result<List<AvaliacaoColetiva>> Result = new ErrorResult<List<AvaliacaoColetiva>>("Operação cancelada.");

        private int cdEmpresa;
        private int cdFilial;
        /// <summary>
        /// Starts as true, but Open overwrites it with the caller's flag.
        /// </summary>
        private bool permiteAtualizar = true;
        private bool alteracaoGestor;
        private TipoCortePremioDesossa tipoCorteSelecionado;
        private SessaoPremioDesossa sessaoSelecionada;
        private TipoOssoPremioDesossa tipoOssoSelecionado;
        private List<AvaliacaoColetiva> avaliacoesColetivas;
        private AvaliacaoColetiva avaliacaoColetivaSelecionada;
        private List<AmostragemColetiva> amostragensColetiva;
        private List<AvaliacaoIndividual> avalIndSomenteColetivas;
        private string dsUsuarioAvaliacao;
        private DateTime dtAvaliacao;
        private List<string> matSomenteColetivas;
        private string dsBotaoColetivas = "SELECIONAR SOMENTE COLETIVAS";

        #endregion Variáveis locais

        #region Propriedades

        public int CdEmpresa
        {
            get => cdEmpresa;
            set
            {
                if (cdEmpresa == value)
                    return;

                cdEmpresa = value;
                RaisePropertyChanged(() => CdEmpresa);
            }
        }

        public int CdFilial
        {
            get => cdFilial;
            set
            {
                if (cdFilial == value)
                    return;

                cdFilial = value;
                RaisePropertyChanged(() => CdFilial);
            }
        }

        public bool PermiteAtualizar
        {
            get => permiteAtualizar;
            set
            {
                if (permiteAtualizar == value)
                    return;

                permiteAtualizar = value;
                RaisePropertyChanged(() => PermiteAtualizar);
            }
        }

        public bool AlteracaoGestor
        {
            get => alteracaoGestor;
            set
            {
                if (alteracaoGestor == value)
                    return;

                alteracaoGestor = value;
                RaisePropertyChanged(() => AlteracaoGestor);
            }
        }

        public TipoCortePremioDesossa TipoCorteSelecionado
        {
            get => tipoCorteSelecionado;
            set
            {
                // object.Equals copes with null on either side and uses the type's own Equals
                // override when it has one.
                if (Equals(tipoCorteSelecionado, value))
                    return;

                tipoCorteSelecionado = value;
                RaisePropertyChanged(() => TipoCorteSelecionado);
            }
        }

        public SessaoPremioDesossa SessaoSelecionada
        {
            get => sessaoSelecionada;
            set
            {
                if (Equals(sessaoSelecionada, value))
                    return;

                sessaoSelecionada = value;
                RaisePropertyChanged(() => SessaoSelecionada);
            }
        }

        public TipoOssoPremioDesossa TipoOssoSelecionado
        {
            get => tipoOssoSelecionado;
            set
            {
                if (Equals(tipoOssoSelecionado, value))
                    return;

                tipoOssoSelecionado = value;
                RaisePropertyChanged(() => TipoOssoSelecionado);
            }
        }

        public List<AvaliacaoColetiva> AvaliacoesColetivas
        {
            get => avaliacoesColetivas;
            set
            {
                // Lists are compared by reference, so assigning the same instance raises no
                // notification; AtualizarLista assigns null first to get around this.
                if (AvaliacoesColetivas == value)
                    return;

                avaliacoesColetivas = value;
                RaisePropertyChanged(() => AvaliacoesColetivas);
            }
        }

        public AvaliacaoColetiva AvaliacaoColetivaSelecionada
        {
            get => avaliacaoColetivaSelecionada;
            set
            {
                if (Equals(avaliacaoColetivaSelecionada, value))
                    return;

                avaliacaoColetivaSelecionada = value;
                RaisePropertyChanged(() => AvaliacaoColetivaSelecionada);
            }
        }

        public List<AmostragemColetiva> AmostragensColetiva
        {
            get => amostragensColetiva;
            set
            {
                if (AmostragensColetiva == value)
                    return;

                amostragensColetiva = value;
                RaisePropertyChanged(() => AmostragensColetiva);
            }
        }

        public List<AvaliacaoIndividual> AvalIndSomenteColetivas
        {
            get => avalIndSomenteColetivas;
            set
            {
                if (AvalIndSomenteColetivas == value)
                    return;

                avalIndSomenteColetivas = value;
                RaisePropertyChanged(() => AvalIndSomenteColetivas);
            }
        }

        public string DsUsuarioAvaliacao
        {
            get => dsUsuarioAvaliacao;
            set
            {
                if (dsUsuarioAvaliacao == value)
                    return;

                dsUsuarioAvaliacao = value;
                RaisePropertyChanged(() => DsUsuarioAvaliacao);
            }
        }

        public DateTime DtAvaliacao
        {
            get => dtAvaliacao;
            set
            {
                if (dtAvaliacao == value)
                    return;

                dtAvaliacao = value;
                RaisePropertyChanged(() => DtAvaliacao);
            }
        }

        /// <summary>
        /// Compared by reference like the other lists, so adding to or clearing the current list
        /// raises no notification on its own.
        /// </summary>
        public List<string> MatSomenteColetivas 
        {
            get => matSomenteColetivas;
            set
            {
                if (matSomenteColetivas == value)
                    return;

                matSomenteColetivas = value;
                // ConsiderarColetivo and DsEmpregadosSelecionados are computed from this list, so
                // their bindings are refreshed each time it is replaced.
                RaisePropertyChanged(() => ConsiderarColetivo);
                RaisePropertyChanged(() => DsEmpregadosSelecionados);
                RaisePropertyChanged(() => MatSomenteColetivas);
            }
        }

        public string DsBotaoColetivas
        {
            get => dsBotaoColetivas;
            set
            {
                if (dsBotaoColetivas == value)
                    return;

                dsBotaoColetivas = value;
                RaisePropertyChanged(() => DsBotaoColetivas);
            }
        }

        /// <summary>
        /// True only for a non-null list with at least one entry; a null list gives a null Count,
        /// and null &gt; 0 is false.
        /// </summary>
        public bool ConsiderarColetivo => MatSomenteColetivas?.Count > 0;

        /// <summary>
        /// With three registrations in the list the label reads "APLICADO A 3 EMPREGADOS"; a null
        /// or empty list gives an empty label.
        /// </summary>
        public string DsEmpregadosSelecionados => (MatSomenteColetivas?.Count > 0) 
            ? $"APLICADO A {MatSomenteColetivas.Count} EMPREGADOS" 
            : "";

        #endregion Propriedades

        #region Comandos

        /// <summary>
        /// Each command wraps one of the async methods below through the base class's GetCommand.
        /// </summary>
        public ICommand SalvarAlteracoesCommand => GetCommand(SalvarAlteracoes);
        public ICommand ListarLancamentosCommand => GetCommand(ListarLancamentos);
        public ICommand AtualizarListaCommand => GetCommand(AtualizarLista);
        public ICommand SelecionarEmpregadoCommand => GetCommand(SelecionarEmpregado);
        public ICommand DesativarSomenteColetivasCommand => GetCommand(DesativarSomenteColetivas);

        #endregion Comandos

        #region Métodos

        /// <summary>
        /// Requires a non-empty avaliacoesColetiva and a non-null usuario; an empty list makes the
        /// [0] access throw before the modal opens.
        /// </summary>
        public static async Task<Result<List<AvaliacaoColetiva>>> Open(List<AvaliacaoColetiva> avaliacoesColetiva, TipoCortePremioDesossa tipoCorte, TipoOssoPremioDesossa tipoOsso, SessaoPremioDesossa sessao, List<AvaliacaoIndividual> avalIndSomenteColetivas, DateTime dataAvaliacao, IUsuario usuario, bool permiteAtualizar, bool alteracaoGestor)
        {
            var viewModel = NavigationService.GetViewModel<JALBEREX7247_AvaliacaoColViewModel>();
            viewModel.TipoCorteSelecionado = tipoCorte;
            viewModel.TipoOssoSelecionado = tipoOsso;
            viewModel.SessaoSelecionada = sessao;
            viewModel.DtAvaliacao = dataAvaliacao;
            viewModel.DsUsuarioAvaliacao = usuario.CdUsuario + " - " + usuario.NmUsuario;
            viewModel.AvaliacoesColetivas = avaliacoesColetiva;
            viewModel.AlteracaoGestor = alteracaoGestor;
            viewModel.PermiteAtualizar = permiteAtualizar;
            viewModel.AvalIndSomenteColetivas = avalIndSomenteColetivas;
            // The collective-only registrations are read from the first evaluation alone, on the
            // expectation that all evaluations carry the same list.
            viewModel.MatSomenteColetivas = avaliacoesColetiva[0].MatSomenteColetivas;

            // Awaits the value the modal returns when it is closed.
            var result = await NavigationService.PushModalAsync(viewModel);

            // A null result is turned into the same cancellation error that the Result field
            // starts with.
            if (result == null)
                return new ErrorResult<List<AvaliacaoColetiva>>("Operação cancelada.");

            // The as cast gives null when the modal returns an object of a different type.
            return result as Result<List<AvaliacaoColetiva>>;
        }

        public override async Task OnShow()
        {
            try
            {
                IsProcessing = true;

                // First throws on an empty list; the catch block below shows that error instead of
                // letting it escape.
                AvaliacaoColetivaSelecionada = AvaliacoesColetivas.First();

                await base.OnShow();
            }
            catch (Exception exception)
            {
                DisplayError(exception);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Pops the modal with whatever Result currently holds, which becomes the value awaited in
        /// Open.
        /// </summary>
        async Task Close()
        {
            await JALBEREXContext.Navigation.PopModalAsync(Result);
        }

        public async Task SalvarAlteracoes()
        {
            try
            {
                IsProcessing = true;

                // Carries the same list the screen edited in place, together with an instruction
                // to close the window.
                Result = new SuccessResult<List<AvaliacaoColetiva>>("Processo realizado com sucesso.", AcaoRetornoEnum.FecharWindow, AvaliacoesColetivas);

                // The result was just built as a success, so this check always passes here and the
                // modal closes.
                if (Result.Success)
                    await Close();
            }
            catch (Exception exception)
            {
                DisplayError(exception);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task ListarLancamentos()
        {
            try
            {
                IsProcessing = true;

                // Exposes the selected evaluation's own sample list, so edits made to these
                // samples change that evaluation directly; with nothing selected this throws and
                // the error is displayed.
                AmostragensColetiva = AvaliacaoColetivaSelecionada.AmostragensColetivas;

                await Task.CompletedTask;
            }
            catch (Exception exception)
            {
                DisplayError(exception);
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

                // Removendo o lançamento caso tenha digitado uma quantidade menor que 1.
                foreach (var amostra in AvaliacaoColetivaSelecionada.AmostragensColetivas.Where(w => w.QtAmostra < 1))
                {
                    // QtAmostra is nullable, so empty samples (null < 1 is false) are not flagged;
                    // the throw ends the loop at the first invalid sample, e.g. 0.5 is cleared
                    // while a later 0.3 keeps its value.
                    amostra.QtAmostra = null;
                    throw new JALBEREXException("Formato de lançamento inválido, não é possível coletar amostra com menos de 1 grama");
                }

                var item = AvaliacaoColetivaSelecionada;
                AvaliacaoColetivaSelecionada = null; // Para atualizar o binding está sendo necessário dar um null em AvaliacaoColetivaSelecionada
                AvaliacaoColetivaSelecionada = item;

                // Sequencia is treated as a 1-based position, e.g. Sequencia 3 writes back to
                // index 2; a Sequencia outside the list makes the indexer throw, and that error is
                // displayed.
                var index = (int)AvaliacaoColetivaSelecionada.Sequencia - 1;
                AvaliacoesColetivas[index] = AvaliacaoColetivaSelecionada;

                var itemList = AvaliacoesColetivas;
                // Assigning null and then the same list forces two change notifications, since the
                // setter ignores reassignment of the current instance.
                AvaliacoesColetivas = null;
                AvaliacoesColetivas = itemList;
                // Selects the item at the same index again once the list binding has been
                // refreshed.
                AvaliacaoColetivaSelecionada = AvaliacoesColetivas[index];

                await Task.CompletedTask;
            }
            catch (Exception exception)
            {
                DisplayError(exception);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task SelecionarEmpregado()
        {
            try
            {
                IsProcessing = true;

                // Company and branch are taken from the selected session rather than from the
                // CdEmpresa and CdFilial properties; the current collective-only registrations are
                // passed in.
                var result = await JALBEREX7247_ColabEmprestadoViewModel.Open(SessaoSelecionada.CdEmpresa, SessaoSelecionada.CdFilial, TipoCorteSelecionado, TipoOssoSelecionado, SessaoSelecionada, AvalIndSomenteColetivas, MatSomenteColetivas, DtAvaliacao, false);

                if (result.Success)
                {
                    // Each returned item is stamped with this screen's date, cut, bone and session
                    // and marked as borrowed; only their registration numbers are kept by this
                    // view model.
                    var lstAvaliacoes = result.Data.ToList();
                    lstAvaliacoes.ForEach(item =>
                    {
                        item.IdEmprestado = true;
                        item.DtAvaliacao = DtAvaliacao;
                        item.IdTipoCorte = TipoCorteSelecionado.IdTipoCorte;
                        item.DsTipoCorte = TipoCorteSelecionado.DsTipoCorte;
                        item.IdTipoOsso = TipoOssoSelecionado.IdTipoOsso;
                        item.DsTipoOsso = TipoOssoSelecionado.DsTipoOsso;
                        item.IdSessao = SessaoSelecionada.IdSessao;
                        item.DsSessao = SessaoSelecionada.DsSessao;
                    });

                    // Replacing the list through the setter refreshes ConsiderarColetivo and the
                    // employee count label.
                    MatSomenteColetivas = lstAvaliacoes.ConvertAll(a => a.CdMtEmpregado).ToList();

                    // Every evaluation gets the same list instance, and its flag is true only when
                    // at least one employee was returned.
                    AvaliacoesColetivas.ForEach(item =>
                    {
                        item.IdConsideraColetiva = MatSomenteColetivas.Count > 0;
                        item.MatSomenteColetivas = MatSomenteColetivas;
                    });
                }
            }
            catch (Exception exception)
            {
                DisplayError(exception);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task DesativarSomenteColetivas()
        {
            try
            {
                IsProcessing = true;

                var atualizar = await BaseViewModel.DisplayAlert("", "Deseja desativar a opção Somente Coletivas?", "Sim", "Não");

                // Answering "Não" returns early; the finally block still clears IsProcessing.
                if (!atualizar)
                    return;

                // Clearing in place bypasses the setter, so no notification is raised here.
                MatSomenteColetivas.Clear();
                AvaliacoesColetivas.ForEach(item =>
                {
                    // The list was just emptied, so this always sets the flag to false.
                    item.IdConsideraColetiva = MatSomenteColetivas?.Count > 0;
                    // When the evaluations share the instance assigned in SelecionarEmpregado,
                    // that list is already empty at this point.
                    item.MatSomenteColetivas.Clear();
                });
                var itemList = MatSomenteColetivas;
                // The null-then-same-list assignment forces notifications, so ConsiderarColetivo
                // and DsEmpregadosSelecionados pick up the now-empty list.
                MatSomenteColetivas = null;
                MatSomenteColetivas = itemList;

                await Task.CompletedTask;
            }
            catch (Exception exception)
            {
                DisplayError(exception);
            }
            finally
            {
                IsProcessing = false;
            }
        }
        #endregion Métodos
    }
}
