/*
 * Looks up a single pallet by its scanned barcode and shows it. From that pallet the user can
 * reverse the palletizing of a selected box or open the pallet-closing screen. Input arrives
 * either from a scanner through OnReadBarCode or from Open with a preloaded barcode. Both paths go
 * through LerCB. LerCB resolves the scanned text to a sequential pallet barcode, then loads the
 * pallet and writes the pallet's own code back into CodigoBarras. That stored code is what
 * ExcluirCaixa relies on when it reloads the pallet after a reversal.
 */
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7409_ConsultaViewModel : BaseViewModel, IBarCodeReader
	{
        #region variaveis locais
        private string _codigoBarras;
		/// <summary>
		/// Holds the resolved sequential barcode in its Text; LerCB overwrites it on every read.
		/// </summary>
		private BarCodeParser _CB = new BarCodeParser();
		#endregion
		#region propriedades

		ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();
		IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
		public string CodigoBarras
		{
			get => _codigoBarras;
			set
			{
				if (string.Equals(_codigoBarras, value, StringComparison.Ordinal)) return;
				
				_codigoBarras = value;
				RaisePropertyChanged();
			}
		}

		private Palete _paleteBipado;
		public Palete PaleteBipado
		{
			get => _paleteBipado;
			set
			{
				if (Equals(_paleteBipado, value)) return;

				_paleteBipado = value;
				RaisePropertyChanged();
			}
		}

		private ControleEstoque _caixaSelecionada;
		public ControleEstoque CaixaSelecionada
		{
			get => _caixaSelecionada;
			set
			{
				if (Equals(_caixaSelecionada, value)) return;

				_caixaSelecionada = value;
				RaisePropertyChanged();
			}
		}
		private BarCodeParser CB
		{
			get => _CB;
			set
			{
				if (Equals(_CB, value)) return;

				_CB = value;
				RaisePropertyChanged();
			}
		}

		#endregion
		#region comandos

		public ICommand LerCBCommand => GetCommand(LerCB);
		public ICommand FecharPaleteCommand => GetCommand(FecharPalete);
		public ICommand ExcluirCaixaCommand => GetCommand(ExcluirCaixa);

		/// <summary>
		/// When a barcode is given, the pallet is read before the modal is pushed, so the screen
		/// opens already showing it; a null or empty barcode opens an empty screen.
		/// </summary>
		public static async Task Open(string cdBarraPalete = null)
		{
			var viewModel = NavigationService.GetViewModel<JALBEREX7409_ConsultaViewModel>();

			if (!string.IsNullOrEmpty(cdBarraPalete))
			{
				viewModel.CodigoBarras = cdBarraPalete;
				await viewModel.LerCB();
			}

			await NavigationService.PushModalAsync(viewModel);
		}


		private async Task LerCB()
		{
			try
			{
				IsProcessing = true;

				// Only null stops the read; an empty string still goes to the barcode service.
				// IsProcessing is still cleared by finally on this early return.
				if (CodigoBarras == null)
				{
					return;
				}

				CB.Text = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo, TipoCodigoBarraEnum.Palete, CodigoBarras);

				PaleteBipado = await PaleteService.ObterPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.Text, true);
				// Replaces the typed or scanned text with the pallet's code, or null when no
				// pallet was found. A later LerCB therefore re-reads the same pallet.
				CodigoBarras = PaleteBipado?.Codigo;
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

		private async Task FecharPalete()
        {

			try
			{
				if (PaleteBipado == null)
				{
					return;
				}

                
                // The returned pallet replaces PaleteBipado only when the closing screen gives one
                // back; a null result keeps the current pallet on screen.
                var result = await FecharPaleteViewModel.Open(PaleteBipado.Codigo, CdProgramaAtual, null, Core.Domain.Enum.AcaoRetornoEnum.VoltarFechamentoPalete);

                if (result!= null)
                {
                    PaleteBipado = result;
				}
			}
			catch (Exception ex)
			{
				DisplayError(ex);
			}
		}

		private async Task ExcluirCaixa()
		{
			try
			{
				// The exception is caught below and shown as an error, so no confirmation is asked
				// when no box is selected.
				if(CaixaSelecionada == null)
                {
					throw new JALBEREXException("Caixa não informada.");
                }

				bool resultado = await DisplayConfirm($"Confirma o estorno da paletização da caixa?");
				if (resultado)
				{
					var caixas = new System.Collections.Generic.List<string>() {
							CaixaSelecionada.CdBarraVolume
						};

					// Company, branch and pallet come from the selected box rather than the logged
					// branch; the reversal is sent as a one-item list of box barcodes.
					await PaleteService.EstornarPaletizacao(CaixaSelecionada.CdEmpresa, CaixaSelecionada.CdFilial, CaixaSelecionada.CdBarraPalete, null, UsuarioAtual.CdUsuario, null, CdProgramaAtual, PlataformaAtual.Codigo, caixas);

					DisplayMessageSuccess();

					// Reloads the pallet from CodigoBarras, which LerCB last set to the pallet's
					// code, so the removed box disappears from the view.
					await LerCB();
				}
			}
			catch (Exception ex)
			{
				DisplayError(ex);
			}
		}
		#endregion
		/// <summary>
		/// Stores the scanned data and then runs the same command a UI trigger would run.
		/// </summary>
		public void OnReadBarCode(string data)
        {
            CodigoBarras = data;
            LerCBCommand.Execute(null);
        }
    }
}
