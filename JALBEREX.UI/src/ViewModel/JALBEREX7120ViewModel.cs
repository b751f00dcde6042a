/*
 * Screen fields bind to properties that raise change notifications only when the value actually
 * changes. The date and shift fields each have a command that validates them through
 * IProducaoService and clears the field when the service rejects it. Scanner input arrives through
 * OnReadBarCode, which routes it to LerEan or LerCB. Both hand the code to Produzir and then empty
 * the input whatever the outcome. Produzir requires the production date and shift, while the
 * slaughter date and hammer are passed as they stand, possibly null. QtProduzida is a screen-side
 * tally kept until ZerarContador resets it.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Unit production: every box label, DUN14 or EAN13 read produces one unit with the slaughter,
    /// production and shift data of the screen, and the counter and the day's plan are refreshed.
    /// </summary>
    public class JALBEREX7120ViewModel : BaseViewModel, IBarCodeReader
    {
        /// <summary>
        /// Both services are resolved from DependencyContainer when the instance is created and
        /// kept for its lifetime.
        /// </summary>
        private IProducaoService ProducaoService = DependencyContainer.Get<IProducaoService>();

        private IItemService ItemService = DependencyContainer.Get<IItemService>();

        private string nrMartelo;
        private DateTime? dtAbate;
        private bool _isDtAbateEnabled = true;
        private DateTime? dtProducao;
        private int? cdTurno;
        private string _codigoBarras;
        private string ean13;
        private bool lerEanEnable = true;
        private Item itemBipado;
        /// <summary>
        /// Counts units produced on this screen since it opened or since the last ZerarContador. It
        /// is never read back from the service.
        /// </summary>
        private int qtProduzida;
        /// <summary>
        /// Holds the day's plan summary for the last item produced. It changes only after a read
        /// that returned a code.
        /// </summary>
        private PlanoProducaoResumo resumoOP;
        private BarCodeParser cb = new BarCodeParser();

        /// <summary>
        /// Every setter returns early on an equal value, so a repeat assignment fires no
        /// notification. Strings compare ordinally, so a difference in case counts as a change.
        /// </summary>
        public string NrMartelo { get => nrMartelo; set { if (string.Equals(nrMartelo, value, StringComparison.Ordinal)) return; nrMartelo = value; RaisePropertyChanged(); } }

        public DateTime? DtAbate { get => dtAbate; set { if (dtAbate == value) return; dtAbate = value; RaisePropertyChanged(); } }

        /// <summary>
        /// False while the slaughter date comes from the hammer number.
        /// </summary>
        public bool isDtAbateEnabled { get => _isDtAbateEnabled; set { if (_isDtAbateEnabled == value) return; _isDtAbateEnabled = value; RaisePropertyChanged(); } }

        public DateTime? DtProducao { get => dtProducao; set { if (dtProducao == value) return; dtProducao = value; RaisePropertyChanged(); } }

        public int? CdTurno { get => cdTurno; set { if (cdTurno == value) return; cdTurno = value; RaisePropertyChanged(); } }

        public string CodigoBarras { get => _codigoBarras; set { if (string.Equals(_codigoBarras, value, StringComparison.Ordinal)) return; _codigoBarras = value; RaisePropertyChanged(); } }

        public string Ean13 { get => ean13; set { if (string.Equals(ean13, value, StringComparison.Ordinal)) return; ean13 = value; RaisePropertyChanged(); } }

        public bool LerEanEnable { get => lerEanEnable; set { if (lerEanEnable == value) return; lerEanEnable = value; RaisePropertyChanged(); } }

        public Item ItemBipado { get => itemBipado; set { if (Equals(itemBipado, value)) return; itemBipado = value; RaisePropertyChanged(); } }

        public int QtProduzida { get => qtProduzida; set { if (qtProduzida == value) return; qtProduzida = value; RaisePropertyChanged(); } }

        public PlanoProducaoResumo ResumoOP { get => resumoOP; set { if (Equals(resumoOP, value)) return; resumoOP = value; RaisePropertyChanged(); } }

        public ICommand ValidarMarteloCommand => GetCommand(ValidarMartelo);
        public ICommand ValidarDtAbateCommand => GetCommand(ValidarDtAbate);
        public ICommand ValidarDtProducaoCommand => GetCommand(ValidarDtProducao);
        public ICommand ValidarTurnoCommand => GetCommand(ValidarTurno);
        public ICommand LerCBCommand => GetCommand(LerCB);
        public ICommand LerEanCommand => GetCommand(LerEan);
        public ICommand ZerarContadorCommand => GetCommand(ZerarContador);

        /// <summary>
        /// Scanner reads that are valid EAN13 codes go to the EAN field; every other read is
        /// taken as a box label or DUN14.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            cb.Text = data;
            if (cb.IsEan)
            {
                Ean13 = data;
                // Executes the command rather than calling LerEan directly, so a scanned read
                // takes the same path as the screen's command.
                LerEanCommand.Execute(null);
            }
            else
            {
                CodigoBarras = data;
                LerCBCommand.Execute(null);
            }
        }

        /// <summary>
        /// A known hammer fixes the slaughter date and locks it; an empty hammer unlocks the date
        /// for typing.
        /// </summary>
        private async Task ValidarMartelo()
        {
            try
            {
                IsProcessing = true;
                // Clearing the hammer only reopens the slaughter date. The date already shown is
                // kept.
                if (string.IsNullOrEmpty(NrMartelo))
                {
                    isDtAbateEnabled = true;
                    return;
                }

                var data = await ProducaoService.ObterDataAbateMartelo(FilialLogada.CdEmpresa, FilialLogada.Codigo, NrMartelo);
                // The date field is unlocked before throwing, so the user can type the slaughter
                // date after the error is shown.
                if (data == null)
                {
                    isDtAbateEnabled = true;
                    throw new JALBEREXException("Martelo não encontrado.");
                }

                DtAbate = data;
                isDtAbateEnabled = false;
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

        private async Task ValidarDtAbate()
        {
            try
            {
                // An empty date is not validated. Produzir accepts a null slaughter date and
                // passes it through.
                if (!DtAbate.HasValue)
                {
                    return;
                }

                await ProducaoService.ValidarDataAbate(FilialLogada.CdEmpresa, FilialLogada.Codigo, DtAbate.Value);
            }
            catch (Exception ex)
            {
                // A rejected date is cleared, so the next production sends no slaughter date
                // rather than the rejected one.
                DtAbate = null;
                DisplayError(ex);
            }
        }

        private async Task ValidarDtProducao()
        {
            try
            {
                if (!DtProducao.HasValue)
                {
                    return;
                }

                await ProducaoService.ValidarDataProducao(FilialLogada.CdEmpresa, FilialLogada.Codigo, DtProducao.Value);
            }
            catch (Exception ex)
            {
                // Clearing the production date makes Produzir refuse every read until a valid date
                // is entered.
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

                // The shift is validated against a production date, so it cannot be checked before
                // the date is set.
                if (!DtProducao.HasValue)
                {
                    throw new JALBEREXException("Informe a data de produção.");
                }

                await ProducaoService.ValidarTurno(FilialLogada.CdEmpresa, FilialLogada.Codigo, DtProducao.Value, CdTurno.Value);
            }
            catch (Exception ex)
            {
                // A rejected shift, or a shift typed before the date, is cleared.
                CdTurno = null;
                DisplayError(ex);
            }
        }

        private async Task LerCB()
        {
            try
            {
                // Produzir handles its own errors, so the finally here only guarantees that the
                // field is emptied for the next read.
                await Produzir(CodigoBarras);
            }
            finally
            {
                CodigoBarras = null;
            }
        }

        private async Task LerEan()
        {
            try
            {
                await Produzir(Ean13);
            }
            finally
            {
                Ean13 = null;
            }
        }

        /// <summary>
        /// Produces one unit of the read code; the counter grows only when the service accepted
        /// it, and the plan summary follows the item just produced.
        /// </summary>
        private async Task Produzir(string cdProduto)
        {
            // An empty read does nothing: no error is shown and the processing flag is not
            // touched.
            if (string.IsNullOrEmpty(cdProduto))
            {
                return;
            }

            try
            {
                IsProcessing = true;

                // Production date and shift are required, while DtAbate and NrMartelo may be null.
                if (!DtProducao.HasValue)
                {
                    throw new JALBEREXException("Informe a data de produção.");
                }

                if (!CdTurno.HasValue)
                {
                    throw new JALBEREXException("Informe o turno.");
                }

                var codigoBarra = await ProducaoService.ProduzirUnitario(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdProduto, DtAbate, DtProducao,
                    CdTurno, UsuarioAtual.CdUsuario, CdProgramaAtual, NrMartelo, PlataformaAtual.Codigo, FilialLogada.NrSIF);

                // Reached only when ProduzirUnitario returned without throwing.
                QtProduzida++;

                if (codigoBarra != null)
                {
                    // The item is fetched again only when the code belongs to a different item, so
                    // repeated reads of one item cost one lookup.
                    if (ItemBipado == null || ItemBipado.Codigo != codigoBarra.CdItem)
                    {
                        ItemBipado = await ItemService.Obter(FilialLogada.CdEmpresa, FilialLogada.Codigo, codigoBarra.CdItem);
                    }

                    // The plan summary is reloaded on every read that returns a code, for that
                    // code's item and the production date.
                    ResumoOP = await ProducaoService.ObterResumoPlanoProducao(FilialLogada.CdEmpresa, FilialLogada.Codigo, codigoBarra.CdItem, DtProducao.Value);
                }

                DisplayMessageSuccess();
            }
            catch (Exception ex)
            {
                // DisplayErrorBlock is awaited here, unlike the DisplayError used by the field
                // validations.
                await DisplayErrorBlock(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private void ZerarContador()
        {
            // Resets only the screen counter. Nothing already produced is undone.
            QtProduzida = 0;
        }
    }
}
