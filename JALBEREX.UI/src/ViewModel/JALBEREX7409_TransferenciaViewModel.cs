/*
 * Moves dynamic pallets from one palletizing platform to another. OnShow fills both platform
 * pickers and defaults the origin to the current platform. It then lists the origin's dynamic
 * pallets. Choosing a platform reloads that list. Selecting a pallet validates the origin and
 * destination, asks for confirmation, calls the transfer service and reloads the origin's list.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7409_TransferenciaViewModel : BaseViewModel
	{

		#region Propriedades
		/// <summary>
		/// Both lists come from the same platform query; they are kept apart so each picker holds
		/// its own list and selection.
		/// </summary>
		private List<Plataforma> _listaPlataformaOrigem;
		private List<Plataforma> _listaPlataformaDestino;
		private Plataforma _plataformaOrigem;
		private Plataforma _plataformaDestino;
		private List<PaleteDinamico> _listaPaleteDinamico;

		public List<Plataforma> ListaPlataformaOrigem
		{
			get => _listaPlataformaOrigem;
			set
			{
				if (Equals(ListaPlataformaOrigem, value)) return;

				_listaPlataformaOrigem = value;
				RaisePropertyChanged();
			}
		}

		public List<Plataforma> ListaPlataformaDestino
		{
			get => _listaPlataformaDestino;
			set
			{
				if (Equals(ListaPlataformaDestino, value)) return;

				_listaPlataformaDestino = value;
				RaisePropertyChanged();
			}
		}

		public Plataforma PlataformaOrigem
		{
			get => _plataformaOrigem;
			set
			{
				if (Equals(_plataformaOrigem, value)) return;

				_plataformaOrigem = value;
				RaisePropertyChanged();
			}
		}

		public Plataforma PlataformaDestino
		{
			get => _plataformaDestino;
			set
			{
				if (Equals(_plataformaDestino, value)) return;

				_plataformaDestino = value;
				RaisePropertyChanged();
			}
		}

		public List<PaleteDinamico> ListaPaleteDinamico
		{
			get => _listaPaleteDinamico;
			set
			{
				if (Equals(ListaPaleteDinamico, value)) return;

				_listaPaleteDinamico = value;
				// TemPaleteDinamico is derived from the list, so its change is raised together
				// with the list's.
				RaisePropertyChanged(nameof(TemPaleteDinamico));
				RaisePropertyChanged();
			}
		}

		public bool TemPaleteDinamico => ListaPaleteDinamico != null && ListaPaleteDinamico.Count > 0;

		IPlataformaService PlataformaService = DependencyContainer.Get<IPlataformaService>();
		IPaleteDinamicoService PaleteDinamicoService = DependencyContainer.Get<IPaleteDinamicoService>();
		#endregion
		/// <summary>
		/// Reloads the pallets for whatever PlataformaOrigem holds at the time; the command does
		/// not use a parameter.
		/// </summary>
		public ICommand PlataformaSelecionadaCommand => GetCommand(ListarPaleteDinamico);
		/// <summary>
		/// The parameter must be a PaleteDinamico; its barcode is the pallet to transfer.
		/// </summary>
		public ICommand SelecionarPaleteCommand => GetCommand(Palete => TransferirPaleteDinamico(((PaleteDinamico)Palete).CdBarraPalete));

		public override async Task OnShow()
		{
			await base.OnShow();

			try
			{
				IsProcessing = true;

				await ListarPlataformaOrigem();
				await ListarPlataformaDestino();

				// An origin the user already picked is kept. The as cast yields null when the
				// current platform is not a Plataforma, which leaves the origin empty.
				if(PlataformaOrigem == null && PlataformaAtual != null)
				{
					PlataformaOrigem = PlataformaAtual as Plataforma;
				}

				// Runs after the default origin is set, so the first list shows the current
				// platform's pallets.
				await ListarPaleteDinamico();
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

		public static async Task Open()
		{
			var viewModel = NavigationService.GetViewModel<JALBEREX7409_TransferenciaViewModel>();
			await NavigationService.PushModalAsync(viewModel);
		}

		private async Task ListarPlataformaOrigem()
		{

			var result = await PlataformaService.Listar(FilialLogada.CdEmpresa, FilialLogada.Codigo, false, UsuarioAtual.CdUsuario, TipoEquipamentoEnum.Paletizacao);

			ListaPlataformaOrigem = result as System.Collections.Generic.List<Plataforma>;

		}

		/// <summary>
		/// Uses the same arguments as ListarPlataformaOrigem, so both pickers offer the same
		/// platforms.
		/// </summary>
		private async Task ListarPlataformaDestino()
		{
			var result = await PlataformaService.Listar(FilialLogada.CdEmpresa, FilialLogada.Codigo, false, UsuarioAtual.CdUsuario, TipoEquipamentoEnum.Paletizacao);

			ListaPlataformaDestino = result as System.Collections.Generic.List<Plataforma>;
		}

		private async Task ListarPaleteDinamico()
		{
			// With no origin selected, platform code 0 is sent to the service.
			var result = await PaleteDinamicoService.Listar(FilialLogada.CdEmpresa, FilialLogada.Codigo, PlataformaOrigem?.Codigo ?? 0);
			ListaPaleteDinamico = result as System.Collections.Generic.List<PaleteDinamico>;
		}

		private async Task TransferirPaleteDinamico(string cdBarraPalete)
		{
			try
			{
				// Validation throws before IsProcessing is set; the catch shows the message and
				// finally still clears the flag.
				ValidaTransferencia();

				IsProcessing = true;
				if (string.IsNullOrEmpty(cdBarraPalete))
				{
					throw new JALBEREXException("Palete não informado");
				}
				// Declining returns without a transfer or a reload; finally clears IsProcessing.
				if (!await DisplayConfirm(string.Format("Confirma a transferência do palete {0}", cdBarraPalete)))
				{
					return;
				}

				// Origin and destination are non-null here because ValidaTransferencia already
				// passed.
				await PaleteDinamicoService.TransferirPlataforma(FilialLogada.CdEmpresa, FilialLogada.Codigo, PlataformaOrigem.Codigo, PlataformaDestino.Codigo, cdBarraPalete);

				// Only the origin's list is reloaded, so the moved pallet should drop out of it.
				await ListarPaleteDinamico();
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
		/// Checks in order: origin chosen, destination chosen, codes differ. The first failure is
		/// the message shown. For example, origin 3 and destination 3 fail the third check.
		/// </summary>
		private void ValidaTransferencia()
		{
			if (PlataformaOrigem == null)
			{
				throw new JALBEREXException("Selecione a plataforma de origem");
			}
			if (PlataformaDestino == null)
			{
				throw new JALBEREXException("Selecione a plataforma de destino");
			}
			if (PlataformaOrigem.Codigo == PlataformaDestino.Codigo)
			{
				throw new JALBEREXException("Origem e destino devem ser diferentes");
			}
		}

	}
}
