/*
 * Edits one collective evaluation in a modal screen and returns the outcome to whoever opened it.
 * Open fills the view model, snapshots each sampling's QtAmostra into AmostragemInicial, and
 * awaits the modal until Close pops it with the Result field. SalvarAlteracoes stamps header, user
 * and time data onto the samplings with a positive quantity, passes the evaluation to the local
 * service, marks AlteracaoSalva and closes. CanExitViewModel compares the current quantities with
 * the snapshot to decide whether to ask before leaving.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7248_AlterarColetivoViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the cancellation error until a save replaces it, so any close without saving hands
        /// this error back to Open's caller.
        /// </summary>
        Result<AvaliacaoColetiva> Result = new ErrorResult<AvaliacaoColetiva>("Operação cancelada.");

        private readonly IAvaliacaoPremioDesossaLocalService AvalPremioDesossaLocalService = DependencyContainer.Get<IAvaliacaoPremioDesossaLocalService>();
     

        private bool _permiteAtualizar = true;
        public bool PermiteAtualizar
        {
            get => _permiteAtualizar;
            set
            {
                if (_permiteAtualizar == value)
                    return;

                _permiteAtualizar = value;
                RaisePropertyChanged(nameof(PermiteAtualizar));
            }
        }

        private int _cdEmpresa;
        public int CdEmpresa
        {
            get => _cdEmpresa;
            set
            {
                if (_cdEmpresa == value)
                    return;

                _cdEmpresa = value;
                RaisePropertyChanged(nameof(CdEmpresa));
            }
        }

        private int _cdFilial;
        public int CdFilial
        {
            get => _cdFilial;
            set
            {
                if (_cdFilial == value)
                    return;

                _cdFilial = value;
                RaisePropertyChanged(nameof(CdFilial));
            }
        }

        private DateTime _dtAvaliacao;
        public DateTime DtAvaliacao
        {
            get => _dtAvaliacao;
            set
            {
                if (DateTime.Equals(_dtAvaliacao, value))
                    return;

                _dtAvaliacao = value;
                RaisePropertyChanged(nameof(DtAvaliacao));
            }
        }

        private AvaliacaoColetiva _avaliacaoColetivaSelecionada;
        public AvaliacaoColetiva AvaliacaoColetivaSelecionada
        {
            get => _avaliacaoColetivaSelecionada;
            set
            {
                if (Equals(_avaliacaoColetivaSelecionada, value))
                    return;

                _avaliacaoColetivaSelecionada = value;
                RaisePropertyChanged(nameof(AvaliacaoColetivaSelecionada));
            }
        }

        /// <summary>
        /// Holds the quantities as they were when Open ran, in list order; CanExitViewModel reads
        /// it back by sequence number to spot edited quantities.
        /// </summary>
        public List<decimal?> AmostragemInicial = new List<decimal?>();

        private bool _alteracaoSalva;
        public bool AlteracaoSalva
        {
            get => _alteracaoSalva;
            set
            {
                if (_alteracaoSalva == value)
                    return;

                _alteracaoSalva = value;
                RaisePropertyChanged(nameof(AlteracaoSalva));
            }
        }

        public ICommand SalvarAlteracoesCommand => GetCommand(SalvarAlteracoes);
        public ICommand AtualizarListaCommand => GetCommand(AtualizarLista);

        public override async Task<bool> CanExitViewModel()
        {
            // Because && binds tighter than ||, this reads ((A || saved) && !B) || ask, with A
            // meaning no released sampling has a positive quantity and B meaning some quantity
            // differs from the snapshot while unsaved. Each SeqOsso must run from 1 and match the
            // sampling's position in the snapshot. For example, snapshot [2, 0], current [2, 3],
            // unsaved: B is true, so the alert is shown and its answer decides.
            if ((!AvaliacaoColetivaSelecionada.AmostragensColetivas.Any(a => a.IdLibera == true && a.QtAmostra > 0) || AlteracaoSalva) &&
                !AvaliacaoColetivaSelecionada.AmostragensColetivas.Any(a => a.QtAmostra != AmostragemInicial[(int)a.SeqOsso - 1] && AlteracaoSalva == false) || await DisplayAlert("Atenção", $"Existem alterações não salvas. Deseja sair sem salvar?", "Sim", "Não"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the state before pushing the modal so the screen binds to filled values. Awaiting
        /// PushModalAsync returns only once the modal is popped. A null result is turned into the
        /// same cancellation error.
        /// </summary>
        public static async Task<Result<AvaliacaoColetiva>> Open(AvaliacaoColetiva avaliacoesColetiva, DateTime DtAvaliacao, int CdEmpresa, int CdFilial, bool permiteAtualizar, bool consideraColetiva)
        {
            var viewModel = NavigationService.GetViewModel<JALBEREX7248_AlterarColetivoViewModel>();

            viewModel.AvaliacaoColetivaSelecionada = avaliacoesColetiva;
            viewModel.AmostragemInicial = avaliacoesColetiva.AmostragensColetivas.Select(o => o.QtAmostra).ToList();
            viewModel.CdEmpresa = CdEmpresa;
            viewModel.CdFilial = CdFilial;
            viewModel.DtAvaliacao = DtAvaliacao;
            viewModel.PermiteAtualizar = permiteAtualizar;

            var result = await NavigationService.PushModalAsync(viewModel);

            if (result == null)
                return new ErrorResult<AvaliacaoColetiva>("Operação cancelada.");

            return result as Result<AvaliacaoColetiva>;
        }

        public override async Task OnShow()
        {
            try
            {
                IsProcessing = true;

                await base.OnShow();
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

        private async Task Close()
        {
            // Pops with whatever Result holds at this point, which is the cancellation error
            // unless SalvarAlteracoes has already replaced it.
            await JALBEREXContext.Navigation.PopModalAsync(Result);
        }

        public async Task SalvarAlteracoes()
        {
            try
            {
                IsProcessing = true;
                // Result is set to success before the service call. If that call throws, the catch
                // shows the error and Close is never reached, so the modal stays open.
                Result = new SuccessResult<AvaliacaoColetiva>("Processo realizado com sucesso.", Core.Domain.Enum.AcaoRetornoEnum.Nothing, AvaliacaoColetivaSelecionada);


                AvaliacaoColetivaSelecionada.DtAvaliacao = DtAvaliacao;

                // Samplings with a null or zero QtAmostra fail the > 0 test and keep their
                // existing values. Each one that passes is marked as changed by the manager and no
                // longer released.
                foreach (var amostra in AvaliacaoColetivaSelecionada.AmostragensColetivas.Where(w => w.QtAmostra > 0))
                {

                    amostra.CdEmpresa = CdEmpresa;
                    amostra.CdFilial = CdFilial;
                    amostra.SequenciaAvaliacao = AvaliacaoColetivaSelecionada.Sequencia;
                    amostra.IdTipoCorte = AvaliacaoColetivaSelecionada.IdTipoCorte;
                    amostra.DsTipoCorte = AvaliacaoColetivaSelecionada.DsTipoCorte;
                    amostra.IdTipoOsso = AvaliacaoColetivaSelecionada.IdTipoOsso;
                    amostra.DsTipoOsso = AvaliacaoColetivaSelecionada.DsTipoOsso;
                    amostra.IdSessao = AvaliacaoColetivaSelecionada.IdSessao;
                    amostra.DsSessao = AvaliacaoColetivaSelecionada.DsSessao;
                    amostra.IdUsuarioLcto = UsuarioAtual.CdUsuario;
                    amostra.NmUsuarioLcto = UsuarioAtual.NmUsuario;
                    amostra.DtLancamento = DateTime.Now;
                    amostra.DtAvaliacao = DtAvaliacao;
                    amostra.IdLibera = false;
                    amostra.IdAlteraGestor = true;
                    amostra.IdConsideraColetiva = AvaliacaoColetivaSelecionada.IdConsideraColetiva;
                }

                await AvalPremioDesossaLocalService.AlteracaoColetivaPremioDesossa(AvaliacaoColetivaSelecionada);

                // Setting this first lets CanExitViewModel skip the unsaved-changes alert when
                // Close pops the modal.
                AlteracaoSalva = true;

                if (Result.Success)
                {
                    await Close();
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

        public async Task AtualizarLista()
        {
            try
            {
                IsProcessing = true;

                var avaliacao = AvaliacaoColetivaSelecionada;

                // The setter ignores an equal value, so going through null raises two change
                // notifications and makes bindings read the same object again.
                AvaliacaoColetivaSelecionada = null;

                AvaliacaoColetivaSelecionada = avaliacao;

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
    }
}
