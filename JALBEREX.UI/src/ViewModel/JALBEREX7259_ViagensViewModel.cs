/*
 * Lists bird transport trips for the logged-in branch, filtered by an optional trip code and an
 * optional entry-date range, and opens the RFID association screen for a chosen trip. OnShow and
 * ListarViagensCommand both run ListarViagens with the current filter values, and the list is
 * reloaded after AbrirViagem returns from opening the association screen.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7259_ViagensViewModel : BaseViewModel
    {
        private readonly IBemEstarAnimalService ViagemRecebimentoService = DependencyContainer.Get<IBemEstarAnimalService>();

        #region Attributes

        private ObservableCollection<RecebimentoViagemAves> _ListaViagemAves;

        private RecebimentoViagemAves _ViagemAvesSelecionada;

        /// <summary>
        /// Optional filter; when null it is passed to the service as null, like the two date
        /// filters.
        /// </summary>
        private int? _CdViagem;

        private DateTime? _FiltroDtEntradaInicio;

        private DateTime? _FiltroDtEntradaFim;

        #endregion Attributes

        #region Properties

        public ObservableCollection<RecebimentoViagemAves> ListaViagemAves
        {
            get => _ListaViagemAves;
            set
            {
                if (Equals(ListaViagemAves, value))
                    return;
                _ListaViagemAves = value;
                RaisePropertyChanged(nameof(ListaViagemAves));
            }
        }

        public RecebimentoViagemAves ViagemAvesSelecionada
        {
            get => _ViagemAvesSelecionada;
            set
            {
                if (Equals(_ViagemAvesSelecionada, value))
                    return;
                _ViagemAvesSelecionada = value;
                RaisePropertyChanged(nameof(ViagemAvesSelecionada));
            }
        }

        public int? CdViagem
        {
            get => _CdViagem;
            set
            {
                if (CdViagem == value)
                    return;

                _CdViagem = value;
                RaisePropertyChanged(nameof(CdViagem));
            }
        }

        public DateTime? FiltroDtEntradaInicio
        {
            get => _FiltroDtEntradaInicio;
            set
            {
                if (FiltroDtEntradaInicio == value)
                    return;

                _FiltroDtEntradaInicio = value;
                RaisePropertyChanged(nameof(FiltroDtEntradaInicio));
            }
        }

        public DateTime? FiltroDtEntradaFim
        {
            get => _FiltroDtEntradaFim;
            set
            {
                if (FiltroDtEntradaFim == value)
                    return;

                _FiltroDtEntradaFim = value;
                RaisePropertyChanged(nameof(FiltroDtEntradaFim));
            }
        }
        #endregion Properties

        #region Commands
        /// <summary>
        /// The parameter is the tapped list item, cast to RecebimentoViagemAves and given to
        /// AbrirViagem.
        /// </summary>
        public ICommand AbrirViagemCommand => GetCommand<object>(async ViagemAvesSelecionada => await AbrirViagem((RecebimentoViagemAves)ViagemAvesSelecionada));
        public ICommand ListarViagensCommand => GetCommand(ListarViagens);
        #endregion

        #region Lifecycle Methods
        public static async Task Open()
        {
            JALBEREX7259_ViagensViewModel ViewModel = NavigationService.GetViewModel<JALBEREX7259_ViagensViewModel>();

            await NavigationService.PushModalAsync(ViewModel);
        }

        /// <summary>
        /// Unlike the association screen, this loads on every show, so the list is refreshed each
        /// time the page appears.
        /// </summary>
        public override async Task OnShow()
        {
            try
            {
                await base.OnShow();

                IsProcessing = true;

                await ListarViagens();

                return;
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
        #endregion Lifecycle Methods

        #region Methods
        public async Task AbrirViagem(RecebimentoViagemAves viagemSelecionada)
        {
            try
            {
                IsProcessing = true;

                // Passes the selected trip to the association screen's Open, which sets it before
                // pushing that screen as a modal.
                await JALBEREX7259_AssociacaoRFIDViewModel.Open(viagemSelecionada);

                await ListarViagens();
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

        public async Task ListarViagens()
        {
            try
            {
                IsProcessing = true;

                var viagensAves = await ViagemRecebimentoService.ListarViagemAves(FilialLogada.CdEmpresa, FilialLogada.Codigo, CdViagem, FiltroDtEntradaInicio, FiltroDtEntradaFim);

                // Wraps the service result in a new observable collection, so the setter always
                // raises change and the bound list redraws.
                ListaViagemAves = new ObservableCollection<RecebimentoViagemAves>(viagensAves);
            }
            catch (Exception ex)
            {
                // On failure the list and the selection are both cleared, so no stale trip stays
                // selected, before the error is shown.
                ListaViagemAves = null;
                ViagemAvesSelecionada = null;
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
