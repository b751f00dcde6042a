/*
 * Cancels the shipment of pallets, boxes or whole deliveries of a single loading order that Open
 * hands in before the screen is pushed. On the first show CarregarItens loads the order's items
 * and puts a placeholder with CdItemOrdemCgt 0 first. Selecting that placeholder means the whole
 * order for CancelarTodos, and it lets SelecionarItem pick the delivery of a scanned code. A scan
 * goes through ProcessarCodigoBarras: the code is resolved by CbService and parsed by the shared
 * BarCodeParser. A pallet is then cancelled here after a confirmation, while a box is passed on to
 * PaletizarCancelEmbarqueViewModel.
 */
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7452_CancelamentoViewModel : BaseViewModel, IBarCodeReader
    {
        private readonly ICarregamentoService CgtService = DependencyContainer.Get<ICarregamentoService>();
        private readonly ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();

        /// <summary>
        /// A single parser instance is reused across scans. ProcessarCodigoBarras overwrites its
        /// Text and then reads IsPalete, IsCaixa and TextValue.
        /// </summary>
        private BarCodeParser cb = new BarCodeParser();
        private BarCodeParser CB
        {
            get => cb;
            set
            {
                if (Equals(cb, value))
                    return;

                cb = value;
                RaisePropertyChanged(nameof(CB));
            }
        } 

        private OrdemCarregamento ordem;
        public OrdemCarregamento Ordem
        {
            get => ordem;
            set
            {
                if (Equals(ordem, value))
                    return;

                ordem = value;
                RaisePropertyChanged(nameof(Ordem));
            }
        }

        private List<ItemOrdemCarregamento> itens;
        public List<ItemOrdemCarregamento> Itens
        {
            get => itens;
            set
            {
                if (Equals(Itens, value))
                    return;

                itens = value;
                RaisePropertyChanged(nameof(Itens));
            }
        }

        private ItemOrdemCarregamento item;
        public ItemOrdemCarregamento Item
        {
            get => item;
            set
            {
                if (Equals(item, value))
                    return;

                item = value;
                RaisePropertyChanged(nameof(Item));
            }
        }

        private string codigoBarras;
        public string CodigoBarras
        {
            get => codigoBarras;
            set
            {
                if (string.Equals(codigoBarras, value))
                    return;

                codigoBarras = value;
                RaisePropertyChanged(nameof(CodigoBarras));
            }
        }

        public ICommand LerCBCommand => GetCommand(ProcessarCodigoBarras);
        public ICommand CancelarTodosCommand => GetCommand(CancelarTodos);

        /// <summary>
        /// CarregarItens needs Ordem, so Open must assign it before the screen is first shown.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                if (IsFirstShow)
                    await CarregarItens();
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

        public void OnReadBarCode(string data)
        {
            CodigoBarras = data;
            LerCBCommand.Execute(null);
        }

        public async Task ProcessarCodigoBarras()
        {
            try
            {
                IsProcessing = true;
                // Thrown into the catch below; the finally block still clears the field and
                // IsProcessing.
                if (string.IsNullOrEmpty(CodigoBarras))
                    throw new JALBEREXException("Informe o código de barras.");

                // barCode is the same instance as CB, so setting Text here changes what
                // CB.IsPalete and CB.IsCaixa return on the next lines.
                var barCode = CB;
                // The raw scan is first resolved by the service for any barcode type, and only its
                // result is parsed.
                var textValue = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo, TipoCodigoBarraEnum.Todos, CodigoBarras);
                barCode.Text = textValue;

                // Pallet is tested first, so a code that reports both pallet and box follows the
                // pallet path.
                if (CB.IsPalete)
                {
                    await CancelarEmbarquePalete(CB.TextValue);
                }
                else if (CB.IsCaixa)
                {
                    await CancelarEmbarqueCaixa(CB.TextValue);
                }
                else
                {
                    await DisplayErrorBlock("Código de barras inválido.");
                }
            }
            catch (Exception ex)
            {
                // DisplayErrorBlock is awaited, so the field is cleared and IsProcessing is reset
                // only after it returns.
                await DisplayErrorBlock(ex);
            }
            finally
            {
                // Clearing after every outcome lets the next scan of the same code raise a change
                // and start afresh.
                CodigoBarras = null;
                IsProcessing = false;
            }
        }

        public async Task CancelarTodos()
        {
            try
            {
                IsProcessing = true;

                // Throws a plain Exception, which the catch below still displays.
                if (Ordem == null)
                    throw new Exception("Ordem não informada.");

                var msg = "";
                // No selection, or the placeholder with code 0, asks about the whole order. Any
                // other selection names its delivery number in the message.
                if (Item == null || Item.CdItemOrdemCgt == 0)
                    msg = "Confirma o cancelamento total do embarque desta OC?";
                else
                    msg = string.Format("Confirma o cancelamento do embarque da entrega {0} desta OC?", Item.CdItemOrdemCgt);

                if (await DisplayConfirm(msg))
                {
                    // Carries the selected item's codes, or default values when nothing is
                    // selected, so the service receives the scope of the cancellation.
                    var item = new SubItemOrdemCarregamento()
                    {
                        CdOrdemCgt = Ordem.CdOrdemCgt,
                        CdItemOrdemCgtSelecionado = Item != null ? Item.CdItemOrdemCgt : default,
                        CdItem = Item != null ? Item.CdItem : default
                    };
                    // Passes mode argument 3 here; the pallet path passes 1 for a single pallet.
                    await CgtService.CancelarEmbarque(FilialLogada.CdEmpresa, FilialLogada.Codigo, 3, item, UsuarioAtual.CdUsuario, CdProgramaAtual, PlataformaAtual.Codigo);

                    DisplayMessageSuccess();
                }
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
        /// Ordem is assigned before PushAsync, so OnShow sees it when it loads the items.
        /// </summary>
        public static async Task Open(OrdemCarregamento ordem)
        {
            var viewModel = NavigationService.GetViewModel<JALBEREX7452_CancelamentoViewModel>();
            viewModel.Ordem = ordem;
            await NavigationService.PushAsync(viewModel);
        }

        private async Task Close()
        {
            await NavigationService.PopAsync();
        }

        private async Task CarregarItens()
        {
            // Without an order nothing is loaded and Itens keeps its previous value.
            if (Ordem == null)
                return;

            var result = await CgtService.ListarItem(Ordem.CdOrdemCgt, 1, null, true);
            // The placeholder has status 0, so it survives the filter below, and it becomes the
            // default selection.
            result.Insert(0, new ItemOrdemCarregamento()
            {
                CdItemOrdemCgt = 0,
                IdStatusItemCgt = 0
            });

            // Items with IdStatusItemCgt 7 are left out of the list. Item is set to result[0], the
            // placeholder, which is also the first entry of Itens.
            Itens = result.FindAll(x => x.IdStatusItemCgt != 7);
            Item = result[0];
        }

        private async Task CancelarEmbarquePalete(string cdBarraPalete)
        {
            var _subItem = await CgtService.ObterSubItemPorCB(Ordem.CdOrdemCgt, cdBarraPalete, "C", 1);

            // Pins the pallet's delivery only when nothing or the placeholder is selected.
            SelecionarItem(_subItem.CdItemOrdemCgt);
            
            // Tells the service which delivery the user has selected, which can differ from the
            // pallet's own delivery.
            _subItem.CdItemOrdemCgtSelecionado = Item.CdItemOrdemCgt;

            // If the pallet belongs to the selected delivery, the message names the pallet.
            // Otherwise, with delivery 12 selected and a pallet from delivery 15, it asks about a
            // corresponding pallet of delivery 12.
            if (await DisplayConfirm(Item.CdItemOrdemCgt == _subItem.CdItemOrdemCgt ?
                string.Format("Confirma o cancelamento do embarque do palete {0}?", _subItem.CdBarraPalete) :
                string.Format("Confirma o cancelamento do embarque de um palete correspondente da entrega {0}?", Item.CdItemOrdemCgt)))
            {
                await CgtService.CancelarEmbarque(FilialLogada.CdEmpresa, FilialLogada.Codigo, 1, _subItem, UsuarioAtual.CdUsuario, CdProgramaAtual, PlataformaAtual.Codigo);

                DisplayMessageSuccess();
            }
        }

        private async Task CancelarEmbarqueCaixa(string cdBarraVolume)
        {
            var cx = await CgtService.ObterCaixaPorCB(Ordem.CdOrdemCgt, cdBarraVolume, "C");
            // A box that is not found ends up in the catch of ProcessarCodigoBarras and is shown
            // as a blocking error.
            if (cx == null)
                throw new JALBEREXException("Caixa não encontrada na ordem.");

            SelecionarItem(cx.CdItemOrdemCgt);

            // The box cancellation continues on another screen, which receives the order, the
            // current item list and the box barcode.
            await PaletizarCancelEmbarqueViewModel.Open(Ordem, Itens, cx.CdBarraCaixa, CdProgramaAtual);
        }

        /// <summary>
        /// Keeps an explicit selection. When nothing or the placeholder is selected, it looks up
        /// the scanned delivery; for example, a scan for delivery 15 selects entry 15 of Itens, and
        /// it throws when 15 was filtered out or is absent.
        /// </summary>
        private void SelecionarItem(int cdItemOrdemCgt)
        {
            if (Item == null || Item.CdItemOrdemCgt <= 0)
            {
                Item = Itens.Find(x => x.CdItemOrdemCgt == cdItemOrdemCgt);
                if (Item == null || Item.CdItemOrdemCgt <= 0)
                    throw new JALBEREXException("Item da ordem de carregamento não informado.");
            }
        }
    }
}
