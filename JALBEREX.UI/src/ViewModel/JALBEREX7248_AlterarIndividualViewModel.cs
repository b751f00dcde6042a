/*
 * Lets a manager edit one individual evaluation's samplings in a modal screen. Open passes the
 * evaluation and date in, then awaits the modal until Close pops it with the Result field.
 * SalvarAlteracoes first applies a whole-evaluation "don't pay" flag, then stamps and fills every
 * sampling marked for change before handing the evaluation to the local service. CanExitViewModel
 * asks before leaving only when some sampling is marked for change and nothing has been saved.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7248_AlterarIndividualViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts as the cancellation error, so closing without a successful save returns this
        /// error to Open's caller.
        /// </summary>
        Result<AvaliacaoIndividual> Result = new ErrorResult<AvaliacaoIndividual>("Operação cancelada.");

        private readonly IAvaliacaoPremioDesossaLocalService AvalPremioDesossaLocalService = DependencyContainer.Get<IAvaliacaoPremioDesossaLocalService>();
        private readonly IAvaliacaoPremioDesossaService AvalPremioDesossaService = DependencyContainer.Get<IAvaliacaoPremioDesossaService>();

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

        private bool _idTeste = true;
        public bool IdTeste
        {
            get => _idTeste;
            set
            {
                if (_idTeste == value)
                    return;

                _idTeste = value;
                RaisePropertyChanged(nameof(IdTeste));
            }
        }

        private AvaliacaoIndividual _avaliacaoIndividual;
        public AvaliacaoIndividual AvaliacaoIndividual
        {
            get => _avaliacaoIndividual;
            set
            {
                if (Equals(_avaliacaoIndividual, value))
                    return;

                _avaliacaoIndividual = value;
                RaisePropertyChanged(nameof(AvaliacaoIndividual));
            }
        }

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

        public override async Task<bool> CanExitViewModel()
        {
            // The alert appears only if a sampling has IdLiberaAltera set and AlteracaoSalva is
            // still false. Exit then depends on the answer.
            if (!AvaliacaoIndividual.AmostragensIndividuais.Any(a => a.IdLiberaAltera == true) || AlteracaoSalva || await DisplayAlert("Atenção", $"Existem alterações não salvas. Deseja sair sem salvar?", "Sim", "Não"))
                return true;

            return false;
        }

        /// <summary>
        /// Unlike the collective screen, no snapshot of the samplings is taken, because the exit
        /// check relies only on the IdLiberaAltera flags. A null modal result becomes the
        /// cancellation error.
        /// </summary>
        public static async Task<Result<AvaliacaoIndividual>> Open(AvaliacaoIndividual avaliacaoIndividual, DateTime DtAvaliacao)
        {
            var viewModel = NavigationService.GetViewModel<JALBEREX7248_AlterarIndividualViewModel>();

            viewModel.AvaliacaoIndividual = avaliacaoIndividual;
            viewModel.DtAvaliacao = DtAvaliacao;

            var result = await NavigationService.PushModalAsync(viewModel);

            if (result == null)
                return new ErrorResult<AvaliacaoIndividual>("Operação cancelada.");

            return result as Result<AvaliacaoIndividual>;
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
            await JALBEREXContext.Navigation.PopModalAsync(Result);
        }

        public async Task SalvarAlteracoes()
        {
            try
            {
                IsProcessing = true;
                Result = new SuccessResult<AvaliacaoIndividual>("Processo realizado com sucesso.", Core.Domain.Enum.AcaoRetornoEnum.Nothing, AvaliacaoIndividual);


                AvaliacaoIndividual.DtAvaliacao = DtAvaliacao;

                // When the evaluation is flagged not to pay, every sampling that already has a
                // launching user gets that flag plus the current user and time. Samplings without
                // a launching user are left to the next loop.
                if (AvaliacaoIndividual.IdNaoPagar)
                {
                    foreach (var amostra in AvaliacaoIndividual.AmostragensIndividuais.Where(w => w.IdUsuarioLcto != null))
                    {
                        amostra.IdUsuarioLcto = UsuarioAtual.CdUsuario;
                        amostra.NmUsuarioLcto = UsuarioAtual.NmUsuario;
                        amostra.DtLancamento = DateTime.Now;
                        amostra.IdAlteraGestor = true;
                        amostra.IdNaoPagar = true;
                    }
                }

                foreach (var amostra in AvaliacaoIndividual.AmostragensIndividuais.Where(w => w.IdLiberaAltera))
                {
                    // Reverses a sampling's "don't pay" flag when the evaluation itself is
                    // payable. For example, with the header IdNaoPagar false and a sample marked
                    // IdNaoPagar, the sample ends with IdNaoPagar false and IdPresenca true.
                    if (!AvaliacaoIndividual.IdNaoPagar)
                    {
                        if (amostra.IdNaoPagar)
                        {
                            amostra.IdNaoPagar = false;
                            amostra.IdPresenca = true;
                        }
                    }

                    amostra.IdUsuarioLcto = UsuarioAtual.CdUsuario;
                    amostra.NmUsuarioLcto = UsuarioAtual.NmUsuario;
                    amostra.DtLancamento = DateTime.Now;
                    amostra.IdAlteraGestor = true;


                    // Only released samplings receive the header's company, branch, cut, bone,
                    // session and employee data. Each is then marked present and no longer
                    // released. Other samplings marked for change keep their own values and get
                    // only the stamping above.
                    if (amostra.IdLibera)
                    {
                        amostra.CdEmpresa = AvaliacaoIndividual.CdEmpresa;
                        amostra.CdFilial = AvaliacaoIndividual.CdFilial;
                        amostra.IdLibera = false;
                        amostra.IdPresenca = true;
                        amostra.DtAvaliacao = DtAvaliacao;
                        amostra.IdTipoCorte = AvaliacaoIndividual.IdTipoCorte;
                        amostra.IdTipoOsso = AvaliacaoIndividual.IdTipoOsso;
                        amostra.IdSessao = AvaliacaoIndividual.IdSessao;
                        amostra.CdMtEmpregado = AvaliacaoIndividual.CdMtEmpregado;
                        amostra.NmEmpregado = AvaliacaoIndividual.NmEmpregado;
                        amostra.IdEmprestado = AvaliacaoIndividual.IdEmprestado;
                    }
                }

                await AvalPremioDesossaLocalService.AlteracaoIndividualPremioDesossa(AvaliacaoIndividual);

                // Set after the service call returns, so the exit check no longer prompts while
                // Close pops the modal. If the call throws, the catch shows the error and the
                // screen stays open.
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
    }
}
