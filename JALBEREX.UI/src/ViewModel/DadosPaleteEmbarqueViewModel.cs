/*
 * Drives a modal screen where a pallet of a loading order is found by barcode and its seal,
 * temperature and notes are edited and saved. A barcode arrives either from Open, which is used on
 * the first show, or from the scanner through OnReadBarCode, which runs LerCBCommand. Both paths
 * go through ConsultarPalete, which converts the code, checks that it is a pallet code and loads
 * the pallet for the order. Finalizar saves a copy holding only the editable fields, then clears
 * Palete so the next pallet can be read.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common.Enum;

namespace JALBEREX.UI.ViewModel
{
    public class DadosPaleteEmbarqueViewModel : BaseViewModel, IBarCodeReader
    {
        #region Fields

        private readonly ICarregamentoService CgtService = DependencyContainer.Get<ICarregamentoService>();
        private readonly IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
        private readonly ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();

        private BarCodeParser _CB = new BarCodeParser();
        private OrdemCarregamento _Ordem;
        private string _CodigoBarras;
        private Palete _Palete;
        #endregion

        #region Properties

        private BarCodeParser CB
        {
            get { return _CB; }
            set
            {
                if (Equals(_CB, value)) { return; }
                _CB = value;
                RaisePropertyChanged(nameof(CB));
            }
        }

        public OrdemCarregamento Ordem
        {
            get { return _Ordem; }
            set
            {
                if (Equals(_Ordem, value)) { return; }
                _Ordem = value;
                RaisePropertyChanged(nameof(Ordem));
            }
        }

        public string CodigoBarras
        {
            get { return _CodigoBarras; }
            set
            {
                if (string.Equals(_CodigoBarras, value, StringComparison.Ordinal)) { return; }
                _CodigoBarras = value;
                RaisePropertyChanged(nameof(CodigoBarras));
            }
        }

        public Palete Palete
        {
            get { return _Palete; }
            set
            {
                if (Equals(_Palete, value)) { return; }
                _Palete = value;
                RaisePropertyChanged(nameof(Palete));
            }
        }

        #endregion Properties

        #region Commands

        public ICommand LerCBCommand => GetCommand(ProcessarCodigoBarras);
        public override ICommand DefaultCommand => GetCommand(Finalizar);

        #endregion Commands

        #region Methods

        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                if (IsFirstShow && !string.IsNullOrEmpty(CodigoBarras))
                {
                    await ConsultarPalete(CodigoBarras);
                }
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
            finally
            {
                // Cleared even after a failed lookup, so the next scan starts empty.
                CodigoBarras = null;
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Entry point for the scanner. It sets the code and runs the same command used for manual
        /// entry.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            CodigoBarras = data;
            LerCBCommand.Execute(null);
        }

        private async Task ProcessarCodigoBarras()
        {
            try
            {
                IsProcessing = true;
                await ConsultarPalete(CodigoBarras);
            }
            catch (Exception ex)
            {
                // Scan failures use the blocking error display, while the other failures here use
                // DisplayError.
                await DisplayErrorBlock(ex);
            }
            finally
            {
                CodigoBarras = null;
                IsProcessing = false;
            }
        }

        private async Task Finalizar()
        {
            try
            {
                IsProcessing = true;

                // With no loaded pallet only an alert is shown, and nothing is saved.
                if (Palete == null)
                {
                    DisplayMessageAlert("Palete não informado.");
                    return;
                }

                var confirm = await DisplayConfirm("Confirmar a gravação dos dados?");
                if (confirm)
                {
                    // Only the key fields, the editable data and the current user go into the
                    // update object. Other fields of the loaded pallet are left out.
                    var ettPalete = new Palete()
                    {
                        CdEmpresa = Palete.CdEmpresa,
                        CdFilial = Palete.CdFilial,
                        Codigo = Palete.Codigo,
                        CdUsuario = UsuarioAtual.CdUsuario,
                        DsLacre = Palete.DsLacre,
                        QtTemperatura = Palete.QtTemperatura,
                        DsObservacao = Palete.DsObservacao
                    };

                    await PaleteService.Alterar(ettPalete);
                    // The screen stays open with no pallet loaded, ready for the next scan.
                    Palete = null;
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

        public static async Task Open(OrdemCarregamento ordem, string cdBarraPalete)
        {
            var viewModel = NavigationService.GetViewModel<DadosPaleteEmbarqueViewModel>();
            viewModel.Ordem = ordem;
            viewModel.CodigoBarras = cdBarraPalete;

            await NavigationService.PushModalAsync(viewModel);
        }

        private async Task ConsultarPalete(string cdBarra)
        {
            if (string.IsNullOrEmpty(cdBarra))
            {
                throw new JALBEREXException("Informe o código de barras.");
            }

            // The service first converts the scan into a sequential pallet code. The parser checks
            // that converted result, not the raw scan.
            CB.Text = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo, TipoCodigoBarraEnum.Palete, cdBarra);

            if (!CB.IsPalete)
            {
                throw new JALBEREXException("Código de barras inválido.");
            }

            // The lookup uses the parsed TextValue, limited to the logged branch and this order.
            // No result throws.
            Palete = await CgtService.ObterPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, Ordem.CdOrdemCgt, CB.TextValue);

            if (Palete == null)
            {
                throw new JALBEREXException("Palete não encontrado.");
            }
        }

        #endregion Methods
    }
}
