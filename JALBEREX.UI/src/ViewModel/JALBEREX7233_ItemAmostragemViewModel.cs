/*
 * Runs a modal screen where inspection results (samples) are added to and removed from one
 * receiving-inspection criterion and then returned to the caller. Open takes the criterion, puts a
 * copy of its sample list on the view model and awaits the modal, while OnShow loads the reference
 * codes that decide which criteria get a timestamp appended. AdicionaAmostra and RemoveAmostra
 * edit only that copy and renumber it from 1, and PermiteAtualizar blocks both in read-only mode.
 * Confirmar writes the edited list back onto the criterion and closes the modal with a success
 * result, which Open hands back; a null modal result becomes a cancellation error instead.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7233_ItemAmostragemViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved from the dependency container when the view model is created; CarregarRefcodes
        /// is its only user here.
        /// </summary>
        private readonly IInspecaoRecebimentoLocalService InspRecebimentoLocalService = DependencyContainer.Get<IInspecaoRecebimentoLocalService>();

        /// <summary>
        /// Reference codes whose LowValue is compared with the criterion code as a string.
        /// CarregarRefcodes refills it on every show, and it is empty until then.
        /// </summary>
        public List<RefCodes> ListaCriterioHabilitaDt { get => listaCriterioHabilitaDt; set { if (Equals(ListaCriterioHabilitaDt, value)) { return; } listaCriterioHabilitaDt = value; RaisePropertyChanged(); } }
        public List<InspecaoItemAmostragem> ListaInspecaoAmostragem { get => listaInspecaoAmostragem; set { if (Equals(ListaInspecaoAmostragem, value)) { return; } listaInspecaoAmostragem = value; RaisePropertyChanged(); } }
        public InspecaoRecebimentoCriterios CriterioSelecionado { get => criterioSelecionado; set { if (Equals(this.criterioSelecionado, value)) { return; } this.criterioSelecionado = value; RaisePropertyChanged(); } }
        public InspecaoItemAmostragem AmostragemSelecionada { get => amostragemSelecionada; set { if (Equals(this.amostragemSelecionada, value)) { return; } this.amostragemSelecionada = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Next sample number. It starts at 1, goes up by one on each add and down by one on each
        /// removal. AdicionaAmostra reads its Value, so it has to stay non-null.
        /// </summary>
        public int? QtCdAmostra { get => this.qtCdAmostra; set { if (Equals(this.QtCdAmostra, value)) { return; } this.qtCdAmostra = value; RaisePropertyChanged(); } }

        public bool PermiteAtualizar { get => permiteAtualizar; set { if (permiteAtualizar == value) { return; } this.permiteAtualizar = value; RaisePropertyChanged(); } }

        public ICommand AdicionaAmostraCommand
        {
            get { return GetCommand(async () => await AdicionaAmostra()); }
        }
        public ICommand RemoveAmostraCommand
        {
            // The command parameter is the row's sample, cast to InspecaoItemAmostragem; the
            // lambda parameter only shares its name with the CriterioSelecionado property and does
            // not refer to it.
            get { return GetCommand(async (CriterioSelecionado) => await RemoveAmostra((InspecaoItemAmostragem)CriterioSelecionado)); }
        }
        public ICommand ConfirmarCommand
        {
            get { return GetCommand(async () => await Confirmar()); }
        }

        /// <summary>
        /// Value that Close hands to PopModalAsync. It stays this cancellation error until
        /// Confirmar replaces it with a success result.
        /// </summary>
        private Result<InspecaoRecebimentoCriterios> Result = new ErrorResult<InspecaoRecebimentoCriterios>("Operação cancelada.");

        private List<RefCodes> listaCriterioHabilitaDt = new List<RefCodes>();
        private List<InspecaoItemAmostragem> listaInspecaoAmostragem = new List<InspecaoItemAmostragem>();
        private InspecaoRecebimentoCriterios criterioSelecionado = new InspecaoRecebimentoCriterios();
        /// <summary>
        /// Object bound to the entry form. It starts non-null so the DsInspecaoAmostra check in
        /// ValidaAmostras works before the first add.
        /// </summary>
        private InspecaoItemAmostragem amostragemSelecionada = new InspecaoItemAmostragem();
        private int? qtCdAmostra = 1;
        private bool permiteAtualizar;
        /// <summary>
        /// IsProcessing is reset in finally, so a failed load shows the error without leaving the
        /// screen busy.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                await CarregarRefcodes();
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
        public static async Task<Result<InspecaoRecebimentoCriterios>> Open(int? QtAmostra, InspecaoRecebimentoCriterios CriterioSelecionado, bool PermiteAtualizar)
        {
            // The instance is configured before it is pushed, so the screen opens with the mode
            // and the criterion already set.
            var viewModel = (JALBEREX7233_ItemAmostragemViewModel)NavigationService.GetViewModel<JALBEREX7233_ItemAmostragemViewModel>();

            viewModel.PermiteAtualizar = PermiteAtualizar;
            viewModel.CriterioSelecionado = CriterioSelecionado;
            // When Amostras is null the list is not replaced.
            if (CriterioSelecionado.Amostras != null)
            {
                // The screen edits a copy of the criterion's samples, so adds, removes and their
                // renumbering only reach CriterioSelecionado.Amostras through Confirmar.
                viewModel.ListaInspecaoAmostragem = CriterioSelecionado.Amostras.CloneData<List<InspecaoItemAmostragem>>();
            }

            var result = await NavigationService.PushModalAsync(viewModel);
            // A null modal result is turned into the same cancellation error as the default
            // Result.
            if (result == null)
            {
                return new ErrorResult<InspecaoRecebimentoCriterios>("Operação cancelada.");
            }

            // A result of any other type becomes null through the as cast.
            return result as Result<InspecaoRecebimentoCriterios>;
        }

        /// <summary>
        /// Validates the entry form before an add. An empty result text, or a list that already
        /// holds more than 30 entries, shows the error and returns false instead of throwing, so
        /// callers only branch on the bool.
        /// </summary>
        public async Task<bool> ValidaAmostras()
        {
            try
            {
                if (string.IsNullOrEmpty(AmostragemSelecionada.DsInspecaoAmostra))
                {
                    throw new JALBEREXException("Informe um Resultado");
                }

                if (ListaInspecaoAmostragem?.Count > 30)
                {
                    throw new JALBEREXException("Limite de 30 Amostras excedido");
                }

                await Task.CompletedTask;

                return true;
            }
            catch (Exception ex)
            {
                DisplayError(ex);
                return false;
            }
        }
        public async Task AdicionaAmostra()
        {
            try
            {
                // The read-only check runs before validation, so no validation message appears
                // when adding is not allowed.
                if (!PermiteAtualizar)
                {
                    throw new JALBEREXException("Não é possível adicionar, somente consulta");
                }

                if (await ValidaAmostras())
                {
                    // Copies the criterion's keys and the current user onto the new entry so it
                    // belongs to the inspection item being edited.
                    AmostragemSelecionada.NrSeqInspecao = this.CriterioSelecionado.NrSeqInspecao;
                    AmostragemSelecionada.CdItem = this.CriterioSelecionado.CdItem;
                    AmostragemSelecionada.CdItemCriterio = this.CriterioSelecionado.CdItemCriterio;
                    AmostragemSelecionada.CdInspecaoAmostra = this.AmostragemSelecionada.CdInspecaoAmostra = QtCdAmostra.Value;
                    AmostragemSelecionada.CdEmpresa = this.CriterioSelecionado.CdEmpresa;
                    AmostragemSelecionada.CdFilial = this.CriterioSelecionado.CdFilial;
                    AmostragemSelecionada.IdUsuario = this.UsuarioAtual.CdUsuario;

                    // When the criterion code, as a string, equals the LowValue of any loaded
                    // reference code, the current date and time are appended after a space. For
                    // example, result "A" becomes "A" plus a space and the timestamp.
                    if (ListaCriterioHabilitaDt.Any(w => w.LowValue == CriterioSelecionado.CdItemCriterio.ToString()))
                        AmostragemSelecionada.DsInspecaoAmostra = AmostragemSelecionada.DsInspecaoAmostra + " " + DateTime.Now.ToString();

                    ListaInspecaoAmostragem.Add(AmostragemSelecionada);


                    // Renumbers every entry by position, so numbers always run from 1 to Count.
                    // For example, three entries get 1, 2 and 3, and the number the new entry took
                    // from QtCdAmostra is overwritten by its position.
                    for (int index = 0; index < ListaInspecaoAmostragem.Count; index++)
                        ListaInspecaoAmostragem[index].CdInspecaoAmostra = index + 1;

                    QtCdAmostra = QtCdAmostra + 1;

                    // Setting the property to null and back raises PropertyChanged twice.
                    // Assigning the same reference alone would be skipped by the setter's Equals
                    // check, and the in-place Add does not notify the bound list.
                    var listaAux = this.ListaInspecaoAmostragem;
                    this.ListaInspecaoAmostragem = null;
                    this.ListaInspecaoAmostragem = listaAux;

                    // A fresh object clears the form and keeps later edits off the entry just
                    // added.
                    AmostragemSelecionada = new InspecaoItemAmostragem();

                }
            }
            catch (Exception e)
            {
                DisplayError(e);
            }
        }
        private async Task RemoveAmostra(InspecaoItemAmostragem amostra)
        {
            try
            {
                if (ListaInspecaoAmostragem == null)
                {
                    return;
                }

                // Read-only mode blocks removal here, as it blocks adding entries.
                if (!PermiteAtualizar)
                {
                    throw new JALBEREXException("Não é possível remover, somente consulta");
                }
                if (!await DisplayConfirm("Confirma a exclusão do Resultado?"))
                {
                    return;
                }

                this.ListaInspecaoAmostragem.Remove(amostra);

                // For example, removing the second of entries 1, 2 and 3 leaves the remaining two
                // numbered 1 and 2.
                int cdAmostra = 1;

                foreach (var meuagem in ListaInspecaoAmostragem)
                {
                    meuagem.CdInspecaoAmostra = cdAmostra;
                    cdAmostra++;
                }

                QtCdAmostra = QtCdAmostra - 1;

                // Same null-and-back refresh as in AdicionaAmostra, because Remove changes the
                // list in place.
                var listaAux = this.ListaInspecaoAmostragem;
                this.ListaInspecaoAmostragem = null;
                this.ListaInspecaoAmostragem = listaAux;

            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }
        /// <summary>
        /// Pops this modal with Result, which becomes the value PushModalAsync returns to Open.
        /// </summary>
        private async Task Close()
        {
            await JALBEREXContext.Navigation.PopModalAsync(Result);
        }
        public async Task Confirmar()
        {
            try
            {
                this.IsProcessing = true;
                // ToList gives the criterion its own list instance, but the entry objects are
                // shared with ListaInspecaoAmostragem.
                this.CriterioSelecionado.Amostras = this.ListaInspecaoAmostragem.ToList();
                this.Result = new SuccessResult<InspecaoRecebimentoCriterios>("Processo realizado com sucesso.", AcaoRetornoEnum.Nenhuma, CriterioSelecionado);
                if (this.Result.Success)
                    await Close();
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
            finally
            {
                this.IsProcessing = false;
            }
        }

        private async Task CarregarRefcodes()
        {
            // The returned codes drive the timestamp rule in AdicionaAmostra.
            ListaCriterioHabilitaDt = await InspRecebimentoLocalService.ListarLocalProducao("JALBEREX7233.CD_ITEM_CRITERIO_GRAVA_DT");
        }

    }
}
