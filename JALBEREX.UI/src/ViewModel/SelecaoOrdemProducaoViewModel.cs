/*
 * Modal picker that returns the production order the user chooses. Open takes an optional list and
 * item code. When the list is null or empty, ListarOrdemProducao fills it with open orders for the
 * logged branch on the current date before the modal is pushed. Selecting an order pops the modal
 * with it, and that order becomes Open's result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;

namespace JALBEREX.UI.ViewModel
{
    public class SelecaoOrdemProducaoViewModel : BaseViewModel
    {
        private readonly IOrdemProducaoService OrdemProducaoService = DependencyContainer.Get<IOrdemProducaoService>();

        private int? _CdItem;
        List<OrdemProducao> _Ordens;

        public int? CdItem
        {
            get { return _CdItem; }
            set
            {
                if (CdItem == value)
                {
                    return;
                }

                _CdItem = value;
                RaisePropertyChanged();
            }
        }

        public List<OrdemProducao> Ordens
        {
            get { return _Ordens; }
            set
            {
                if (Equals(Ordens, value))
                {
                    return;
                }

                _Ordens = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The command parameter is cast directly to OrdemProducao, so the view must pass the order
        /// object itself.
        /// </summary>
        public ICommand SelecionarOPCommand
        {
            get { return GetCommand((object ordem) => SelecionarOP((OrdemProducao)ordem)); }
        }

        /// <summary>
        /// Seleciona a ordem de produção e fecha a tela
        /// </summary>
        /// <param name="ordemProducao">Ordem de produção selecionada</param>
        public async Task SelecionarOP(OrdemProducao ordemProducao)
        {
            // Popping the modal hands ordemProducao back as the result awaited in Open.
            try
            {
                IsProcessing = true;

                // Fecha a viewmodel
                await NavigationService.PopModalAsync(ordemProducao);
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
        /// Abre a viewmodel e busca pela lista de ordem de produção
        /// </summary>
        /// <param name="ordens">Lista de ordens que será exibida</param>
        /// <param name="cdItem">Código do Produto</param>        
        /// <returns>Ordem de produção</returns>
        public static async Task<OrdemProducao> Open(List<OrdemProducao> ordens, int? cdItem = null)
        {
            // A non-empty list passed in is shown as it is; otherwise ListarOrdemProducao asks the
            // service for orders.
            var viewModel = NavigationService.GetViewModel<SelecaoOrdemProducaoViewModel>();
            viewModel.Ordens = ordens;
            viewModel.CdItem = cdItem;

            // Busca ordens de producao
            await viewModel.ListarOrdemProducao();

            // The modal result is cast to OrdemProducao, so anything else yields null.
            var item = await NavigationService.PushModalAsync(viewModel) as OrdemProducao;

            return item;
        }

        /// <summary>
        /// Lista a ordem de produção
        /// </summary>
        public async Task ListarOrdemProducao()
        {
            // Errors here are displayed instead of thrown, so Open still pushes the screen with
            // whatever Ordens holds.
            IsProcessing = true;

            try
            {
                // Busca ordens de produção aberta                
                if (Ordens == null || Ordens.Count == 0)
                {
                    // Both ends of the date range are the same value from GetDate, so the request
                    // covers open orders for that date, the logged branch and CdItem.
                    var dataAtual = await GetDate();
                    var ordens = await OrdemProducaoService.Listar(FilialLogada.CdEmpresa, FilialLogada.Codigo,
                        dataAtual, dataAtual, StatusOrdemProducaoEnum.Aberto, CdItem);
                    Ordens = ordens;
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
