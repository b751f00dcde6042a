/*
 * Modal screen that undoes receipts for one loading order, either for a single scanned box or
 * pallet or for the whole order. Open stores the order before pushing the modal, so the first
 * OnShow can load its items through CarregarItensOrdem. A scanner read through OnReadBarCode, or
 * the read command, fills CodigoBarras and runs LerCB, which resolves the code into the shared
 * parser CB, matches it to an item of the order, asks for confirmation and cancels that receipt.
 * CancelarTodos asks once and cancels every volume received on the order.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7426_CancelarViewModel : BaseViewModel, IBarCodeReader
    {
        /// <summary>
        /// Four services are resolved from DependencyContainer at construction and used only by the
        /// read, cancel and load methods below.
        /// </summary>
        private readonly IRecebimentoService RecebimentoService = DependencyContainer.Get<IRecebimentoService>();
        private readonly ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();
        private readonly IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
        private readonly IEstoqueService EstoqueService = DependencyContainer.Get<IEstoqueService>();
        #region Construtor
        public JALBEREX7426_CancelarViewModel()
        {
        }
        #endregion

        #region Propriedades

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
        /// Informa o Palete lido ou bipado e pode se informado manualmente
        /// </summary>
        private string codigoBarras;            // valor informado pelo usuário
        public string CodigoBarras
        {
            get => codigoBarras;
            set
            {
                if (string.Equals(codigoBarras, value))
                {
                    return;
                }

                codigoBarras = value;
                RaisePropertyChanged(nameof(CodigoBarras));
            }
        }

        /// <summary>
        /// Informações retornadas pela rotina de consulta sequencial
        /// </summary>
        private BarCodeParser cb = new BarCodeParser();
        /// <summary>
        /// One parser instance is reused for every read; only its Text is replaced, and IsCaixa,
        /// IsPalete and TextValue are read from it afterwards.
        /// </summary>
        private BarCodeParser CB
        {
            get => cb;
            set
            {
                if (Equals(cb, value))
                {
                    return;
                }

                cb = value;
                RaisePropertyChanged(nameof(CB));
            }
        }

        private List<ItemOrdemCarregamento> itensOrdemCgt;
        public List<ItemOrdemCarregamento> ItensOrdemCgt
        {
            get => itensOrdemCgt;
            set
            {
                if (Equals(ItensOrdemCgt, value))
                {
                    return;
                }

                itensOrdemCgt = value;
                RaisePropertyChanged(nameof(ItensOrdemCgt));
            }
        }

        private ItemOrdemCarregamento itemSelecionado;
        public ItemOrdemCarregamento ItemSelecionado
        {
            get => itemSelecionado;
            set
            {
                if (Equals(itemSelecionado, value))
                {
                    return;
                }

                itemSelecionado = value;
                RaisePropertyChanged(nameof(ItemSelecionado));
            }
        }
        #endregion

        #region Comandos
        public ICommand LerCBCommand => GetCommand(LerCB);
        public ICommand BotaoCancelarCommand => GetCommand(CancelarTodos);
        #endregion

        #region Métodos
        public override async Task OnShow()
        {
            await base.OnShow();
            try
            {
                IsProcessing = true;

                if (IsFirstShow)
                {
                    await CarregarItensOrdem();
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

        /// <summary>
        /// The order is assigned before PushModalAsync so it is already set when OnShow runs on
        /// first display.
        /// </summary>
        public static async Task Open(OrdemCarregamento ordemCgt)
        {
            var vm = NavigationService.GetViewModel<JALBEREX7426_CancelarViewModel>();
            vm.OrdemSelecionada = ordemCgt;
            await NavigationService.PushModalAsync(vm);
        }

        private async Task LerCB()
        {
            try
            {
                IsProcessing = true;

                if (OrdemSelecionada == null)
                {
                    throw new JALBEREXException("Ordem de recebimento não informada.");
                }

                if (string.IsNullOrEmpty(CodigoBarras))
                {
                    throw new JALBEREXException("Palete não informado.");
                }

                // The typed or scanned value is turned into the sequential code, and its parsed
                // form decides the box or pallet branch below.
                CB.Text = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo, Common.Enum.TipoCodigoBarraEnum.Sequencial, CodigoBarras);

                // A code that is neither a box nor a pallet leaves ItemSelecionado empty, so the
                // item check below rejects it.
                ItemSelecionado = null;
                if (CB.IsCaixa)
                {
                    // A box is found through stock, and its item code picks the first order line
                    // with the same item code.
                    var caixaCE = await EstoqueService.ObterEstoqueCaixa(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue);

                    if (caixaCE == null)
                    {
                        throw new JALBEREXException("Caixa não encontrada.");
                    }

                    ItemSelecionado = ItensOrdemCgt.Find(f => f.CdItem == caixaCE.CdItem);
                }
                else if (CB.IsPalete)
                {
                    // A pallet is looked up by the parsed value, and its item code matches an
                    // order line the same way as a box.
                    var palete = await PaleteService.ObterPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue, false);

                    if (palete == null)
                    {
                        throw new JALBEREXException("Palete não encontrado.");
                    }

                    ItemSelecionado = ItensOrdemCgt.Find(f => f.CdItem == palete.CdItem);
                }

                if (ItemSelecionado is null)
                {
                    throw new JALBEREXException("Item não previsto na OC.");
                }

                // Declining keeps CodigoBarras so the same code can be read again; accepting
                // cancels only this code on the matched order line and clears the field for the
                // next scan.
                if (await DisplayConfirm("Confirma a exclusão do Recebimento desse CB ?"))
                {
                    await RecebimentoService.CancelarRecebimentoCB(FilialLogada.CdEmpresa, FilialLogada.Codigo, OrdemSelecionada.CdOrdemCgt, ItemSelecionado.CdItemOrdemCgt, 0, CB.TextValue, UsuarioAtual.CdUsuario, CdProgramaAtual, PlataformaAtual.Codigo);
                    DisplayMessageSuccess();
                    CodigoBarras = null;
                }
            }
            catch (System.Exception ex)
            {
                // Awaited, so IsProcessing is reset only after the error display finishes.
                await DisplayErrorBlock(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task CancelarTodos()
        {
            try
            {
                IsProcessing = true;

                if (OrdemSelecionada == null)
                {
                    throw new JALBEREXException("Ordem de recebimento não informada.");
                }

                if (await DisplayConfirm("Confirma a exclusão de todos os Volumes recebidos nessa Ordem?"))
                {
                    // The whole-order cancel sends only order, user, program and platform; no item
                    // or code is involved.
                    await RecebimentoService.CancelarRecebimentoOrdem(FilialLogada.CdEmpresa, FilialLogada.Codigo, OrdemSelecionada.CdOrdemCgt, UsuarioAtual.CdUsuario, CdProgramaAtual, PlataformaAtual.Codigo);
                }

                DisplayMessageSuccess();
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

        private async Task CarregarItensOrdem()
        {
            if (OrdemSelecionada == null)
            {
                return;
            }

            // The items are loaded once on first show; without a selected order the list stays
            // unset.
            var itensOC = await RecebimentoService.ListarItem(OrdemSelecionada.CdOrdemCgt, 2, null, null, true);

            ItensOrdemCgt = itensOC;
        }

        /// <summary>
        /// Scanner input replaces whatever was typed and then follows the same path as the read
        /// button.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            CodigoBarras = data;
            LerCBCommand.Execute(null);
        }
        #endregion
    }
}
