/*
 * Lists the loading orders waiting to be received at the logged branch, optionally narrowed by a
 * dock code and an order code, and opens the receive or cancel screen for the selected order. On
 * first show, and after each dock or order validation, PreencherGridOrdens rebuilds
 * OrdensRecebimento and OrdemSelecionada; in this class no other method sets them. The receive and
 * cancel commands both run ValidacaoBasicaForm on OrdemSelecionada and then hand that order to the
 * next view model. Every command raises IsProcessing while it runs and resets it in its finally
 * block, and shows errors through DisplayError.
 */
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7426ViewModel : BusinessViewModel
    {
        /// <summary>
        /// Both services are resolved from DependencyContainer when the view model is constructed,
        /// not per call.
        /// </summary>
        private readonly IRecebimentoService RecebimentoService = DependencyContainer.Get<IRecebimentoService>();
        private readonly IEnderecoService EnderecoService = DependencyContainer.Get<IEnderecoService>();

        #region Construtor
        public JALBEREX7426ViewModel()
        {
        }
        #endregion

        #region Propriedades

        private List<OrdemCarregamento> ordensRecebimento;
        public List<OrdemCarregamento> OrdensRecebimento
        {
            get => ordensRecebimento;
            set
            {
                // List equality here is by reference, so assigning the same list instance (or null
                // over null) raises no change; PreencherGridOrdens always assigns a freshly built
                // list, so a refill always notifies.
                if (Equals(OrdensRecebimento, value))
                {
                    return;
                }

                ordensRecebimento = value;
                RaisePropertyChanged(nameof(OrdensRecebimento));
            }
        }
        /// <summary>
        /// Ordem de Carregamento selecionada no datagrid
        /// </summary>
        private OrdemCarregamento ordemSelecionada;
        public OrdemCarregamento OrdemSelecionada
        {
            get => ordemSelecionada;
            set
            {
                if (Equals(ordemSelecionada, value))
                {
                    return;
                }

                ordemSelecionada = value;
                RaisePropertyChanged(nameof(OrdemSelecionada));
            }
        }

        /// <summary>
        /// Código da Doca
        /// </summary>
        private int? cdDoca;
        /// <summary>
        /// Optional dock filter; when null, the listing receives 0 through GetValueOrDefault.
        /// </summary>
        public int? CdDoca
        {
            get => cdDoca;
            set
            {
                if (Equals(CdDoca, value))
                {
                    return;
                }

                cdDoca = value;
                RaisePropertyChanged(nameof(CdDoca));
            }
        }
        /// <summary>
        /// Código da Transferência
        /// </summary>
        private int? cdOrdemCgt;
        /// <summary>
        /// Optional order filter, used both to check a typed order against the grid and, as 0 when
        /// null, to filter the listing.
        /// </summary>
        public int? CdOrdemCgt
        {
            get => cdOrdemCgt;
            set
            {
                if (Equals(CdOrdemCgt, value))
                {
                    return;
                }

                cdOrdemCgt = value;
                RaisePropertyChanged(nameof(CdOrdemCgt));
            }
        }
        #endregion

        #region Comandos

        public ICommand RecebimentoCommand => GetCommand(AbrirRecebimento);

        public ICommand CancelamentoCommand => GetCommand(AbrirCancelamento);
        public ICommand ValidarDocaCommand => GetCommand(ValidarDoca);
        public ICommand ValidarOCCommand => GetCommand(ValidarOC);
        #endregion

        #region Métodos
        /// <summary>
        /// The grid is loaded only when IsFirstShow is true; later shows keep the current list
        /// until a dock or order validation reloads it.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;
                if (IsFirstShow)
                {
                    await PreencherGridOrdens();
                }
            }
            catch (System.Exception ex)
            {
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task PreencherGridOrdens()
        {
            // Empty filters reach the service as 0, e.g. no dock and order 15 call Listar with
            // order 15 and dock 0.
            var ordensRecebimento = await RecebimentoService.Listar(FilialLogada.CdEmpresa, FilialLogada.Codigo, CdOrdemCgt.GetValueOrDefault(), CdDoca.GetValueOrDefault());
            if (ordensRecebimento == null || ordensRecebimento.Count == 0)
            {
                // On an empty result the grid and the selection are cleared before returning.
                OrdensRecebimento = new List<OrdemCarregamento>();
                OrdemSelecionada = null;
                return;
            }

            List<OrdemCarregamento> lstOrdemResumo;
            // Under the manual pallet rule, orders whose divergence user is the current user are
            // shown alone; when none match, the full list is kept.
            if (FilialLogada.IdRegraCD == (short)TipoRegraCD.ApenasPaleteriaManual)
            {
                lstOrdemResumo = ordensRecebimento
                    .Where(w => w.CdUsuarioDivergencia == UsuarioAtual.CdUsuario)
                    .ToList();

                if (lstOrdemResumo.Count() == 0)
                {
                    lstOrdemResumo = ordensRecebimento;
                }

                // A pending order for the user that appears in the list only raises a warning; one
                // that does not appear empties the grid, e.g. pending order 15 with listed orders
                // 10 and 12 leaves no rows and the alert names order 15.
                var ocPendente = await RecebimentoService.RetornaOrdemPendenteUsuario(UsuarioAtual.CdUsuario);
                if (ocPendente > 0)
                {
                    if (lstOrdemResumo.Any(a => a.CdOrdemCgt == ocPendente))
                    {
                        DisplayMessageAlert("Existe pendência para o usuário nas OCs listadas na tela");
                    }
                    else
                    {
                        lstOrdemResumo.Clear();
                        DisplayMessageAlert($"Usuário com pendência na OC {ocPendente}");
                    }
                }
            }
            else
            {
                lstOrdemResumo = ordensRecebimento;
            }

            // Rows with IdRemessaArmExp equal to 4 are dropped, then sorted by IdPrioritario
            // descending and order code ascending, e.g. (order 5, priority 0), (3, 1), (1, 0)
            // becomes 3, 1, 5.
            OrdensRecebimento = lstOrdemResumo
                .Where(w => w.IdRemessaArmExp != 4)
                .OrderByDescending(o => o.IdPrioritario)
                .ThenBy(o => o.CdOrdemCgt)
                .ToList();

            // The lambda reads the previous selection while Find runs, so the same order code
            // stays selected after a refill; otherwise the first row is taken, and an emptied grid
            // leaves the selection null.
            OrdemSelecionada = OrdensRecebimento?.Find(a => a.CdOrdemCgt == OrdemSelecionada?.CdOrdemCgt);
            if (OrdemSelecionada == null && OrdensRecebimento.Count > 0)
            {
                OrdemSelecionada = OrdensRecebimento[0];
            }
        }

        private async Task ValidarDoca()
        {
            try
            {

                IsProcessing = true;

                if (CdDoca.HasValue)
                {
                    // The dock code is sent as text; an unknown dock throws before the grid is
                    // refreshed, so the list stays as it was.
                    var Doca = await EnderecoService.ConsultarDoca(FilialLogada.CdEmpresa, FilialLogada.Codigo, CdDoca.ToString());

                    if (Doca is null)
                    {
                        throw new JALBEREXException("Doca não encontrada.");
                    }
                }
                
                await PreencherGridOrdens();
            }
            catch (System.Exception ex)
            {
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task ValidarOC()
        {
            try
            {

                IsProcessing = true;

                // A typed order is checked against the rows already loaded, not the service, so a
                // code absent from the current grid is rejected before the refresh applies it as a
                // filter.
                if (CdOrdemCgt.HasValue)
                {
                    if (OrdensRecebimento == null)
                    {
                        throw new JALBEREXException("Ordem não encontrada.");
                    }

                    var ordem = OrdensRecebimento.Find(f => f.CdOrdemCgt == CdOrdemCgt);

                    if (ordem is null)
                    {
                        throw new JALBEREXException("Ordem não encontrada.");
                    }
                }


                await PreencherGridOrdens();
            }
            catch (System.Exception ex)
            {
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task AbrirRecebimento()
        {
            try
            {
                // Validation runs before IsProcessing is set; a failure still reaches DisplayError
                // and the finally block.
                await ValidacaoBasicaForm();
                IsProcessing = true;
                await JALBEREX7426_ReceberViewModel.Open(OrdemSelecionada);
            }
            catch (System.Exception ex)
            {
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Rejects a missing selection, an Undefined entry type, or an order whose divergence user
        /// is someone other than the current user; an empty divergence user lets anyone proceed.
        /// All checks finish synchronously.
        /// </summary>
        private async Task ValidacaoBasicaForm()
        {
            if (OrdemSelecionada == null)
            {
                throw new JALBEREXException("Ordem de recebimento não informada.");
            }

            if (OrdemSelecionada.TipoEntrada == TipoEntradaPortariaEnum.Undefined)
            {
                throw new JALBEREXException("Tipo de entrada na portaria inválido.");
            }

            if (!string.IsNullOrEmpty(OrdemSelecionada.CdUsuarioDivergencia) && OrdemSelecionada.CdUsuarioDivergencia != base.UsuarioAtual.CdUsuario)
            {
                throw new JALBEREXException($"OC pendente com o usuário {OrdemSelecionada.CdUsuarioDivergencia}");
            }

            await Task.CompletedTask;
        }

        private async Task AbrirCancelamento()
        {
            try
            {
                await ValidacaoBasicaForm();

                IsProcessing = true;

                await JALBEREX7426_CancelarViewModel.Open(OrdemSelecionada);
            }
            catch (System.Exception ex)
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
