/*
 * Modal screen that confirms a box's item by matching a typed or scanned number against the item's
 * Dum14, Dum14Cliente, Ean13 and Ean13Cliente. Open sets the item, pushes the modal and turns the
 * value it is popped with into a bool. Scanner reads and the default command both run
 * ProcessarCodigoBarras. A match pops the modal with true, and a mismatch shows an error while the
 * screen stays open.
 */
using System;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Controls;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.UI.ViewModel
{
    public class ValidacaoItemEtiquetaViewModel : BaseViewModel, IBarCodeReader
    {
        private Item _item;

		private Item Item
		{
			get { return _item; }
			set
			{
				if (Equals(_item, value)) return;
				_item = value;
				RaisePropertyChanged(nameof(Item));
			}
		}

		private string _codigoBarras;
		public string CodigoBarras
		{
			get { return _codigoBarras; }
			set
			{
				if (string.Equals(_codigoBarras, value)) return;
				_codigoBarras = value;
				RaisePropertyChanged(nameof(CodigoBarras));
			}
		}


        public override System.Windows.Input.ICommand DefaultCommand => GetCommand(ProcessarCodigoBarras);

        public void OnReadBarCode(string data)
        {
			CodigoBarras = data;
			// Runs the same path as manual entry, so scanned and typed codes are checked in the
			// same way.
			LerCBCommand.Execute(null);
		}

        public System.Windows.Input.ICommand LerCBCommand => GetCommand(ProcessarCodigoBarras);

        public async Task ProcessarCodigoBarras()
        {
            try
            {
                IsProcessing = true;

                await Validar();
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
            finally
            {
                // Cleared in finally, so the field is empty for the next attempt after both a
                // failure and a success.
                CodigoBarras = null;
                IsProcessing = false;
            }
        }
		
		public static async Task<bool> Open(Item item)
		{
			var viewModel = NavigationService.GetViewModel<ValidacaoItemEtiquetaViewModel>();
			viewModel.Item = item;
			var result = await NavigationService.PushModalAsync(viewModel);
			// A null result gives false, so closing by any route that passes no value reads as not
			// validated.
			return Convert.ToBoolean(result);
		}

        private async Task Validar()
        {
			var codigoBarras = CodigoBarras;
			if (String.IsNullOrEmpty(codigoBarras))
				throw new JALBEREXException("Informe o Ean13 ou Dum14.");

			// Only plain digit strings that fit in an unsigned 64-bit value pass. Letters, signs,
			// spaces or an overflowing number fail here.
			if (!UInt64.TryParse(codigoBarras, out ulong dum14))
				throw new JALBEREXException("Ean13 / Dum14 inválido.");

			if (Item.Dum14 != dum14 && Item.Dum14Cliente != dum14 && Item.Ean13 != dum14 && Item.Ean13Cliente != dum14)
				throw new JALBEREXException("O Ean13 / Dum14 informado é diferente do item da caixa.");

			await Close(true);
        }

		private async Task Close(bool valido)
		{
			await NavigationService.PopModalAsync(valido);
		}
	}
}
