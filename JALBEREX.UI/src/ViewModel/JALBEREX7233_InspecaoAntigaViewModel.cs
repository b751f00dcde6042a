/*
 * Searches a branch's earlier receiving inspections and lets the user reopen one. Open stores the
 * branch and pushes the screen; nothing is loaded until the search command runs. ListarInspecoes
 * checks that a filter is present and turns empty text filters into null. It then queries the
 * service, sorts the results by outcome in a fixed order with the newest sequence first, and
 * selects the first result. AbrirInspecao needs a selection, opens the inspection screen, then
 * runs the search again with the same filters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7233_InspecaoAntigaViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved from the dependency container when the view model is constructed.
        /// </summary>
        private readonly IInspecaoRecebimentoService InspRecebimentoService = DependencyContainer.Get<IInspecaoRecebimentoService>();

        private IFilial _filialSelecionada;
        /// <summary>
        /// Set by Open. It supplies CdEmpresa and Codigo to the search and is cast to Filial when
        /// an inspection is opened.
        /// </summary>
        public IFilial FilialSelecionada
        {
            get => _filialSelecionada;
            set
            {
                if (Equals(_filialSelecionada, value))
                {
                    return;
                }
                _filialSelecionada = value;
                RaisePropertyChanged("FilialSelecionada");
            }
        }

        private ObservableCollection<InspecaoRecebimento> _listaInspecaoRecebimento;
        /// <summary>
        /// Replaced with a new collection on every search rather than changed in place.
        /// </summary>
        public ObservableCollection<InspecaoRecebimento> ListaInspecaoRecebimento
        {
            get => _listaInspecaoRecebimento;
            set
            {
                if (Equals(_listaInspecaoRecebimento, value))
                {
                    return;
                }
                _listaInspecaoRecebimento = value;
                RaisePropertyChanged("ListaInspecaoRecebimento");
            }
        }

        private InspecaoRecebimento _inspecaoRecebimento;
        /// <summary>
        /// The current selection. ListarInspecoes sets it to the first result, and AbrirInspecao
        /// requires it.
        /// </summary>
        public InspecaoRecebimento InspecaoRecebimento
        {
            get => _inspecaoRecebimento;
            set
            {
                if (Equals(_inspecaoRecebimento, value))
                {
                    return;
                }
                _inspecaoRecebimento = value;
                RaisePropertyChanged("InspecaoRecebimento");
            }
        }

        #region FILTROS

        private int? _filtroNrSeqInspecao;
        public int? FiltroNrSeqInspecao
        {
            get => _filtroNrSeqInspecao;
            set
            {
                if (FiltroNrSeqInspecao.Equals(value)) return;
                _filtroNrSeqInspecao = value;
                RaisePropertyChanged("FiltroNrSeqInspecao");
            }
        }

        private int? _filtroCdItem;
        public int? FiltroCdItem
        {
            get => _filtroCdItem;
            set
            {
                if (FiltroCdItem.Equals(value)) return;
                _filtroCdItem = value;
                RaisePropertyChanged("FiltroCdItem");
            }
        }

        private string _filtroNF;
        public string FiltroNF
        {
            get => _filtroNF;
            set
            {
                if (string.Equals(_filtroNF, value, StringComparison.Ordinal)) return;
                _filtroNF = value;
                RaisePropertyChanged("FiltroNF");
            }
        }

        private string _filtroCNPJBase;
        public string FiltroCNPJBase
        {
            get => _filtroCNPJBase;
            set
            {
                if (string.Equals(_filtroCNPJBase, value, StringComparison.Ordinal)) return;
                _filtroCNPJBase = value;
                RaisePropertyChanged("FiltroCNPJBase");
            }
        }

        private string _filtroCNPJEstab;
        public string FiltroCNPJEstab
        {
            get => _filtroCNPJEstab;
            set
            {
                if (string.Equals(_filtroCNPJEstab, value, StringComparison.Ordinal)) return;
                _filtroCNPJEstab = value;
                RaisePropertyChanged("FiltroCNPJEstab");
            }
        }

        #endregion

        public ICommand AbrirInspecaoCommand => GetCommand(AbrirInspecao);
        public ICommand ListaInspecoesCommand => GetCommand(ListarInspecoes);

        public static async Task Open(IFilial filialSelecionada)
        {
            var vm = NavigationService.GetViewModel<JALBEREX7233_InspecaoAntigaViewModel>();
            vm.FilialSelecionada = filialSelecionada;
            await NavigationService.PushModalAsync(vm);
        }

        /// <summary>
        /// Only runs the base OnShow while busy. The list stays empty until the user searches.
        /// </summary>
        public override async Task OnShow()
        {
            try
            {
                IsProcessing = true;
                await base.OnShow();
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

        public async Task AbrirInspecao()
        {
            try
            {
                IsProcessing = true;

                // Throws when nothing is selected; the catch below shows the message.
                await ValidarInspecaoSelecionada();

                // The cast to Filial throws if FilialSelecionada is some other IFilial
                // implementation, and the catch then displays the error.
                await JALBEREX7233_InspecaoViewModel.Open(InspecaoRecebimento, (Filial)FilialSelecionada, true);
                // ListarInspecoes handles its own errors and clears IsProcessing in its own
                // finally, before this method's finally runs.
                await ListarInspecoes();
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
        /// Completes synchronously. The async signature only lets callers await it.
        /// </summary>
        public async Task ValidarInspecaoSelecionada()
        {
            if (InspecaoRecebimento == null)
            {
                throw new Common.JALBEREXException("Inspeção não selecionada");
            }

            await Task.CompletedTask;
        }


        public async Task ListarInspecoes()
        {
            try
            {
                IsProcessing = true;

                // A sequence number on its own is enough. Otherwise an item, invoice or CNPJ base
                // is required, so a search with only the establishment CNPJ filled is rejected.
                if (!FiltroNrSeqInspecao.HasValue)
                {
                    if (!FiltroCdItem.HasValue && string.IsNullOrEmpty(FiltroNF) && string.IsNullOrEmpty(FiltroCNPJBase))
                    {
                        throw new Common.JALBEREXException("Selecione pelo menos um filtro");
                    }
                }

                // Empty text becomes null so the service gets null for unused filters. The setters
                // raise notifications, so the bound fields update too.
                FiltroNF        = string.IsNullOrEmpty(FiltroNF)        ? null : FiltroNF;
                FiltroCNPJBase  = string.IsNullOrEmpty(FiltroCNPJBase)  ? null : FiltroCNPJBase;
                FiltroCNPJEstab = string.IsNullOrEmpty(FiltroCNPJEstab) ? null : FiltroCNPJEstab;

                // The filters are passed positionally, so their order must match the service's
                // ListarInspecoes parameters.
                var listaInspecaoRecebimento = new ObservableCollection<InspecaoRecebimento>(
                    await InspRecebimentoService.ListarInspecoes(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo,
                    FiltroNrSeqInspecao, FiltroCdItem, FiltroNF, FiltroCNPJBase, FiltroCNPJEstab));

                // Results sort A, S, N, C. A result not in this list gets IndexOf -1 and sorts
                // ahead of A. For example, C/50, A/10, S/40 and A/12 come out as A/12, A/10, S/40,
                // C/50.
                var ordemPersonalizada = new List<ResultadoInspecaoRecebimento>
                {
                    ResultadoInspecaoRecebimento.A,
                    ResultadoInspecaoRecebimento.S,
                    ResultadoInspecaoRecebimento.N,
                    ResultadoInspecaoRecebimento.C
                };

                // Clearing first raises a notification with null before the sorted collection is
                // assigned.
                ListaInspecaoRecebimento = null;

                ListaInspecaoRecebimento = new ObservableCollection<InspecaoRecebimento>(
                    listaInspecaoRecebimento
                    .OrderBy(p => ordemPersonalizada.IndexOf(p.ResultadoInspecaoEnum))
                    .ThenByDescending(o => o.NrSeqInspecao));

                // An empty result leaves the selection null.
                InspecaoRecebimento = ListaInspecaoRecebimento.FirstOrDefault();
            }
            catch (Exception ex)
            {
                // On any error, both the list and the selection are cleared, so results from an
                // earlier search are not left on screen.
                ListaInspecaoRecebimento = null;
                InspecaoRecebimento = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }
    }
}
