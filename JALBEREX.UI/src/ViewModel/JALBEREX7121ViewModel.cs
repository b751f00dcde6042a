/*
 * Each field is validated by its own command, which clears the field when IProducaoService rejects
 * it. The default command then checks the whole form and calls ProduzirVolume once. Loading the
 * item sets AbateEnabled, MarteloEnabled and PesoEnabled. These flags later decide which inputs
 * are open and which values Executar requires or computes. A hammer that is found overwrites the
 * slaughter date and locks it. After a successful production only the quantity and weight are
 * cleared, so item, dates and shift carry over to the next entry.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Produces volumes of an item, with the slaughter, production and shift data of the screen.
    /// </summary>
    public class JALBEREX7121ViewModel : BaseViewModel
    {
        /// <summary>
        /// Both services are resolved from DependencyContainer when the instance is created.
        /// </summary>
        private IItemService ItemService = DependencyContainer.Get<IItemService>();
        private IProducaoService ProducaoService = DependencyContainer.Get<IProducaoService>();

        private int? cdItem;
        private Item item;
        private string nrMartelo;
        /// <summary>
        /// Both flags start false until an item is loaded, so the slaughter date and hammer stay
        /// closed on an empty screen.
        /// </summary>
        private bool marteloEnabled;
        private DateTime? dtAbate;
        private bool abateEnabled;
        private DateTime? dtProducao;
        private int? cdTurno;
        private decimal? qtPeso;
        /// <summary>
        /// Starts true, so a weight can be typed before any item is loaded.
        /// </summary>
        private bool pesoEnabled = true;
        private int? qtVolume;

        public int? CdItem { get => cdItem; set { if (cdItem == value) return; cdItem = value; RaisePropertyChanged(); } }

        public Item Item { get => item; set { if (Equals(item, value)) return; item = value; RaisePropertyChanged(); } }

        public string NrMartelo { get => nrMartelo; set { if (string.Equals(nrMartelo, value, StringComparison.Ordinal)) return; nrMartelo = value; RaisePropertyChanged(); } }

        public bool MarteloEnabled { get => marteloEnabled; set { if (marteloEnabled == value) return; marteloEnabled = value; RaisePropertyChanged(); } }

        public DateTime? DtAbate { get => dtAbate; set { if (dtAbate == value) return; dtAbate = value; RaisePropertyChanged(); } }

        public bool AbateEnabled { get => abateEnabled; set { if (abateEnabled == value) return; abateEnabled = value; RaisePropertyChanged(); } }

        public DateTime? DtProducao { get => dtProducao; set { if (dtProducao == value) return; dtProducao = value; RaisePropertyChanged(); } }

        public int? CdTurno { get => cdTurno; set { if (cdTurno == value) return; cdTurno = value; RaisePropertyChanged(); } }

        public decimal? QtPeso { get => qtPeso; set { if (qtPeso == value) return; qtPeso = value; RaisePropertyChanged(); } }

        public bool PesoEnabled { get => pesoEnabled; set { if (pesoEnabled == value) return; pesoEnabled = value; RaisePropertyChanged(); } }

        public int? QtVolume { get => qtVolume; set { if (qtVolume == value) return; qtVolume = value; RaisePropertyChanged(); } }

        /// <summary>
        /// DefaultCommand is overridden so that the screen's main action runs Executar.
        /// </summary>
        public override ICommand DefaultCommand => GetCommand(Executar);
        public ICommand ValidarItemCommand => GetCommand(ValidarItem);
        public ICommand ValidarMarteloCommand => GetCommand(ValidarMartelo);
        public ICommand ValidarAbateCommand => GetCommand(ValidarAbate);
        public ICommand ValidarProducaoCommand => GetCommand(ValidarProducao);
        public ICommand ValidarTurnoCommand => GetCommand(ValidarTurno);

        private async Task ValidarItem()
        {
            try
            {
                IsProcessing = true;
                await CarregarItem();
            }
            catch (Exception ex)
            {
                // On a failed load the item is cleared, so Executar refuses until a valid item is
                // loaded.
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
        private async Task CarregarItem()
        {
            // An emptied item code clears the item without showing an error.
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
            // One comparison sets both flags, so the hammer and slaughter date are opened or
            // closed together here.
            AbateEnabled = MarteloEnabled = Item.IdDataAbate == (int)Simnao.Sim;
            // Clearing the values of closed fields keeps a previous item's slaughter data from
            // reaching Executar.
            if (!AbateEnabled)
            {
                DtAbate = null;
                NrMartelo = null;
            }

            PesoEnabled = Item.TipoPeso != TipoPesoEnum.Fixo;
            // Likewise, a typed weight is dropped when the new item has a fixed weight.
            if (!PesoEnabled)
            {
                QtPeso = null;
            }
        }

        /// <summary>
        /// A known hammer fixes the slaughter date and locks it.
        /// </summary>
        private async Task ValidarMartelo()
        {
            try
            {
                if (string.IsNullOrEmpty(NrMartelo))
                {
                    // An empty hammer restores the date field to the item's rule, since
                    // MarteloEnabled still holds the item's slaughter-date flag.
                    AbateEnabled = MarteloEnabled;
                    return;
                }

                var data = await ProducaoService.ObterDataAbateMartelo(FilialLogada.CdEmpresa, FilialLogada.Codigo, NrMartelo);
                if (data == null)
                {
                    throw new JALBEREXException("Martelo não encontrado.");
                }

                DtAbate = data;
                // The date is locked after a hit, so the date from the hammer is what Executar
                // sends.
                AbateEnabled = false;
            }
            catch (Exception ex)
            {
                // The hammer is cleared on failure, but any slaughter date already entered is
                // kept.
                NrMartelo = null;
                DisplayError(ex);
            }
        }

        private async Task ValidarAbate()
        {
            try
            {
                // With no date there is nothing to validate. Executar decides later whether a date
                // is required.
                if (DtAbate.HasValue)
                {
                    await ProducaoService.ValidarDataAbate(FilialLogada.CdEmpresa, FilialLogada.Codigo, DtAbate.Value);
                }
            }
            catch (Exception ex)
            {
                // A rejected slaughter date is cleared, so Executar stops with the slaughter-date
                // message while AbateEnabled is true.
                DtAbate = null;
                DisplayError(ex);
            }
        }

        private async Task ValidarProducao()
        {
            try
            {
                if (DtProducao.HasValue)
                {
                    await ProducaoService.ValidarDataProducao(FilialLogada.CdEmpresa, FilialLogada.Codigo, DtProducao.Value);
                }
            }
            catch (Exception ex)
            {
                // A rejected production date is cleared, so Executar refuses until a valid one is
                // set.
                DtProducao = null;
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

                // The shift is validated for a production date, so it cannot be checked before the
                // date exists.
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
        /// Fixed-weight items are produced with the minimum weight per box; for example, a minimum
        /// of 10 and 5 boxes gives 50. Items without a slaughter date use the production date in
        /// its place.
        /// </summary>
        private async Task Executar()
        {
            try
            {
                IsProcessing = true;

                if (Item == null) throw new JALBEREXException("Item não informado.");
                // The slaughter date is required only while its field is open. A field locked by a
                // found hammer already holds a date.
                if (AbateEnabled && DtAbate == null) throw new JALBEREXException("Informe a data de abate.");
                if (DtProducao == null) throw new JALBEREXException("Informe a data de produção.");
                if (CdTurno == null) throw new JALBEREXException("Informe o turno.");
                // Zero and negative quantities are refused, as well as an empty one.
                if (QtVolume == null || QtVolume <= 0) throw new JALBEREXException("Quantidade inválida.");

                // PesoEnabled picks the source, so a weight typed for a variable-weight item is
                // never multiplied by the quantity.
                var peso = PesoEnabled ? QtPeso : Item.QtMinimo * QtVolume.Value;
                // A typed weight of zero or less fails here, as does an empty weight field.
                if (peso == null || peso <= decimal.Zero) throw new JALBEREXException("Peso Liquido inválido.");

                // DtAbate ?? DtProducao.Value sends the production date in the slaughter-date slot
                // when no slaughter date was set. The null argument fills a slot this screen
                // leaves unset.
                await ProducaoService.ProduzirVolume(FilialLogada.CdEmpresa, FilialLogada.Codigo, Item.Codigo, DtAbate ?? DtProducao.Value, DtProducao.Value,
                    CdTurno.Value, QtVolume.Value, peso.Value, NrMartelo, UsuarioAtual.CdUsuario, CdProgramaAtual, PlataformaAtual.Codigo, null, FilialLogada.NrSIF);

                // The inputs are cleared so the same entry cannot be sent twice by tapping again.
                QtVolume = null;
                QtPeso = null;

                // Reached only after ProduzirVolume returned without throwing.
                DisplayMessageSuccess();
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
    }
}
