/*
 * Lets the user split a pallet's stock into partial volumes for a loading order and submit them in
 * one call. Open sets the order, pallet and expected remaining count, then awaits the modal.
 * Selecting a volume copies its block and redirect labels. Adding a volume looks up the pallet
 * item, checks the quantity against availability and reservations, scales its weights and appends
 * it to Caixas. Finalizar checks the totals, asks for confirmation and sends Caixas to the loading
 * service, whose result goes back to the caller of Open; validation failures are thrown by Message
 * and shown through DisplayError.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.UI.ViewModel
{
    public class EmbarqueVolumeFracionadoViewModel : BaseViewModel
    {
        /// <summary>
        /// Services are resolved from DependencyContainer once per view model instance, when it is
        /// constructed.
        /// </summary>
        readonly ICarregamentoService CgtService = DependencyContainer.Get<ICarregamentoService>();
        readonly IEstoqueService EstoqueService = DependencyContainer.Get<IEstoqueService>();
        readonly IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
        readonly IReservaService ReservaService = DependencyContainer.Get<IReservaService>();

        OrdemCarregamento _ordem;
        Palete _palete;
        string _cdPrograma;
        long? _filtroTipoConferencia;
        ControleEstoque _volumeOrigem;
        int? _qtVolume;
        string _bloqueio;
        string _redirecionamento;
        int? _qtVolumesFaltando;
        /// <summary>
        /// Reservation stock for the pallet, loaded on the first validation and reused while it is
        /// non-empty.
        /// </summary>
        List<EstoqueReserva> _lstEstoqueReserva = new List<EstoqueReserva>();
        List<ControleEstoque> _caixas = new List<ControleEstoque>();

        /// <summary>
        /// List equality here is by reference, so only assigning a different list instance raises
        /// the notification.
        /// </summary>
        List<EstoqueReserva> lstEstoqueReserva { get => _lstEstoqueReserva; set { if (Equals(lstEstoqueReserva, value)) return; _lstEstoqueReserva = value; RaisePropertyChanged(nameof(lstEstoqueReserva)); } }

        public OrdemCarregamento Ordem { get => _ordem; set { if (Equals(_ordem, value)) return; _ordem = value; RaisePropertyChanged(nameof(Ordem)); } }
        
        /// <summary>
        /// VolumesOrigem is derived from Palete, so its change is raised here too.
        /// </summary>
        public Palete Palete { get => _palete; set { if (Equals(_palete, value)) return; _palete = value; RaisePropertyChanged(nameof(VolumesOrigem)); RaisePropertyChanged(nameof(Palete)); } }
        public string CdPrograma { get => _cdPrograma; set { if (String.Equals(_cdPrograma, value, StringComparison.Ordinal)) return; _cdPrograma = value; RaisePropertyChanged(nameof(CdPrograma)); } }
        public long? FiltroTipoConferencia { get => _filtroTipoConferencia; set { if (Equals(FiltroTipoConferencia, value)) return; _filtroTipoConferencia = value; RaisePropertyChanged(nameof(FiltroTipoConferencia)); } }
        

        public List<ControleEstoque> VolumesOrigem => Palete?.ItensAgrupados;
        public ControleEstoque VolumeOrigem { get => _volumeOrigem; set { if (Equals(_volumeOrigem, value)) return; _volumeOrigem = value; RaisePropertyChanged(nameof(VolumeOrigem)); } }
        public int? QtVolume { get => _qtVolume; set { if (Equals(QtVolume, value)) return; _qtVolume = value; RaisePropertyChanged(nameof(QtVolume)); } }
        public string Bloqueio { get => _bloqueio; set { if (String.Equals(_bloqueio, value, StringComparison.Ordinal)) return; _bloqueio = value; RaisePropertyChanged(nameof(Bloqueio)); } }
        public string Redirecionamento { get => _redirecionamento; set { if (String.Equals(_redirecionamento, value, StringComparison.Ordinal)) return; _redirecionamento = value; RaisePropertyChanged(nameof(Redirecionamento)); } }
        /// <summary>
        /// Because the check is by reference, adding to the same list raises nothing;
        /// AtualizarCaixas works around this.
        /// </summary>
        public List<ControleEstoque> Caixas { get => _caixas; set { if (Equals(Caixas, value)) return; _caixas = value; RaisePropertyChanged(nameof(TotalCaixas)); RaisePropertyChanged(nameof(Caixas)); } }
        /// <summary>
        /// Total pieces across all added volumes, 0 while Caixas is null.
        /// </summary>
        public int TotalCaixas => Caixas == null ? 0 : Caixas.Sum(x => x.QtPecasVolume);
        public int? QtVolumesFaltando { get => _qtVolumesFaltando; set { if (Equals(QtVolumesFaltando, value)) return; _qtVolumesFaltando = value; RaisePropertyChanged(nameof(QtVolumesFaltando)); } }

        public ICommand SelecionarVolumeCommand => GetCommand(SelecionarVolume);
        public ICommand AdicionarVolumeCommand => GetCommand(AdicionarVolume);
        /// <summary>
        /// The view's default action finalizes the loading.
        /// </summary>
        public override ICommand DefaultCommand => GetCommand(Finalizar);

        #region Command
        async Task SelecionarVolume()
        {
            try
            {
                IsProcessing = true;
                // Finds the first pallet item with the same validity date, production date and
                // shift as the selected volume; if none matches, the label becomes null.
                Bloqueio = Palete?.Itens?.FirstOrDefault(x => x.DtInicioValidade == VolumeOrigem.DtInicioValidade && x.DtProducao == VolumeOrigem?.DtProducao && x.CdTurno == VolumeOrigem.CdTurno)?.DsBloqueioLabel;
                Redirecionamento = Palete?.Itens?.FirstOrDefault(x => x.DtInicioValidade == VolumeOrigem.DtInicioValidade && x.DtProducao == VolumeOrigem?.DtProducao && x.CdTurno == VolumeOrigem.CdTurno)?.DsRedirecionamentoLabel;
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                BaseViewModel.DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        async Task AdicionarVolume()
        {
            try
            {
                IsProcessing = true;

                //Validacao Volume
                if (VolumeOrigem == null)
                    Message("Informe a data a ser embarcada.");

                // Message throws, so each check stops the method and the outer catch shows the
                // text.
                if (QtVolume == null || QtVolume <= 0)
                    Message("Quantidade de volumes inválida.");

                try
                {
                    // Any failure from here on is shown and leaves Caixas and QtVolume untouched,
                    // since the add and the reset come last.
                    var ce = await ConsultarItemPalete();

                    // Must run before QtPecasVolume is overwritten below, because it compares
                    // against the full count on the pallet item.
                    ValidarVolumeDisponivel(ce);

                    // Per-piece averages are taken from the full item so the weights can be scaled
                    // to the chosen count; for example 200 net over 10 pieces gives 20, and a
                    // QtVolume of 3 yields 60.
                    var preAveragePesoLiquido = ce.QtPesoLiquido / ce.QtPecasVolume;
                    var preAveragePesoBruto = ce.QtPesoBruto / ce.QtPecasVolume;
                    var preAveragePesoTaraPrimaria = ce.QtPesoTaraPrimaria / ce.QtPecasVolume;
                    var preAveragePesoTaraSecundaria = ce.QtPesoTaraSecundaria / ce.QtPecasVolume;
                    var preAveragePesoProducao = ce.QtPesoProducao / ce.QtPecasVolume;

                    ce.QtPecasVolume = QtVolume.Value;
                    ce.QtPesoLiquido = (int)QtVolume * preAveragePesoLiquido;
                    ce.QtPesoBruto = (int)QtVolume * preAveragePesoBruto;
                    ce.QtPesoTaraPrimaria = (int)QtVolume * preAveragePesoTaraPrimaria;
                    ce.QtPesoTaraSecundaria = (int)QtVolume * preAveragePesoTaraSecundaria;
                    ce.QtPesoProducao = (int)QtVolume * preAveragePesoProducao;

                    // Runs before the add because it checks Caixas plus this new volume together.
                    await ValidarReserva(ce);

                    Caixas.Add(ce);
                    // Re-assigns the list so the view and TotalCaixas refresh after the in-place
                    // add.
                    await AtualizarCaixas();
                    QtVolume = null;
                }
                catch (Exception ex)
                {
                    BaseViewModel.DisplayError(ex);
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.DisplayError(ex);
            }
            finally
            {

                IsProcessing = false;
            }
        }

        async Task Finalizar()
        {
            try
            {
                IsProcessing = true;

                // When QtVolumesFaltando is null the lifted comparison is false and this check is
                // skipped; 7 pieces against 5 missing throws.
                if (Caixas.Sum(s => s.QtPecasVolume) > QtVolumesFaltando)
                {
                    Message("Qtd de volumes informados ultrapassa a quantidade prevista para o item na ordem");
                }

                if (Caixas.Count == 0)
                {
                    Message("Informe os volumes para embarque.");
                }

                // Declining returns without closing the modal, keeping the added volumes.
                if (!await BaseViewModel.DisplayConfirm("Confirma o embarque?")) return;

                // The service result is passed to Close, which hands it back to the awaiting Open.
                var result = await CgtService.EmbarquePaleteVolumeFracionado(FilialLogada.CdEmpresa, FilialLogada.Codigo, Ordem, Palete.Codigo, UsuarioAtual.CdUsuario, CdPrograma, PlataformaAtual.Codigo, Caixas, FiltroTipoConferencia);

                await Close(result);
            }
            catch (Exception ex)
            {
                BaseViewModel.DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }
        #endregion

        #region Methods
        public static async Task<string> Open(OrdemCarregamento ordem, Palete palete, string cdPrograma, long? filtroTipoConferencia, int? qtVolumesFaltando)
        {
            var vm = NavigationService.GetViewModel<EmbarqueVolumeFracionadoViewModel>();
            vm.Ordem = ordem;
            vm.Palete = palete;
            vm.CdPrograma = cdPrograma;
            vm.FiltroTipoConferencia = filtroTipoConferencia;
            vm.QtVolumesFaltando = qtVolumesFaltando;
            // Completes when Close pops the modal; a result that is not a string becomes null
            // through the as cast.
            return await NavigationService.PushModalAsync(vm) as string;
        }

        private async Task Close(string cdBarraPalete)
        {
            await NavigationService.PopModalAsync(cdBarraPalete);
        }

        void Message(string msg)
        {
            // Used as a validation guard: every call aborts the current command with this text.
            throw new JALBEREXException(msg);
        }

        async Task<ControleEstoque> ConsultarItemPalete()
        {
            var palete = await PaleteService.ConsultarItemPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, Palete.Codigo,
                    VolumeOrigem.DtInicioValidade, VolumeOrigem.DtProducao, VolumeOrigem.CdTurno);

            // An unsuccessful lookup throws with the service's own message; otherwise the item
            // data is returned.
            if (!palete.Success)
                Message(palete.Message);

            return palete.Data;
        }

        void ValidarVolumeDisponivel(ControleEstoque ce)
        {
            // Sums the pieces already added for the same validity date, production date and shift,
            // plus the requested quantity; with 4 added, 3 requested and 6 available, 7 exceeds 6
            // and it throws.
            if (Caixas.Where(x => x.DtInicioValidade == ce.DtInicioValidade && x.DtProducao == ce.DtProducao && x.CdTurno == ce.CdTurno).Sum(x => x.QtPecasVolume) + QtVolume.Value > ce.QtPecasVolume)
                Message("Quantidade de volumes superior a disponível.");
        }

        async Task ValidarReserva(ControleEstoque ce)
        {
            // A null or empty cache is reloaded each time, so a pallet without reservation stock
            // queries the service on every add.
            if (lstEstoqueReserva == null || lstEstoqueReserva.Count == 0)
            {
                lstEstoqueReserva = await ReservaService.ListarEstoque(ce.CdEmpresa, ce.CdFilial, ce.CdBarraPalete);
            }

            var lstTransferir = new List<ControleEstoque>();
            lstTransferir.AddRange(Caixas); lstTransferir.Add(ce);

            await ValidarTransferenciaSemReserva(lstEstoqueReserva, lstTransferir);
        }

        async Task ValidarTransferenciaSemReserva(List<EstoqueReserva> lstEstoqueReserva, List<ControleEstoque> lstTransferir)
        {
            //Esse metodo serve para validar se no embarque o volume inserido verifica se existe algum item sem reserva dentro  
            var listTransferir = lstTransferir.GroupBy(x => new { x.CdBarraVolume, x.DtOrigemValidade }).Select(ac => new ControleEstoque() { CdBarraVolume = ac.Key.CdBarraVolume, DtOrigemValidade = ac.Key.DtOrigemValidade, QtPecasVolume = ac.Sum(acs => acs.QtPecasVolume) }).ToList();
            // Each group of volumes sharing a barcode and origin validity date needs a reservation
            // with the same origin date whose free amount, QtVolume minus QtVolumeReservado,
            // covers the group's summed pieces; with 10 volumes and 6 reserved, 4 are free, so a
            // group of 5 fails.
            foreach (var item in listTransferir)
            {
                if (!lstEstoqueReserva.Any(x => x.DtOrigemValidade == item.DtOrigemValidade && !(x.QtVolume - x.QtVolumeReservado < item.QtPecasVolume)))
                {
                    Message($"Data abate {item.DtOrigemValidade.ToString("dd/MM/yyyy")} com reserva ou sem saldo.");
                }
            }

            await Task.CompletedTask;
        }

        public async Task AtualizarCaixas()
        {
            // Setting null and then the same instance forces two change notifications, because the
            // setter ignores an assignment of the list it already holds.
            var list = Caixas;
            Caixas = null;
            Caixas = list;

            await Task.CompletedTask;
        }
        #endregion
    }
}
