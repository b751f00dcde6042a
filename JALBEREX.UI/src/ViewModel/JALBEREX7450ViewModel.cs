/*
 * Drives a two-tab stock query screen: one tab shows what is stored at a warehouse position, the
 * other shows where an item is stored. On the position tab a scanned barcode goes through
 * OnReadBarCode to ConsultaPosicaoCB, which checks read permission, loads the position, lists its
 * stock and then refreshes the aisle, bay and area fields from it. Typed entry instead goes
 * through ValidarRua, ValidarBox and ValidarPosicao in that order, each step needing the result of
 * the one before. On the item tab ValidarItem checks permission, loads the item and lists its
 * positions. Every query sets IsProcessing while it runs and routes failures to the display
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7450ViewModel : BusinessViewModel, IBarCodeReader
    {
        /// <summary>
        /// Services are resolved from the container once, when the view model is constructed, and
        /// are shared by all queries below.
        /// </summary>
        private IEstoqueService EstoqueService = DependencyContainer.Get<IEstoqueService>();
        private IEnderecoService EnderecoService = DependencyContainer.Get<IEnderecoService>();
        private IUsuarioService UsuarioService = DependencyContainer.Get<IUsuarioService>();
        private readonly IItemService ItemService = DependencyContainer.Get<IItemService>();
        /// <summary>
        /// Starts true so the position tab counts as active before the view reports a tab change,
        /// which decides what LimparCampos clears.
        /// </summary>
        private bool tabPosicao = true;

        /// <summary>
        /// Like the other bound properties here, the setter returns early on an equal value so no
        /// change notification is raised for a no-op assignment.
        /// </summary>
        public bool TabPosicao
        {
            get => tabPosicao;
            set
            {
                if (tabPosicao == value) return;
                tabPosicao = value;
                RaisePropertyChanged(nameof(TabPosicao));
            }
        }

        private bool tabItem;

        public bool TabItem
        {
            get => tabItem;
            set
            {
                if (tabItem == value) return;
                tabItem = value;
                RaisePropertyChanged(nameof(TabItem));
            }
        }

        /// <summary>
        /// TabPosicao is checked first, so if both flags are true only the position tab is cleared;
        /// if neither is true nothing is cleared. The typed sigla strings and the selected area are
        /// left as they are.
        /// </summary>
        private void LimparCampos()
        {
            if (TabPosicao)
            {
                Posicao = null;
                LstPosicaoEstoque = null;

                Rua = null;
                Box = null;
            }
            else if (TabItem)
            {
                Item = null;
                LstPosicaoEstoqueItem = null;
            }
        }

        /// <summary>
        /// Lista de estocagem
        /// </summary>
        private IEnumerable<IEstocagemFisica> estocagens;
        public IEnumerable<IEstocagemFisica> Estocagens
        {
            get
            {
                return estocagens;
            }
            set
            {
                // Equals here compares the stored enumerable with the new one, so a list type
                // without its own Equals is only skipped when the same instance is assigned again.
                if (Equals(Estocagens, value)) return;
                estocagens = value;
                RaisePropertyChanged(nameof(Estocagens));
            }
        }

        /// <summary>
        /// Local Estocagem selecionado
        /// </summary>
        private EstocagemFisica estocagem;

        /// <summary>
        /// Used as the area filter for the typed aisle, bay and position lookups; after a scan it
        /// is re-selected from Estocagens by AtualizarSiglas.
        /// </summary>
        public EstocagemFisica Estocagem
        {
            get => estocagem;
            set
            {
                if (Equals(estocagem, value)) return;
                estocagem = value;
                RaisePropertyChanged(nameof(Estocagem));
            }
        }

        private Rua rua;

        /// <summary>
        /// Set by ValidarRua from the typed aisle, or rebuilt from the scanned position's fields;
        /// ValidarBox and ValidarPosicao refuse to run while it is null.
        /// </summary>
        public Rua Rua
        {
            get => rua;
            set
            {
                if (Equals(rua, value)) return;
                rua = value;
                RaisePropertyChanged(nameof(Rua));
            }
        }

        private Box box;
        public Box Box
        {
            get => box;
            set
            {
                if (Equals(box, value)) return;
                box = value;
                RaisePropertyChanged(nameof(Box));
            }
        }

        private Posicao posicao;
        /// <summary>
        /// Holds the position whose stock is listed; ListarEstoque reads its area, aisle, bay and
        /// code fields, so it must be set before listing.
        /// </summary>
        public Posicao Posicao
        {
            get => posicao;
            set
            {
                if (Equals(posicao, value)) return;
                posicao = value;
                RaisePropertyChanged(nameof(Posicao));
            }
        }

        private List<EstoquePosicao> lstPosicaoEstoque;
        /// <summary>
        /// Lista de pallet da posição consultada
        /// </summary>
        public List<EstoquePosicao> LstPosicaoEstoque
        {
            get
            {
                return lstPosicaoEstoque;
            }
            set
            {
                // List<T> compares by reference, so assigning a fresh list with the same rows
                // still raises the notification and refreshes the grid.
                if (Equals(LstPosicaoEstoque, value)) return;
                lstPosicaoEstoque = value;
                RaisePropertyChanged(nameof(LstPosicaoEstoque));
            }
        }

        private string siglaRua;

        public string SiglaRua
        {
            get
            {
                return siglaRua;
            }
            set
            {
                if (string.Equals(siglaRua, value)) return;
                siglaRua = value;
                RaisePropertyChanged(nameof(SiglaRua));
            }
        }

        private string siglaBox;
        public string SiglaBox
        {
            get
            {
                return siglaBox;
            }
            set
            {
                if (string.Equals(siglaBox, value)) return;
                siglaBox = value;
                RaisePropertyChanged(nameof(SiglaBox));
            }
        }

        private string siglaPosicao;
        public string SiglaPosicao
        {
            get
            {
                return siglaPosicao;
            }
            set
            {
                if (string.Equals(siglaPosicao, value)) return;
                siglaPosicao = value;
                RaisePropertyChanged(nameof(SiglaPosicao));
            }
        }

        private string cdBarraPosicao;
        public string CdBarraPosicao
        {
            get
            {
                return cdBarraPosicao;
            }
            set
            {
                if (string.Equals(cdBarraPosicao, value)) return;
                cdBarraPosicao = value;
                RaisePropertyChanged(nameof(CdBarraPosicao));
            }
        }

        /// <summary>
        /// Display text, not a number: ListarEstoque blanks it and ValidarPosicao fills it with the
        /// distinct pallet count.
        /// </summary>
        private string qtPaletePosicao;
        public string QtPaletePosicao
        {
            get
            {
                return qtPaletePosicao;
            }
            set
            {
                if (string.Equals(qtPaletePosicao, value)) return;
                qtPaletePosicao = value;
                RaisePropertyChanged(nameof(QtPaletePosicao));
            }
        }

        /// <summary>
        /// Each command wraps the method of the matching name; the barcode path also runs this
        /// command directly from OnReadBarCode.
        /// </summary>
        public ICommand LerCBPosicaoCommand => GetCommand(ConsultaPosicaoCB);

        public ICommand ValidarRuaCommand => GetCommand(ValidarRua);

        public ICommand ValidarBoxCommand => GetCommand(ValidarBox);

        public ICommand ValidarPosicaoCommand => GetCommand(ValidarPosicao);

        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                // The area lists are loaded only on the first show, so returning to the screen
                // keeps the user's area selections. Each tab's list is filled by its own call.
                if (IsFirstShow)
                {
                    Estocagens = await this.PopularLocalEstocagem();
                    EstocagensItem = await this.PopularLocalEstocagem();
                }                
            }
            catch (Exception ex)
            {
                // A failure loading the areas is shown to the user and the screen stays open with
                // empty area lists.
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Receives scanned text, stores it as the barcode and runs the same command a manual
        /// barcode entry would, so both inputs share ConsultaPosicaoCB.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            CdBarraPosicao = data;
            LerCBPosicaoCommand.Execute(null);
        }

        /// <summary>
        /// Order matters: permission first, then the barcode lookup, which throws if no position
        /// matches. ListarEstoque(true) then forces the listing down to that one slot, and
        /// AtualizarSiglas runs last because it reads the Posicao just loaded.
        /// </summary>
        public async Task ConsultaPosicaoCB()
        {
            try
            {
                IsProcessing = true;
                await ValidarPermissaoInventario();
                await ValidarPosicaoCB();

                // Reached only after ValidarPosicaoCB returned a position, so for an empty barcode
                // the earlier lookup decides whether this branch is reached at all.
                if (string.IsNullOrEmpty(CdBarraPosicao))
                {
                    LimparCampos();
                    return;
                }

                await ListarEstoque(true);

                await AtualizarSiglas(Posicao);
            }
            catch (Exception ex)
            {
                // Any failure in the chain clears the active tab's fields, so stale stock from a
                // previous position is not left on screen next to the error.
                LimparCampos();
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task ValidarRua()
        {
            try
            {
                IsProcessing = true;

                // Clearing the aisle text clears the validated aisle, which in turn blocks
                // ValidarBox and ValidarPosicao until an aisle is entered again.
                if (string.IsNullOrEmpty(SiglaRua))
                {
                    Rua = null;
                    return;
                }

                // Throws when no area is chosen; the catch below turns that into an alert and
                // blanks the typed aisle.
                ValidarEstocagemSelecionada();

                //Consulta Rua na estocagem selecionada
                Rua = await EnderecoService.ConsultarRuaSigla(FilialLogada.CdEmpresa, FilialLogada.Codigo, Estocagem.Codigo, SiglaRua);
            }
            catch (Exception ex)
            {
                // On any lookup error the aisle text is reset to empty, so the user must retype it
                // rather than keep an unvalidated value.
                Rua = null;
                SiglaRua = "";
                DisplayAlert(ex.Message);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task ValidarBox()
        {
            try
            {
                IsProcessing = true;

                if (string.IsNullOrEmpty(SiglaBox))
                {
                    Box = null;
                    return;
                }

                // A bay is only looked up inside a validated aisle; the message is shown and the
                // typed bay is kept.
                if (Rua == null)
                {
                    DisplayMessageAlert("Rua não informada.");
                    return;
                }

                //Consulta Box na rua consultada
                Box = await EnderecoService.ConsultarBoxSigla(FilialLogada.CdEmpresa, FilialLogada.Codigo, Estocagem.Codigo, Rua.Codigo, SiglaBox);
            }
            catch (Exception ex)
            {
                // Same reset as for the aisle: a failed bay lookup clears both the validated bay
                // and its text.
                Box = null;
                SiglaBox = "";
                DisplayAlert(ex.Message);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task ValidarPosicao()
        {
            try
            {
                IsProcessing = true;

                // Any exception from the permission check goes to the catch below and stops the
                // lookup before any position is queried.
                await ValidarPermissaoInventario();

                if (Estocagem == null)
                {
                    DisplayMessageAlert("Local de estocagem não informado.");
                    return;
                }

                if (Rua == null)
                {
                    DisplayMessageAlert("Rua não informada.");
                    return;
                }

                //Consulta Posição
                Posicao = new Posicao();
                // Box?.Codigo passes a null bay code when no bay was validated, so the position is
                // looked up with only the area and aisle.
                Posicao = await EnderecoService.ConsultarPosicaoSigla(
                    FilialLogada.CdEmpresa,
                    FilialLogada.Codigo,
                    Estocagem.Codigo,
                    Rua.Codigo,
                    Box?.Codigo,
                    SiglaPosicao
                );

                // Called without the read flag, so the listing width follows the typed fields:
                // whole aisle, aisle and bay, or a single slot.
                await ListarEstoque();

                // ListarEstoque catches its own errors and leaves the list null, which lands here
                // and reports zero pallets rather than reaching the catch below.
                if(LstPosicaoEstoque == null)
                    QtPaletePosicao = $"Qtde. Paletes na Posição: 0";
                else
                {
                    // Several rows can belong to one pallet, so pallets are counted by distinct
                    // pallet barcode. Example: rows with barcodes A, A and B give "Qtde. Paletes
                    // na Posição: 2".
                    var qtdPaleteQuery = LstPosicaoEstoque.Select(p => p.CodBarraPalete).Distinct();
                    var qtdPalete = qtdPaleteQuery.Count();
                    QtPaletePosicao = $"Qtde. Paletes na Posição: {qtdPalete}";
                }
            }
            catch (Exception ex)
            {
                // A failed position lookup clears Posicao so a later ListarEstoque cannot reuse
                // the previous position.
                Posicao = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Lista a posição de estoque conforme consultado
        /// </summary>
        /// <returns></returns>
        public async Task ListarEstoque(bool posicaoLida = false)
        {
            try
            {
                // The list and pallet text are blanked first, so the grid is empty while the query
                // runs and stays empty if it fails.
                IsProcessing = true;
                LstPosicaoEstoque = null;
                QtPaletePosicao = "";
                List<EstoquePosicao> listaLocalEstoque;
                // A read position lists its own slot. Otherwise the filter width follows what was
                // typed: with no bay and no slot the whole aisle is listed, with only a bay that
                // aisle and bay, otherwise down to the slot.
                if (!posicaoLida && string.IsNullOrEmpty(SiglaPosicao) && string.IsNullOrEmpty(SiglaBox))
                {
                    // Aisle-wide query: only area and aisle codes are passed. Example: aisle
                    // typed, bay and position left blank, not scanned.
                    listaLocalEstoque = await EstoqueService.ConsultarEstoquePosicao(
                        FilialLogada.CdEmpresa,
                        FilialLogada.Codigo,
                        Posicao.CdLocalEstocagem,
                        Posicao.CdEstocagemRua
                    );
                    LstPosicaoEstoque = listaLocalEstoque;
                }
                else if (!posicaoLida && string.IsNullOrEmpty(SiglaPosicao) && !string.IsNullOrEmpty(SiglaBox))
                {
                    // Example: bay "B1" typed and position left blank lists everything in that
                    // aisle and bay.
                    listaLocalEstoque = await EstoqueService.ConsultarEstoquePosicao(
                        FilialLogada.CdEmpresa,
                        FilialLogada.Codigo,
                        Posicao.CdLocalEstocagem,
                        p_cdrua: Posicao.CdEstocagemRua,
                        p_cdbox: Posicao.CdEstocagemBox
                    );
                    LstPosicaoEstoque = listaLocalEstoque;

                }
                else
                {
                    // Reached for every scan, and for typed input whenever a position sigla is
                    // present, narrowing to the slot of the loaded position.
                    listaLocalEstoque = await EstoqueService.ConsultarEstoquePosicao(
                        FilialLogada.CdEmpresa,
                        FilialLogada.Codigo,
                        Posicao.CdLocalEstocagem,
                        p_cdrua: Posicao.CdEstocagemRua,
                        p_cdbox: Posicao.CdEstocagemBox,
                        p_cdsiglaposicao: Posicao.Codigo
                    );
                    LstPosicaoEstoque = listaLocalEstoque;
                }
            }
            catch (Exception ex)
            {
                // A null Posicao also ends up here as an exception, so errors are shown without
                // propagating to the caller.
                LstPosicaoEstoque = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Throws instead of returning a flag so the caller's catch handles the missing area the
        /// same way as a failed lookup.
        /// </summary>
        private void ValidarEstocagemSelecionada()
        {
            if (Estocagem == null)
                throw new JALBEREXException("Local de estocagem não informado.");
        }

        /// <summary>
        /// Awaited by the scan, so a failed reload reaches its catch block.
        /// </summary>
        private async Task AtualizarSiglas(Posicao posicao)
        {
            if (posicao is not null)
            {
                // Reloads the position by its code to get the aisle and bay siglas, which the
                // barcode lookup result is not relied on to carry.
                posicao = await this.EnderecoService.ObterPosicao(FilialLogada.CdEmpresa, FilialLogada.Codigo, posicao!.Codigo);

                // Rua and Box are rebuilt from the reloaded fields rather than queried, so
                // ValidarBox and ValidarPosicao can run straight after a scan.
                Rua = new Rua() { Codigo = posicao!.CdEstocagemRua, DsSigla = posicao?.DsSiglaRua };
                Box = new Box() { Codigo = posicao.CdEstocagemBox, DsSigla = posicao.DsSiglaBox };
                // The area is matched against the Posicao property, the position loaded from the
                // barcode, and cast to the concrete type; if no area matches it becomes null.
                Estocagem = (EstocagemFisica)(Estocagens?.Where(w => w.Codigo == Posicao.CdLocalEstocagem).FirstOrDefault());
            }
            else
            {
                Rua = null;
                Box = null;
            }

            // The typed fields are only overwritten when a position sigla is already present;
            // otherwise the validated objects change but the text boxes keep what was typed.
            if (!string.IsNullOrEmpty(SiglaPosicao))
            {
                SiglaRua = posicao?.DsSiglaRua;
                SiglaBox = posicao?.DsSiglaBox;
                SiglaPosicao = posicao?.DsSigla;
                CdBarraPosicao = posicao?.Codigo.ToString();
            }
        }

        /// <summary>
        /// Checks the read action for the current program and user in the logged-in branch;
        /// exceptions are not caught here, so each caller's catch decides how to report them.
        /// </summary>
        private async Task ValidarPermissaoInventario()
        {
            // Conforme detalhe da especificação verifica a permissão de inventário
            await UsuarioService.ValidarPermissaoInventario(
                FilialLogada.CdEmpresa,
                FilialLogada.Codigo,
                JALBEREXContext.ProcessoGerencial,
                CdProgramaAtual,
                UsuarioAtual.CdUsuario,
                Acoes.Leitura.ToString()
            );
        }

        /// <summary>
        /// Replaces Posicao even when the lookup returns nothing, then throws so ConsultaPosicaoCB
        /// clears the fields and shows the error.
        /// </summary>
        private async Task ValidarPosicaoCB()
        {
            Posicao = await EnderecoService.ObterPosicaoCB(FilialLogada.CdEmpresa,
                    FilialLogada.Codigo,
                    CdBarraPosicao);

            if (Posicao == null)
                throw new JALBEREXException("Posição não encontrada.");
        }

        #region Tab Item

        /// <summary>
        /// Nullable so an empty entry can be told apart from a code; ValidarItem refuses to search
        /// while it is null.
        /// </summary>
        private int? cdItemPesquisa;
        public int? CdItemPesquisa
        {
            get
            {
                return cdItemPesquisa;
            }
            set
            {
                if (Equals(CdItemPesquisa, value)) return;
                cdItemPesquisa = value;
                RaisePropertyChanged(nameof(CdItemPesquisa));
            }
        }

        private Item item;
        public Item Item
        {
            get => item;
            set
            {
                if (Equals(item, value)) return;
                item = value;
                RaisePropertyChanged(nameof(Item));
            }
        }

        /// <summary>
        /// Lista de estocagem
        /// </summary>
        private IEnumerable<IEstocagemFisica> estocagensItem;
        public IEnumerable<IEstocagemFisica> EstocagensItem
        {
            get
            {
                return estocagensItem;
            }
            set
            {
                if (Equals(EstocagensItem, value)) return;
                estocagensItem = value;
                RaisePropertyChanged(nameof(EstocagensItem));
            }
        }

        /// <summary>
        /// Local Estocagem selecionado
        /// </summary>
        private EstocagemFisica estocagemItem;

        public EstocagemFisica EstocagemItem
        {
            get => estocagemItem;
            set
            {
                if (Equals(estocagemItem, value)) return;
                estocagemItem = value;
                RaisePropertyChanged(nameof(EstocagemItem));
            }
        }

        private List<EstoquePosicao> lstPosicaoEstoqueItem;

        public List<EstoquePosicao> LstPosicaoEstoqueItem
        {
            get => lstPosicaoEstoqueItem;
            set
            {
                if (Equals(LstPosicaoEstoqueItem, value)) return;
                lstPosicaoEstoqueItem = value;
                // QtdPaletes and QtdVolumes are computed from this list, so they are notified here
                // or the totals on screen would stay stale.
                RaisePropertyChanged(nameof(QtdPaletes));
                RaisePropertyChanged(nameof(QtdVolumes));
                RaisePropertyChanged(nameof(LstPosicaoEstoqueItem));
            }
        }

        public string QtdPaletes
        {
            // Counts rows, not distinct pallets, unlike the position tab. Example: three rows give
            // "Paletes: 3"; a null list gives "Paletes: " with no number.
            get => $"Paletes: {LstPosicaoEstoqueItem?.Count()}";
        }

        public string QtdVolumes
        {
            // Sums PecasVolume across all rows; with a null list the sum is null and the text ends
            // after the colon.
            get => $"Volumes: {LstPosicaoEstoqueItem?.Sum(x => x.PecasVolume)}";
        }

        public ICommand ValidarItemCommand => GetCommand(ValidarItem);

        public async Task ValidarItem()
        {
            try
            {
                IsProcessing = true;

                //Valida Permissão
                await ValidarPermissaoInventario();

                // LimparCampos clears whichever tab its flags select, so the item tab is only
                // cleared when TabPosicao is false.
                if (CdItemPesquisa == null)
                {
                    LimparCampos();
                    DisplayMessageAlert("Item não informado.");
                    return;
                }

                //Consulta item
                Item = await ItemService.Obter(FilialLogada.CdEmpresa, FilialLogada.Codigo, CdItemPesquisa.Value);

                // A missing item is raised as an exception so it reaches the same DisplayError
                // path as a service failure, leaving Item null.
                if (Item == null)
                    throw new JALBEREXException("Item não encontrado.");

                //Consulta Posição do Item
                await ListarEstoquePosicaoItem();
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
        /// Lista a posição de estoque do item selecionado
        /// </summary>
        /// <returns></returns>
        public async Task ListarEstoquePosicaoItem()
        {
            try
            {
                IsProcessing = true;

                // Filters by the area chosen on the item tab when one is set. Otherwise every area
                // is searched.
                List<EstoquePosicao> listaLocalEstoque = await EstoqueService.ConsultarPosicaoItem(
                    FilialLogada.CdEmpresa,
                    FilialLogada.Codigo,
                    Item.Codigo,
                    EstocagemItem?.Codigo
                );

                LstPosicaoEstoqueItem = listaLocalEstoque;
            }
            catch (Exception ex)
            {
                // On failure the list and both totals are reset together through the setter's
                // notifications.
                LstPosicaoEstoqueItem = null;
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
