/*
 * Loads the inventories of the logged-in branch and lets the user open one of three follow-up
 * screens for the selected inventory. The list is fetched only on the first show, with a
 * placeholder entry of code 0 put at the top. Each of the three commands sets IsProcessing, checks
 * the selection through ValidarInventarioSelecionado, then awaits the matching view model's Open
 * with the selected Inventario. Errors are shown through DisplayError.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System.Threading.Tasks;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7443ViewModel : BaseViewModel
    {
		#region Services

		private readonly IInventarioService InventarioService = DependencyContainer.Get<IInventarioService>();

		#endregion

		private List<Inventario> _inventarios;
		private Inventario _inventario;
		#region Properties
		public List<Inventario> Inventarios
		{
			get { return _inventarios; }
			set
			{
				if (Equals(Inventarios, value)) return;
				_inventarios = value;
				RaisePropertyChanged(nameof(Inventarios));
			}
		}

		public Inventario Inventario
		{
			get { return _inventario; }
			set
			{
				if (Equals(_inventario, value)) return;
				_inventario = value;
				RaisePropertyChanged(nameof(Inventario));
			}
		}
		#endregion

		#region Commands

		public ICommand AbrirApontamentoCommand => GetCommand(AbrirApontamento);
		public ICommand AbrirGanhoCommand => GetCommand(AbrirGanho);
		public ICommand AbrirCancelamentoGanhoCommand => GetCommand(AbrirCancelamentoGanho);
		#endregion

		#region Methods
		public override async Task OnShow()
		{
			await base.OnShow();
			try
			{
				IsProcessing = true;

				// Loading only on the first show keeps the list, and the user's choice in it, when
				// the screen shows again after a follow-up screen closes.
				if (IsFirstShow)
					await CarregarInventarios();
			}
			catch (Exception er) { DisplayError(er); }
			finally { IsProcessing = false; }
		}
		public async Task AbrirApontamento()
		{
			try
			{
				IsProcessing = true;
				ValidarInventarioSelecionado();

				await JALBEREX7443_ApontamentoViewModel.Open(Inventario);
			}
			catch (Exception er) { DisplayError(er); }
			finally { IsProcessing = false; }
		}

		public async Task AbrirGanho()
		{
			try
			{
				IsProcessing = true;
				ValidarInventarioSelecionado();

				await JALBEREX7443_GanhoViewModel.Open(Inventario);
			}
			catch (Exception er) { DisplayError(er); }
			finally { IsProcessing = false; }
		}

		public async Task AbrirCancelamentoGanho()
		{
			try
			{
				IsProcessing = true;
				ValidarInventarioSelecionado();

				await JALBEREX7443_CancelGanhoViewModel.Open(Inventario);
			}
			catch (Exception er) { DisplayError(er); }
			finally { IsProcessing = false; }
		}

		private async Task CarregarInventarios()
		{
			var inventarios = await InventarioService.Listar(FilialLogada.CdEmpresa, FilialLogada.Codigo);

			// The placeholder has Codigo 0, so leaving it selected counts as no choice and is
			// rejected by ValidarInventarioSelecionado.
			inventarios.Insert(0, new Inventario() { Codigo = 0 });
			Inventarios = inventarios;
		}

		public void ValidarInventarioSelecionado()
		{
			// Rejects both no selection and the code-0 placeholder. The exception reaches the
			// caller's catch, so the next screen is not opened and the message is shown instead.
			if (Inventario is null || Inventario.Codigo <= 0)
				throw new JALBEREXException("Inventário não informado.");
		}
		#endregion
	}
}
