/*
 * Shows the items of a loading order, optionally narrowed to those with pending volumes, with a
 * per-product summary and a total. Open sets the order, items and filter flag, then pushes the
 * view model. On first display, OnShow runs Carregar, which filters the items and builds the
 * summary from them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.UI.ViewModel
{
    public class PendenciaEmbarqueViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// Backing field for Ordem.
        /// </summary>
        private OrdemCarregamento _etiqueta;
        public OrdemCarregamento Ordem {
            get => _etiqueta;
            set {
                if (Equals(_etiqueta, value)) return;
                _etiqueta = value;
                RaisePropertyChanged("Ordem");
            }
        }

        private List<ItemOrdemCarregamento> _itens;
        public List<ItemOrdemCarregamento> Itens {
            get => _itens;
            set {
                // List<T> uses reference equality here, so assigning the same list instance again
                // raises no notification, even if its contents changed.
                if (Equals(Itens, value)) return;
                _itens = value;
                RaisePropertyChanged("Itens");
            }
        }

        private List<ItemOrdemCarregamento> _itensCgt;
        public List<ItemOrdemCarregamento> ItensCgt {
            get => _itensCgt;
            set {
                if (Equals(ItensCgt, value)) return;
                _itensCgt = value;
                RaisePropertyChanged("ItensCgt");
            }
        }

        /// <summary>
        /// Starts as an empty list so bindings have a value before Carregar runs or when it exits
        /// early.
        /// </summary>
        private List<ItemOrdemCarregamento> _produtos = new List<ItemOrdemCarregamento>();
        public List<ItemOrdemCarregamento> Produtos {
            get => _produtos;
            set {
                if (Equals(Produtos, value)) return;
                _produtos = value;
                RaisePropertyChanged("Produtos");
            }
        }

        private ItemOrdemCarregamento _total = new ItemOrdemCarregamento();
        public ItemOrdemCarregamento Total {
            get => _total;
            set {
                if (Equals(_total, value)) return;
                _total = value;
                RaisePropertyChanged("Total");
            }
        }

        private bool _somentePendencias = false;
        public bool SomentePendencias {
            get => _somentePendencias;
            set {
                if (_somentePendencias == value) return;
                _somentePendencias = value;
                RaisePropertyChanged("SomentePendencias");
            }
        }

        #endregion

        #region Methods

        public override async Task OnShow ()
        {
            await base.OnShow();
            try {
                IsProcessing = true;

                // Loads only on the first display, so returning to this screen keeps the earlier
                // results.
                if (IsFirstShow) {
                    await Carregar();
                }
            }
            catch (System.Exception error) {
                DisplayError(error);
            }
            finally {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// These properties must be set before PushAsync, because showing the page triggers OnShow,
        /// which reads them through Carregar.
        /// </summary>
        public static async Task Open(OrdemCarregamento ordem, List<ItemOrdemCarregamento> itens, bool somentePendencias)
        {
            var controller = NavigationService.GetViewModel<PendenciaEmbarqueViewModel>();
            controller.Ordem = ordem;
            controller.Itens = itens;
            controller.SomentePendencias = somentePendencias;
            await NavigationService.PushAsync(controller);
        }

        private async Task Carregar ()
        {
            // With no items, Produtos and Total keep their previous values.
            if (Itens is null) return;
            // With the filter on, an item with QtVolume 5 and QtVolumeDiferenca 2 is kept, while
            // one with QtVolume 0 is dropped whatever its difference. With the filter off,
            // ItensCgt is the same list instance as Itens.
            ItensCgt = SomentePendencias ? Itens.Where(w => (w.QtVolume > 0 && w.QtVolumeDiferenca > 0)).ToList() : Itens;
            var resumo = new OrdemCarregamentoResumo(ItensCgt);
            Produtos = resumo.Produtos;
            Total = resumo.Total;
            await Task.CompletedTask;
        }

        #endregion
    }
}
