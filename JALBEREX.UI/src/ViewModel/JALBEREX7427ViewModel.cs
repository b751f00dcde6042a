/*
 * A list screen for GeracaoOC records. It queries IGeracaoOcService for the logged branch,
 * filtered by a status chosen from the StatusGeracaoOcEnum names and by an optional date period.
 * The status list is loaded once, on the first show. Opening an order or creating one hands off to
 * JALBEREX7427_GeracaoOcViewModel.Open with the selection and the CriaOc flag, and the list is
 * reloaded once that call completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;

namespace JALBEREX.UI.ViewModel
{
	public class JALBEREX7427ViewModel : BaseViewModel
	{
		#region [ Services ]

		/// <summary>
		/// Resolved from DependencyContainer when the view model is constructed, and used only by
		/// CarregarOcs.
		/// </summary>
		private readonly IGeracaoOcService GeracaoOcService = DependencyContainer.Get<IGeracaoOcService>();

		#endregion [ Services ]

		#region [ Attributes ]

		private int _SeqOc;
		private List<GeracaoOC> _ListaOc;
		private GeracaoOC _OcSelecionada;
		private DateTime? _DtInicioPeriodo = DateTime.Now;
		private DateTime? _DtFimPeriodo = DateTime.Now;
		private bool _CriaOc;
		private List<string> _StatusOc;
		private string _StatusSelecionado;

		#endregion [ Attributes ]

		#region [ Properties ]

		public int SeqOc
		{
			get => _SeqOc;
			set
			{
				if (_SeqOc == value)
					return;

				_SeqOc = value;
				RaisePropertyChanged("SeqOc");
			}
		}
		
		public List<GeracaoOC> ListaOc
		{
			get => _ListaOc;
			set
			{
				if (Equals(ListaOc, value))
					return;

				_ListaOc = value;
				RaisePropertyChanged("ListaOc");
			}
		}

		public GeracaoOC OcSelecionada
		{
			get => _OcSelecionada;
			set
			{
				if (Equals(_OcSelecionada, value))
					return;

				_OcSelecionada = value;
				RaisePropertyChanged("OcSelecionada");
			}
		}

		public DateTime? DtInicioPeriodo
		{
			get => _DtInicioPeriodo;
			set
			{
				if (Nullable.Equals(DtInicioPeriodo, value))
					return;

				_DtInicioPeriodo = value;
				RaisePropertyChanged("DtInicioPeriodo");
			}
		}
		
		public DateTime? DtFimPeriodo
		{
			get => _DtFimPeriodo;
			set
			{
				if (Nullable.Equals(DtFimPeriodo, value))
					return;

				_DtFimPeriodo = value;
				RaisePropertyChanged("DtFimPeriodo");
			}
		}
		
		public bool CriaOc
		{
			get => _CriaOc;
			set
			{
				if (_CriaOc == value)
					return;

				_CriaOc = value;
				RaisePropertyChanged("CriaOc");
			}
		}

		/// <summary>
		/// Compares against the enum name string, so StatusSelecionado must hold a name exactly as
		/// Enum.GetNames returns it.
		/// </summary>
		public bool HabilitaPeriodo => StatusSelecionado == StatusGeracaoOcEnum.Todos.ToString();

		public List<string> StatusOc
		{
			get => _StatusOc;
			set
			{
				if (Equals(StatusOc, value))
					return;

				_StatusOc = value;
				RaisePropertyChanged("StatusOc");
			}
		}

		public string StatusSelecionado
		{
			get => _StatusSelecionado;
			set
			{
				if (String.Equals(_StatusSelecionado, value, StringComparison.Ordinal))
					return;

				_StatusSelecionado = value;
				// Raised here because HabilitaPeriodo is computed from this property and has no
				// setter of its own.
				RaisePropertyChanged("HabilitaPeriodo");
				RaisePropertyChanged("ValidarStatusCommand");
				RaisePropertyChanged("StatusSelecionado");
			}
		}

		#endregion [ Properties ]

		#region [ Commands ]
		
		public ICommand ListarGeracaoOcsCommand => this.GetCommand(ListarOc);

		public ICommand CarregarStatusOcCommand => this.GetCommand(ListarOc);

		public ICommand AbrirOcCommand => this.GetCommand(AbrirOc);

		public ICommand CriarOcCommand => this.GetCommand(CriarOc);

		public ICommand ValidarStatusCommand => this.GetCommand(ValidarStatus);

		#endregion [ Commands ]

		#region [ Methods ]

		public override async Task OnShow()
		{
			await base.OnShow();

			try
			{
				IsProcessing = true;
				// The status list is only filled on the first show, so a return from the detail
				// screen keeps the user's current filter.
				if (IsFirstShow)
					await CarregarStatusOC();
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

		public async Task ListarOc()
		{
			try
			{
				IsProcessing = true;

				await CarregarOcs();
			}
			catch (Exception ex)
			{
				// On failure, the list and the selection are cleared so rows from an earlier query
				// are not left on screen.
				ListaOc = null;
				OcSelecionada = null;
				DisplayError(ex);
			}
			finally
			{
				IsProcessing = false;
			}
		}

		public async Task AbrirEmbarque()
		{
			try
			{
				IsProcessing = true;

				// Throws before any navigation when an existing order is opened with nothing
				// selected; creation skips the check.
				ValidarOrdemSelecionada();

				await JALBEREX7427_GeracaoOcViewModel.Open(OcSelecionada, CriaOc);

				// Runs after Open has completed, so any changes made in the detail screen show up
				// in the list.
				await ListarOc();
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

		public async Task CriarOc()
		{
			try
			{
				// Must be set before AbrirEmbarque, because both ValidarOrdemSelecionada and Open
				// read CriaOc.
				CriaOc = true;
				await AbrirEmbarque();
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

		public async Task AbrirOc()
		{
			try
			{
				CriaOc = false;
				await AbrirEmbarque();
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

		private void ValidarStatus()
		{
			try
			{
				if (EnumConvert.ToEnum<StatusGeracaoOcEnum>(StatusSelecionado) == StatusGeracaoOcEnum.Todos)
				{
					DtInicioPeriodo = DateTime.Now;
					DtFimPeriodo = DateTime.Now;
				}
			}
			catch (Exception ex)
			{
				DisplayError(ex);
			}
		}

		private async Task CarregarOcs()
		{
			DtInicioPeriodo = EnumConvert.ToEnum<StatusGeracaoOcEnum>(StatusSelecionado) != StatusGeracaoOcEnum.Aberta ? DtInicioPeriodo : null;
			DtFimPeriodo = EnumConvert.ToEnum<StatusGeracaoOcEnum>(StatusSelecionado) != StatusGeracaoOcEnum.Aberta ? DtFimPeriodo : null;

			// The status is sent as the integer value of the enum member parsed from its name.
			var consulta = await GeracaoOcService.Listar(FilialLogada.CdEmpresa, FilialLogada.Codigo, (int)EnumConvert.ToEnum<StatusGeracaoOcEnum>(StatusSelecionado), DtInicioPeriodo, DtFimPeriodo);

			ListaOc = consulta.ListaOC.ToList();
		}

		public async Task CarregarStatusOC()
		{
			StatusOc = Enum.GetNames(typeof(StatusGeracaoOcEnum)).ToList();
			// The default filter is the first declared enum name, or null if the enum has no
			// members.
			StatusSelecionado = StatusOc.FirstOrDefault();

			await Task.CompletedTask;
		}

		public void ValidarOrdemSelecionada()
		{
			// The check only applies when opening an existing order; in create mode a null
			// selection is allowed.
			if (!CriaOc && OcSelecionada == null)
				throw new JALBEREXException("Ordem não informada.");
		}

		#endregion [ Methods ]
	}
}
