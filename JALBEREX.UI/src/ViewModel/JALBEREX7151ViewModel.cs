/*
 * Adds volumes of an item already produced to a pallet through the pallet service: onto the pallet
 * last scanned, or onto a new one when no pallet is loaded. A scan goes from OnReadBarCode to
 * LerCB, which loads and checks the pallet and then its item. Choosing a production order, by code
 * or from the list, goes through DefinirOrdemProducao, which replaces the item and reloads it.
 * CarregarItem is the shared step that sets the enabled flags, and Executar reads those flags to
 * decide which inputs are required and how the weight is found. CarregarItem, ValidarEntrada and
 * Paletizar are virtual so a derived screen can change them.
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
    /// <summary>
    /// Palletizes volumes of an item already produced onto the pallet read, or onto a new one,
    /// optionally against a production order.
    /// </summary>
    public class JALBEREX7151ViewModel : BaseViewModel, IBarCodeReader
    {
        /// <summary>
        /// Resolved from the dependency container when the view model is built; the protected
        /// services are also reachable from derived screens.
        /// </summary>
        protected IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
        private IItemService ItemService = DependencyContainer.Get<IItemService>();
        protected IProducaoService ProducaoService = DependencyContainer.Get<IProducaoService>();
        private IOrdemProducaoService OrdemProducaoService = DependencyContainer.Get<IOrdemProducaoService>();

        private string _codigoBarras;
        /// <summary>
        /// Null means the next palletization creates a pallet, because Paletizar sends
        /// Palete?.Codigo.
        /// </summary>
        private Palete palete;
        private int? cdItem;
        private Item item;
        private int? cdOrdemProducao;
        private OrdemProducao ordemProducao;
        private bool ordemProducaoEnabled = true;
        private string nrMartelo;
        private bool marteloEnabled;
        private DateTime? dtAbate;
        private bool abateEnabled;
        private DateTime? dtProducao;
        private int? cdTurno;
        private decimal? qtPeso;
        /// <summary>
        /// Starts enabled, so a weight can be typed until an item with fixed weight is loaded.
        /// </summary>
        private bool pesoEnabled = true;
        private int? qtVolume;

        public string CodigoBarras { get => _codigoBarras; set { if (string.Equals(_codigoBarras, value, StringComparison.Ordinal)) return; _codigoBarras = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Also notifies Caixas, which is read from the pallet.
        /// </summary>
        public Palete Palete { get => palete; set { if (Equals(palete, value)) return; palete = value; RaisePropertyChanged(nameof(Caixas)); RaisePropertyChanged(); } }

        /// <summary>
        /// Null when no pallet is loaded; it is the pallet's own list, so it changes only when
        /// Palete is replaced, which is why the Palete setter raises it.
        /// </summary>
        public List<ControleEstoque> Caixas => Palete?.Itens;

        public int? CdItem { get => cdItem; set { if (cdItem == value) return; cdItem = value; RaisePropertyChanged(); } }

        public Item Item { get => item; set { if (Equals(item, value)) return; item = value; RaisePropertyChanged(); } }

        public int? CdOrdemProducao { get => cdOrdemProducao; set { if (cdOrdemProducao == value) return; cdOrdemProducao = value; RaisePropertyChanged(); } }

        public OrdemProducao OrdemProducao { get => ordemProducao; set { if (Equals(ordemProducao, value)) return; ordemProducao = value; RaisePropertyChanged(); } }

        public bool OrdemProducaoEnabled { get => ordemProducaoEnabled; set { if (ordemProducaoEnabled == value) return; ordemProducaoEnabled = value; RaisePropertyChanged(); } }

        public string NrMartelo { get => nrMartelo; set { if (string.Equals(nrMartelo, value, StringComparison.Ordinal)) return; nrMartelo = value; RaisePropertyChanged(); } }

        public bool MarteloEnabled { get => marteloEnabled; set { if (marteloEnabled == value) return; marteloEnabled = value; RaisePropertyChanged(); } }

        public DateTime? DtAbate { get => dtAbate; set { if (dtAbate == value) return; dtAbate = value; RaisePropertyChanged(); } }

        public bool AbateEnabled { get => abateEnabled; set { if (abateEnabled == value) return; abateEnabled = value; RaisePropertyChanged(); } }

        public DateTime? DtProducao { get => dtProducao; set { if (dtProducao == value) return; dtProducao = value; RaisePropertyChanged(); } }

        public int? CdTurno { get => cdTurno; set { if (cdTurno == value) return; cdTurno = value; RaisePropertyChanged(); } }

        public decimal? QtPeso { get => qtPeso; set { if (qtPeso == value) return; qtPeso = value; RaisePropertyChanged(); } }

        public bool PesoEnabled { get => pesoEnabled; set { if (pesoEnabled == value) return; pesoEnabled = value; RaisePropertyChanged(); } }

        public int? QtVolume { get => qtVolume; set { if (qtVolume == value) return; qtVolume = value; RaisePropertyChanged(); } }

        public ICommand LerCBCommand => GetCommand(LerCB);
        public ICommand ValidarItemCommand => GetCommand(ValidarItem);
        public ICommand ConsultarOPCommand => GetCommand(ConsultarOP);
        public ICommand SelecionarOPCommand => GetCommand(SelecionarOP);
        public ICommand ValidarMarteloCommand => GetCommand(ValidarMartelo);
        public ICommand ValidarTurnoCommand => GetCommand(ValidarTurno);
        public ICommand ExecutarCommand => GetCommand(Executar);
        public ICommand FecharPaleteCommand => GetCommand(FecharPalete);
        public ICommand LimparPaleteCommand => GetCommand(LimparPalete);

        /// <summary>
        /// Every scan is taken as a pallet label; the command is started without waiting for it.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            CodigoBarras = data;
            LerCBCommand.Execute(null);
        }

        /// <summary>
        /// Loads the pallet read; the volumes produced next are palletized onto it.
        /// </summary>
        private async Task LerCB()
        {
            try
            {
                // An empty scan does nothing, but the finally block still clears the code and the
                // busy flag.
                if (string.IsNullOrEmpty(CodigoBarras))
                {
                    return;
                }

                IsProcessing = true;
                var palete = await PaleteService.ObterPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, CodigoBarras, true);
                if (palete == null)
                {
                    throw new JALBEREXException("Palete não encontrado");
                }

                // Any exception from this check or from loading the item reaches the catch, which
                // clears Palete, so a pallet whose item failed to load is not kept.
                PaleteService.ValidarPalete(palete);
                Palete = palete;
                // The pallet's item replaces any item typed or taken from an order before.
                CdItem = palete.CdItem;
                await CarregarItem();
            }
            catch (Exception ex)
            {
                Palete = null;
                await DisplayErrorBlock(ex);
            }
            finally
            {
                // Cleared in every outcome so the field is empty for the next scan.
                CodigoBarras = null;
                IsProcessing = false;
            }
        }

        private async Task ValidarItem()
        {
            try
            {
                IsProcessing = true;
                await CarregarItem();
            }
            catch (Exception ex)
            {
                Item = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// The item decides which fields are typed: the slaughter date and hammer only for items
        /// that use a slaughter date, and the weight only for items whose weight is not fixed.
        /// </summary>
        protected virtual async Task CarregarItem()
        {
            // An empty code clears the item without a lookup.
            if (CdItem == null)
            {
                Item = null;
                return;
            }

            var item = await ItemService.Obter(FilialLogada.CdEmpresa, FilialLogada.Codigo, CdItem.Value);
            if (item == null)
            {
                throw new JALBEREXException("Item não encontrado.");
            }

            Item = item;
            // Both the slaughter date and the hammer follow IdDataAbate; Sim enables both, any
            // other value disables both.
            AbateEnabled = MarteloEnabled = Item.IdDataAbate == (int)Simnao.Sim;
            // Values left from an earlier item are dropped, otherwise Paletizar would send a stale
            // date through DtAbate ?? DtProducao.
            if (!AbateEnabled)
            {
                DtAbate = null;
                NrMartelo = null;
            }

            // A fixed weight means Executar computes it, so a typed weight is dropped.
            PesoEnabled = Item.TipoPeso != TipoPesoEnum.Fixo;
            if (!PesoEnabled)
            {
                QtPeso = null;
            }
        }

        private async Task ConsultarOP()
        {
            try
            {
                IsProcessing = true;
                // An empty order code clears the order but keeps the item already loaded.
                if (CdOrdemProducao == null)
                {
                    OrdemProducao = null;
                    return;
                }

                var ordem = await OrdemProducaoService.Obter(FilialLogada.CdEmpresa, FilialLogada.Codigo, CdOrdemProducao.Value);
                if (ordem == null)
                {
                    throw new JALBEREXException("Ordem de produção não encontrada.");
                }

                await DefinirOrdemProducao(ordem);
            }
            catch (Exception ex)
            {
                // Both are cleared so the field does not keep a code that was not found.
                OrdemProducao = null;
                CdOrdemProducao = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task SelecionarOP()
        {
            try
            {
                IsProcessing = true;
                var ordem = await SelecaoOrdemProducaoViewModel.Open(null, CdItem);
                // Closing the list without choosing keeps the current order.
                if (ordem != null)
                {
                    await DefinirOrdemProducao(ordem);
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
        /// The order's final item becomes the item produced.
        /// </summary>
        private async Task DefinirOrdemProducao(OrdemProducao ordem)
        {
            OrdemProducao = ordem;
            CdOrdemProducao = ordem.CdOrdemProducao;
            // The order's item overrides one taken from a scanned pallet.
            CdItem = ordem.CdItemFinal;
            await CarregarItem();
        }

        /// <summary>
        /// A known hammer fixes the slaughter date and locks it.
        /// </summary>
        private async Task ValidarMartelo()
        {
            try
            {
                // With no hammer the date is typed again only if the item uses a slaughter date,
                // since MarteloEnabled mirrors that.
                if (string.IsNullOrEmpty(NrMartelo))
                {
                    AbateEnabled = MarteloEnabled;
                    return;
                }

                var data = await ProducaoService.ObterDataAbateMartelo(FilialLogada.CdEmpresa, FilialLogada.Codigo, NrMartelo);
                if (data == null)
                {
                    throw new JALBEREXException("Martelo não encontrado.");
                }

                DtAbate = data;
                AbateEnabled = false;
            }
            catch (Exception ex)
            {
                // An unknown hammer is cleared; the date and its lock stay as they were.
                NrMartelo = null;
                DisplayError(ex);
            }
        }

        private async Task ValidarTurno()
        {
            try
            {
                if (!CdTurno.HasValue)
                {
                    return;
                }

                // The shift is checked against the production date, so the date must be typed
                // first; a rejected shift is cleared.
                if (!DtProducao.HasValue)
                {
                    throw new JALBEREXException("Informe a data de produção.");
                }

                await ProducaoService.ValidarTurno(FilialLogada.CdEmpresa, FilialLogada.Codigo, DtProducao.Value, CdTurno.Value);
            }
            catch (Exception ex)
            {
                CdTurno = null;
                DisplayError(ex);
            }
        }

        /// <summary>
        /// Fixed-weight items are palletized with the minimum weight per box; for example, a
        /// minimum of 10 and 5 boxes gives 50. Items without a slaughter date use the production
        /// date in its place.
        /// </summary>
        private async Task Executar()
        {
            try
            {
                IsProcessing = true;

                // The checks run in order and the first one that fails is the message shown.
                if (Item == null) throw new JALBEREXException("Item não informado.");
                // AbateEnabled is also false after a hammer locked the date, but ValidarMartelo
                // has set DtAbate then, so skipping the check loses nothing.
                if (AbateEnabled && DtAbate == null) throw new JALBEREXException("Informe a data de abate.");
                if (DtProducao == null) throw new JALBEREXException("Informe a data de produção.");
                if (CdTurno == null) throw new JALBEREXException("Informe o turno.");
                if (QtVolume == null || QtVolume <= 0) throw new JALBEREXException("Quantidade inválida.");
                ValidarEntrada();

                // A null result or one not above zero is rejected next, which also catches a
                // fixed-weight item whose minimum is zero.
                var peso = PesoEnabled ? QtPeso : Item.QtMinimo * QtVolume.Value;
                if (peso == null || peso <= decimal.Zero) throw new JALBEREXException("Peso Liquido inválido.");

                // The returned pallet replaces the current one, so after a first entry without a
                // scanned pallet the following entries go onto the pallet just created.
                Palete = await Paletizar(peso);

                // The inputs are cleared so the same entry cannot be sent twice by tapping again.
                QtVolume = null;
                QtPeso = null;

                DisplayMessageSuccess();

                // Closing is offered only when exactly zero remains to complete; FecharPalete runs
                // inside the try, so its errors are shown here.
                if (Palete != null && Palete.QtParaCompletar == 0 && await DisplayConfirm("Quantidade já atingida, deseja fechar Palete?"))
                {
                    await FecharPalete();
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
        /// Further checks of the entry, before its weight; this screen has none.
        /// </summary>
        protected virtual void ValidarEntrada()
        {
        }

        protected virtual async Task<Palete> Paletizar(decimal? peso)
        {
            // The .Value reads rely on the checks in Executar having passed; an item without a
            // slaughter date sends the production date in its place.
            return await PaleteService.PaletizarVolume(FilialLogada.CdEmpresa, FilialLogada.Codigo, Item.Codigo, DtAbate ?? DtProducao.Value, DtProducao.Value,
                CdTurno.Value, QtVolume.Value, peso, Palete?.Codigo, PlataformaAtual.Codigo, UsuarioAtual.CdUsuario, CdProgramaAtual,
                NrMartelo, CdOrdemProducao);
        }

        /// <summary>
        /// The pallet is released only when the close screen returns a result.
        /// </summary>
        private async Task FecharPalete()
        {
            if (Palete == null)
            {
                return;
            }

            // A null result means the close screen was left, and the pallet stays loaded.
            if (await FecharPaleteViewModel.Open(Palete.Codigo, CdProgramaAtual) != null)
            {
                Palete = null;
            }
        }

        private void LimparPalete()
        {
            // Only the pallet is dropped; item, order and typed values stay, so the next entry
            // goes to a new pallet.
            Palete = null;
        }
    }
}
