/*
 * Serves as a menu that opens three modal screens: palletizing, pallet lookup and platform
 * transfer. Each command runs the same guarded sequence. It sets IsProcessing, awaits the target
 * screen's static Open, shows any exception through DisplayError, and always clears IsProcessing
 * afterwards.
 */
using JALBEREX.Common;
using System;
using System.Threading.Tasks;
using System.Windows.Input;


namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7409ViewModel : BaseViewModel
    {
		public ICommand AbrirPaletizacaoCommand => GetCommand(AbrirPaletizacao);
		public ICommand AbrirConsultaCommand => GetCommand(AbrirConsulta);
		public ICommand AbrirTransferenciaCommand => GetCommand(AbrirTransferencia);

		/// <summary>
		/// IsProcessing is cleared in finally, so a failing Open still leaves the menu usable;
		/// AbrirConsulta and AbrirTransferencia follow the same pattern.
		/// </summary>
		private async Task AbrirPaletizacao()
        {
            try
            {
				IsProcessing = true;

				await JALBEREX7409_PaletizacaoViewModel.Open();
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

		private async Task AbrirConsulta()
		{
			try
			{
				IsProcessing = true;

				await JALBEREX7409_ConsultaViewModel.Open();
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

		private async Task AbrirTransferencia()
		{
			try
			{
				IsProcessing = true;

				await JALBEREX7409_TransferenciaViewModel.Open();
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
