/*
 * Implements a modal screen that looks up consolidated stock for the logged-in branch and shows it
 * grouped by validity date, production date, shift and production lot, with totals for pieces and
 * net weight. Opening the screen loads the stock locations for the picker. Each query then checks
 * the user's inventory permission, requires a location plus an item or order code, and calls the
 * stock service. It groups and sums the returned rows and fills the grid and totals. On any
 * failure, the grid and totals are cleared and the error is shown instead of being thrown to the
 * caller.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acoes = JALBEREX.Core.Domain.Enum.Acoes;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7155ViewModel : BaseViewModel
    {

        /// <summary>
        /// Both services are resolved from DependencyContainer once, when the instance is created,
        /// and are then shared by every query the screen runs.
        /// </summary>
        IEstoqueService EstoqueService { get; } = DependencyContainer.Get<IEstoqueService>();
        IUsuarioService UsuarioService { get; } = DependencyContainer.Get<IUsuarioService>();

        #region Código

        /// <summary>
        /// Gets the view model from NavigationService and pushes it as a modal; the location list
        /// is loaded later, in OnShow.
        /// </summary>
        public static async Task Open()
        {
            var vm = NavigationService.GetViewModel<JALBEREX7155ViewModel>();
            await NavigationService.PushModalAsync(vm);
        }

        /// <summary>
        /// Errors from loading the locations are shown through DisplayError, and the finally block
        /// clears IsProcessing even when the load fails.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                await ListarLocalEstoque();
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
        /// Runs at the start of every query for the Relatorio action, so any exception it raises
        /// stops the query before the stock service is called.
        /// </summary>
        private async Task ValidarPermissaoInventario()
        {
            await UsuarioService.ValidarPermissaoInventario(FilialLogada.CdEmpresa, FilialLogada.Codigo, JALBEREXContext.ProcessoGerencial, CdProgramaAtual, UsuarioAtual.CdUsuario, Acoes.Relatorio.ToString());
        }
        #endregion

        #region Attributes

        private List<LocalEstoque> _lstEstoque;
        private LocalEstoque _localEstoqueSelecionado;
        private List<ControleEstoque> _listaEstoque;
        private int? _cdItem;
        private int? _cdOrdem;
        private string _totalQtde = "0";
        private string _totalLiquido = "0";

        /// <summary>
        /// Equals on a List compares references, so assigning a new list always raises the change,
        /// even when its contents match the current list.
        /// </summary>
        public List<LocalEstoque> lstEstoque
        {
            get => _lstEstoque;
            set
            {
                if (Equals(lstEstoque, value))
                    return;

                _lstEstoque = value;
                RaisePropertyChanged(nameof(lstEstoque));
            }
        }

        public LocalEstoque LocalEstoqueSelecionado
        {
            get => _localEstoqueSelecionado;
            set
            {
                if (Equals(_localEstoqueSelecionado, value))
                    return;
                _localEstoqueSelecionado = value;
                RaisePropertyChanged(nameof(LocalEstoqueSelecionado));
            }
        }

        public List<ControleEstoque> ListaEstoque
        {
            get => _listaEstoque;
            set
            {
                if (Equals(ListaEstoque, value))
                    return;

                _listaEstoque = value;
                RaisePropertyChanged(nameof(ListaEstoque));
            }
        }

        public int? CdItem
        {
            get => _cdItem;
            set
            {
                if (Nullable.Equals(CdItem, value))
                    return;

                _cdItem = value;
                RaisePropertyChanged(nameof(CdItem));
            }
        }

        public int? CdOrdem
        {
            get => _cdOrdem;
            set
            {
                if (Nullable.Equals(CdOrdem, value))
                    return;

                _cdOrdem = value;
                RaisePropertyChanged(nameof(CdOrdem));
            }
        }

        /// <summary>
        /// The setter is private, so only PreencherGrid and limpaTela change the displayed totals.
        /// </summary>
        public string TotalQtde
        {
            get => _totalQtde;
            private set
            {
                if (string.Equals(_totalQtde, value, StringComparison.Ordinal))
                    return;

                _totalQtde = value;
                RaisePropertyChanged(nameof(TotalQtde));
            }
        }

        public string TotalLiquido
        {
            get => _totalLiquido;
            private set
            {
                if (string.Equals(_totalLiquido, value, StringComparison.Ordinal))
                    return;

                _totalLiquido = value;
                RaisePropertyChanged(nameof(TotalLiquido));
            }
        }

        #endregion

        #region Commands

        public ICommand ConsultarLocalEstoqueCommand => GetCommand(ConsultarLocalEstoque);

        #endregion

        #region Methods

        public async Task ConsultarLocalEstoque()
        {                         
            try
            {
                IsProcessing = true;

                await ValidarPermissaoInventario();

                // A location is always required, and at least one of CdItem or CdOrdem must be
                // set; either one alone is enough.
                if (LocalEstoqueSelecionado == null)
                {
                    limpaTela();
                    throw new JALBEREXException($"Informe o Local do Estoque!");
                }
                if (CdItem == null)
                {
                    if (CdOrdem == null)
                    {
                        limpaTela();
                        throw new JALBEREXException($"Informe ao menos um parâmetro para a pesquisa!");
                    }
                }
                // The raw rows are bound briefly and then replaced by the grouped list further
                // down, so the grid receives two change notifications per successful query.
                ListaEstoque = await EstoqueService.ListarEstoqueConsolidado(FilialLogada.CdEmpresa, FilialLogada.Codigo, CdItem, 0, CdOrdem, LocalEstoqueSelecionado.Codigo);

                // Rows that share all four key values collapse into one row with summed
                // quantities. For example, two rows on the same lot with QtPecasVolume 3 and 5
                // become one row with 8. The dates are cut to midnight only after grouping.
                var lista = ListaEstoque.GroupBy(x => new { x.DtInicioValidade, x.DtProducao, x.CdTurno, x.NrLoteProducao })
                                        .Select(ac =>
                                        {
                                            return new ControleEstoque
                                            {
                                                DtInicioValidade = ac.Key.DtInicioValidade.Date,
                                                DtProducao = ac.Key.DtProducao.Date,
                                                CdTurno = ac.Key.CdTurno,
                                                NrLoteProducao = ac.Key.NrLoteProducao,
                                                QtPesoLiquido = ac.Sum(acs => acs.QtPesoLiquido),
                                                QtPecasVolume = ac.Sum(acs => acs.QtPecasVolume),
                                                QtPesoProducao = ac.Sum(acs => acs.QtPesoProducao),
                                                QtPesoBruto = ac.Sum(acs => acs.QtPesoBruto)
                                            };
                                        }).ToList();
                // This list is empty only when the service returned no rows. The screen is cleared
                // before throwing, so the totals from the previous query are not left on display.
                if (lista.Count() == 0)
                {
                    limpaTela();
                    throw new JALBEREXException("Msg.: Estoque não encontrado para o produto informado.");
                }

                ListaEstoque = lista;
                PreencherGrid(lista);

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
        /// Resets the totals to their zero text and unbinds the grid; it is called before each
        /// validation error is thrown.
        /// </summary>
        private void limpaTela()
        {
            TotalQtde = "0";
            TotalLiquido = "0,000";
            ListaEstoque = null;
        }
        /// <summary>
        /// Sums over the grouped rows. For example, rows with 8 and 4 pieces and net weights 10.5
        /// and 2 give TotalQtde "12" and TotalLiquido 12.5, formatted with three decimals in the
        /// current culture.
        /// </summary>
        private void PreencherGrid(List<ControleEstoque> lista)
        {
            TotalQtde = lista.Sum(s => s.QtPecasVolume).ToString();
            TotalLiquido = lista.Sum(s => s.QtPesoLiquido).ToString("N3");

        }
        /// <summary>
        /// Fills the location picker with the locations of the logged-in company and branch.
        /// </summary>
        private async Task ListarLocalEstoque()
        {           
            lstEstoque = await EstoqueService.ListarLocalEstoque(FilialLogada.CdEmpresa, FilialLogada.Codigo);
        }
        /// <summary>
        /// Throws a JALBEREXException when no stock location is selected, and leaves the grid and
        /// totals as they are.
        /// </summary>
        private void ValidaConsulta()
        {
            if(LocalEstoqueSelecionado == null)
            {
                throw new JALBEREXException($"Selecione o local de estoque");
            }
        }
        #endregion

    }
}
