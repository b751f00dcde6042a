/*
 * Lets the user narrow a loading order's items to one group before conference, shown as a modal
 * page. Open sets the order and its items, pushes the page and waits for the list passed back when
 * the page is popped. On first show the items are grouped into options according to the order's
 * conference type. Choosing an option, searching by a typed value, or choosing all closes the page
 * with the matching items. Leaving is refused until one of these has set FiltroSelecionado.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.UI.ViewModel
{
    public class TipoConferenciaEmbarqueViewModel : BaseViewModel
    {
        private OrdemCarregamento ordem;
        private List<ItemOrdemCarregamento> itens;
        /// <summary>
        /// Starts as an empty list, so bindings have a list before any grouping runs and when the
        /// conference type matches none of the grouping branches.
        /// </summary>
        private List<ValueNameDto> itensPorTipo = new List<ValueNameDto>();
        /// <summary>
        /// Null means no value has been typed; Pesquisar then returns without closing.
        /// </summary>
        private int? filtro;
        /// <summary>
        /// Set to true only by a successful ConsultarItemCgt or by SelecionarTodos;
        /// CanExitViewModel reads it to decide whether the page may close.
        /// </summary>
        private bool filtroSelecionado;

        public OrdemCarregamento Ordem
        {
            get
            {
                return ordem;
            }
            set
            {
                // Skips the notifications when the same value is assigned again.
                if (Equals(ordem, value))
                {
                    return;
                }

                this.ordem = value;
                // DsConferencia and HabilitaTodos are computed from the order, so they are raised
                // whenever the order changes.
                this.RaisePropertyChanged(nameof(DsConferencia));
                this.RaisePropertyChanged(nameof(HabilitaTodos));
                this.RaisePropertyChanged(nameof(Ordem));
            }
        }

        public List<ItemOrdemCarregamento> Itens
        {
            get
            {
                return itens;
            }
            set
            {
                if (Equals(Itens, value))
                {
                    return;
                }

                itens = value;
                RaisePropertyChanged(nameof(Itens));
            }
        }

        public List<ValueNameDto> ItensPorTipo
        {
            get
            {
                return itensPorTipo;
            }
            set
            {
                if (Equals(ItensPorTipo, value))
                {
                    return;
                }

                itensPorTipo = value;
                this.RaisePropertyChanged(nameof(ItensPorTipo));
            }
        }

        public int? Filtro
        {
            get
            {
                return filtro;
            }
            set
            {
                if (Equals(Filtro, value))
                {
                    return;
                }

                this.filtro = value;
                this.RaisePropertyChanged(nameof(Filtro));
            }
        }

        public bool FiltroSelecionado
        {
            get
            {
                return this.filtroSelecionado;
            }

            set
            {
                if (this.filtroSelecionado == value)
                {
                    return;
                }

                this.filtroSelecionado = value;
                RaisePropertyChanged(nameof(FiltroSelecionado));
            }
        }

        public string DsConferencia
        {
            get
            {
                // Reads through Ordem, so it relies on Open having set the order before the page
                // is shown.
                return this.Ordem.TipoConfEmbarque.ToStringDescription();
            }
        }

        public bool HabilitaTodos
        {
            get
            {
                // True only when no conference has been done on the order, which allows the option
                // of taking every item.
                return this.Ordem.TipoConfEmbarque == TipoConferenciaEmbarque.NenhumaConferenciaRealizada;
            }
        }

        public ICommand SelecionarTipoConferenciaCommand
        {
            get
            {
                return this.GetCommand(this.SelecionarTipoConferencia);
            }
        }

        public ICommand PesquisarCommand
        {
            get
            {
                return this.GetCommand(this.Pesquisar);
            }
        }

        public ICommand SelecionarItemCommand
        {
            get
            {
                // The command parameter arrives as object and is cast to the option type used in
                // ItensPorTipo.
                return this.GetCommand<object>(item => this.SelecionarItem((ValueNameDto)item));
            }
        }

        public ICommand SelecionarTodosCommand
        {
            get
            {
                return this.GetCommand(SelecionarTodos);
            }
        }

        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                this.IsProcessing = true;

                // Options are built only on the first show, so coming back to the page does not
                // rebuild them.
                if (this.IsFirstShow)
                {
                    this.PopularTipoConferencia();
                    await this.SelecionarTipoConferencia();
                }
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

        public override async Task<bool> CanExitViewModel()
        {
            // Blocks leaving and alerts the user until an option, a search or "all" has succeeded.
            if (!this.FiltroSelecionado)
            {
                DisplayMessageAlert("Obrigatório selecionar o filtro de conferência");
                return false;
            }

            return true;
        }

        public async Task SelecionarTipoConferencia()
        {
            try
            {
                this.IsProcessing = true;

                // The numeric type id is cast to the enum; it must match one of the values below
                // to produce options.
                var tipoConfEmbarque = (TipoConferenciaEmbarque)this.Ordem.IdTipoConferencia;

                if (tipoConfEmbarque == TipoConferenciaEmbarque.CodigoProduto || tipoConfEmbarque == TipoConferenciaEmbarque.NenhumaConferenciaRealizada)
                {
                    // One option per distinct code and label pair, in first-seen order. For
                    // example, three items with code 10 "A" and one with code 12 "B" give two
                    // options, Ids 10 and 12.
                    ItensPorTipo = Itens.GroupBy(g => new { g.CdItem,g.NmItemLabel }).Select(s => new ValueNameDto(s.Key.CdItem, s.Key.NmItemLabel)).ToList();
                }
                else if (tipoConfEmbarque == TipoConferenciaEmbarque.NotaFiscal)
                {
                    // Items without a positive sales order number are left out, and the rest are
                    // listed highest first. For example, orders 5, 0, 9 and 5 give options 9 and
                    // 5, each labelled with its number.
                    ItensPorTipo = Itens.Where(w => w.CdPedidoVenda > 0).GroupBy(g => new { g.CdPedidoVenda }).OrderByDescending(g => g.Key.CdPedidoVenda).Select(s => new ValueNameDto(s.Key.CdPedidoVenda, s.Key.CdPedidoVenda.ToString())).ToList();
                }
                else if (tipoConfEmbarque == TipoConferenciaEmbarque.NroSequenciaEntregOrdemCarregamento)
                {
                    ItensPorTipo = Itens.Where(w => w.NrSequenciaEntrega > 0).GroupBy(g => new { g.NrSequenciaEntrega }).OrderByDescending(g => g.Key.NrSequenciaEntrega).Select(s => new ValueNameDto(s.Key.NrSequenciaEntrega, s.Key.NrSequenciaEntrega.ToString())).ToList();
                }
                else if (tipoConfEmbarque == TipoConferenciaEmbarque.NroPrioridadeCGT)
                {
                    // The priority is nullable; a null priority fails the > 0 test, so .Value is
                    // only read on groups that have a value.
                    ItensPorTipo = Itens.Where(w => (w.NrPrioridadeCgt > 0)).GroupBy(g => new { g.NrPrioridadeCgt }).OrderByDescending(g => g.Key.NrPrioridadeCgt).Select(s => new ValueNameDto(s.Key.NrPrioridadeCgt.Value, s.Key.NrPrioridadeCgt.ToString())).ToList();
                }

                // Nothing is awaited in the grouping itself; this keeps the method usable as an
                // async command.
                await Task.CompletedTask;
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

        public async Task Pesquisar()
        {
            try
            {
                this.IsProcessing = true;

                // The return still runs the finally block, so IsProcessing is reset.
                if (!Filtro.HasValue)
                    return;

                // Throws when nothing matches; the error is shown and the page stays open.
                var itemSelec = ConsultarItemCgt(Filtro.Value);

                // Popping hands this list back to the awaiting Open call.
                await this.Close(itemSelec);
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

        public async Task SelecionarItem(ValueNameDto item)
        {
            try
            {
                this.IsProcessing = true;

                // The option's Id is the same key that ConsultarItemCgt filters on, so the chosen
                // group maps back to its items.
                var itemSelec = ConsultarItemCgt(item.Id);

                await this.Close(itemSelec);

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

        public async Task SelecionarTodos()
        {
            try
            {
                this.IsProcessing = true;

                // Set before closing so CanExitViewModel lets the page go.
                this.FiltroSelecionado = true;

                await this.Close(this.Itens);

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

        public static async Task<List<ItemOrdemCarregamento>> Open(OrdemCarregamento ordem, List<ItemOrdemCarregamento> itens)
        {
            var vm = NavigationService.GetViewModel<TipoConferenciaEmbarqueViewModel>();

            vm.Ordem = ordem;
            vm.Itens = itens;

            // The pop result is cast with as, so a result that is not an item list comes back as
            // null.
            return await NavigationService.PushModalAsync(vm) as List<ItemOrdemCarregamento>;
        }

        private async Task Close(List<ItemOrdemCarregamento> lista)
        {
            await NavigationService.PopModalAsync(lista);
        }

        private void PopularTipoConferencia()
        {
            var tipoConf = EnumConvert.ToObjectList(TipoConferenciaEmbarqueEnum.PrioridadeEmbarque);
            tipoConf.RemoveAll(x => x.Id == 0);
        }

        /// <summary>
        /// Filters on the same field that SelecionarTipoConferencia grouped by for the order's
        /// type, so an option's Id or a typed value maps back to its items.
        /// </summary>
        private List<ItemOrdemCarregamento> ConsultarItemCgt(long filtro)
        {
            var tipoConfEmbarque = (TipoConferenciaEmbarque)this.Ordem.IdTipoConferencia;

            List<ItemOrdemCarregamento> itensConf = null;

            if (tipoConfEmbarque == TipoConferenciaEmbarque.CodigoProduto || tipoConfEmbarque == TipoConferenciaEmbarque.NenhumaConferenciaRealizada)
            {
                itensConf = Itens.Where(w => w.CdItem == filtro).ToList();
            }
            else if (tipoConfEmbarque == TipoConferenciaEmbarque.NotaFiscal)
            {
                itensConf = Itens.Where(w => w.CdPedidoVenda == filtro).ToList();
            }
            else if (tipoConfEmbarque == TipoConferenciaEmbarque.NroSequenciaEntregOrdemCarregamento)
            {
                itensConf = Itens.Where(w => w.NrSequenciaEntrega == filtro).ToList();
            }
            else if (tipoConfEmbarque == TipoConferenciaEmbarque.NroPrioridadeCGT)
            {
                // A null priority never equals the filter, so items without a priority are not
                // returned.
                itensConf = Itens.Where(w => w.NrPrioridadeCgt == filtro).ToList();
            }
            else
            {
                // An unrecognised type gives an empty list, which leads to the exception below.
                itensConf = new List<ItemOrdemCarregamento>();
            }

            // An empty result ends the search with a user-facing error instead of closing with no
            // items.
            if (itensConf.Count == 0)
            {
                throw new JALBEREXException("Nenhum item para embarque encontrado.");
            }

            // Only reached when items were found, so the page may exit only after a successful
            // match.
            this.FiltroSelecionado = true;

            return itensConf;
        }

        /// <summary>
        /// An option shown in the list: Id is the grouping key and Name is the text the user sees.
        /// </summary>
        public class ValueNameDto
        {
            public long Id { get; set; }
            public string Name { get; set; }

            public ValueNameDto() { }

            public ValueNameDto(long id, string name)
            {
                Id = id;
                Name = name;
            }

            /// <summary>
            /// Returning Name lets list controls that show the object display its label.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }
    }
}
