/*
 * Backs the modal that lets the user pick a loading order for the inspection screen. When shown,
 * it loads the branch's inspection rows for the given flow once into OrdensListadas, then fills
 * the status and condition pickers and selects the first entry of each. Each search or picker
 * change rebuilds Ordens from that loaded list in memory, narrowing it by condition, status, order
 * number, plate and container in turn. Selecting a row closes the modal with its order number,
 * which Open returns to the caller, or 0 when the modal closes without a result.
 */
using JALBEREX.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using Xamarin.Forms;

namespace JALBEREX.UI.ViewModel
{
	public class JALBEREX7203_BuscaOrdemViewModel : BaseViewModel
	{
		#region Servicos da rotina

		private IEmbarqueLiberadoService EmbLiberadoService = DependencyContainer.Get<IEmbarqueLiberadoService>();

		#endregion

		#region Atributos da rotina

		/// <summary>
		/// The filtered rows shown to the user. They are always derived from OrdensListadas and
		/// never fetched directly.
		/// </summary>
		private List<DadosInspecao> _ordens;

		public List<DadosInspecao> Ordens
		{
			get => _ordens;
			set
			{
				if (Equals(Ordens, value)) return;
				_ordens = value;
				RaisePropertyChanged(nameof(Ordens));
			}
		}

		/// <summary>
		/// The unfiltered rows from the last load. Every search starts from this list, so clearing
		/// a filter restores rows without another service call.
		/// </summary>
		private List<DadosInspecao> _ordensListadas;

		private List<DadosInspecao> OrdensListadas
		{
			get => _ordensListadas;
			set
			{
				if (Equals(OrdensListadas, value)) return;
				_ordensListadas = value;
				RaisePropertyChanged(nameof(OrdensListadas));
			}
		}

		private int? _ocFiltro;

		public int? OCFiltro
		{
			get => _ocFiltro;
			set
			{
				if (_ocFiltro == value) return;
				_ocFiltro = value;
				RaisePropertyChanged(nameof(OCFiltro));
			}
		}

		private string _placaFiltro;

		public string PlacaFiltro
		{
			get => _placaFiltro;
			set
			{
				if (string.Equals(_placaFiltro, value, StringComparison.Ordinal)) return;
				_placaFiltro = value;
				RaisePropertyChanged(nameof(PlacaFiltro));
			}
		}

		private string _cntrFiltro;

		public string CntrFiltro
		{
			get => _cntrFiltro;
			set
			{
				if (string.Equals(_cntrFiltro, value, StringComparison.Ordinal)) return;
				_cntrFiltro = value;
				RaisePropertyChanged(nameof(CntrFiltro));
			}
		}

		private EmbarqueLiberadoFluxo _fluxoSelecionado;

		public EmbarqueLiberadoFluxo FluxoSelecionado
		{
			get => _fluxoSelecionado;
			set
			{
				if (Equals(_fluxoSelecionado, value)) return;
				_fluxoSelecionado = value;
				RaisePropertyChanged(nameof(FluxoSelecionado));
			}
		}

		private List<EnumDto> _listaCondicaoInspecao;

		public List<EnumDto> ListaCondicaoInspecao
		{
			get => _listaCondicaoInspecao;
			set
			{
				if (Equals(ListaCondicaoInspecao, value)) return;
				_listaCondicaoInspecao = value;
				RaisePropertyChanged(nameof(ListaCondicaoInspecao));
			}
		}

		private EnumDto _condicaoInspecaoSelecionado;

		public EnumDto CondicaoInspecaoSelecionado
		{
			get => _condicaoInspecaoSelecionado;
			set
			{
				if (Equals(CondicaoInspecaoSelecionado, value)) return;
				_condicaoInspecaoSelecionado = value;
				RaisePropertyChanged(nameof(CondicaoInspecaoSelecionado));
			}
		}

		private List<RefCodes> _listaStatusInspecao;

		public List<RefCodes> ListaStatusInspecao
		{
			get => _listaStatusInspecao;
			set
			{
				if (Equals(ListaStatusInspecao, value)) return;
				_listaStatusInspecao = value;
				RaisePropertyChanged(nameof(ListaStatusInspecao));
			}
		}

		private RefCodes _statusInspecaoSelecionado;

		public RefCodes StatusInspecaoSelecionado
		{
			get => _statusInspecaoSelecionado;
			set
			{
				if (Equals(_statusInspecaoSelecionado, value)) return;
				_statusInspecaoSelecionado = value;
				RaisePropertyChanged(nameof(StatusInspecaoSelecionado));
			}
		}

		#endregion

		#region Métodos da rotina

		#endregion

		#region Commands da rotina

		public ICommand PesquisarCommand => GetCommand(Pesquisar);
		/// <summary>
		/// The tapped row is cast to DadosInspecao and its order number becomes the modal result.
		/// </summary>
		public ICommand SelecionarOrdemCommand => GetCommand<object>(item => SelecionarOrdem(((DadosInspecao)item).CdOrdemCgt));
		/// <summary>
		/// Changing the condition or the status picker reruns the same in-memory filtering as the
		/// search button.
		/// </summary>
		public ICommand CondicoesCommand => GetCommand(Pesquisar);
		public ICommand StatusCommand => GetCommand(Pesquisar);

		#endregion

		#region Eventos da rotina

		public override async Task OnShow()
		{
			IsProcessing = true;
			await base.OnShow();

			try
			{
				// Rows are loaded first, and the pickers are then filled with their first entries
				// selected, which Pesquisar reads.
				await CarregarInspecoes();
				await CarregarStatusInspecao();
				CarregarCondicaoInspecao();
			}
			catch (Exception e)
			{
				DisplayError(e);
			}
			finally
			{
				IsProcessing = false;
			}
		}

		private async Task Pesquisar()
		{
			IsProcessing = true;

			try
			{
				switch (CondicaoInspecaoSelecionado.Id)
				{
					case (long)EmbarqueLiberadoEnum.CondicaoInspecaoEmbLib.Todos:
						Ordens = OrdensListadas;
						break;
					case (long)EmbarqueLiberadoEnum.CondicaoInspecaoEmbLib.EmAberto:
						Ordens = OrdensListadas.FindAll(f => f.IdStatus > 0);
						break;
					case (long)EmbarqueLiberadoEnum.CondicaoInspecaoEmbLib.PendenteInsp:
						Ordens = OrdensListadas.FindAll(f => f.IdStatus == 0);
						break;
				}

				if (StatusInspecaoSelecionado.LowValue != "0")
				{
					Ordens = Ordens.FindAll(w => w.IdStatus.ToString().Equals(StatusInspecaoSelecionado.LowValue));
				}

				// The order number is matched as a substring, so a filter of 12 keeps orders 3120
				// and 512.
				if (OCFiltro.HasValue) Ordens = Ordens.FindAll(w => w.CdOrdemCgt.ToString().ToUpper().Contains(OCFiltro.Value.ToString()));
				// Plate and container are compared case-insensitively as substrings, and rows with
				// a null value are excluded whenever that filter is set.
				if (!string.IsNullOrEmpty(PlacaFiltro)) Ordens = Ordens.FindAll(w => w.DsPlaca !=null && w.DsPlaca.ToUpper().Contains(PlacaFiltro.ToUpper()));
				if (!string.IsNullOrEmpty(CntrFiltro)) Ordens = Ordens.FindAll(w => w.NrContainer != null && w.NrContainer.ToUpper().Contains(CntrFiltro.ToUpper()));

				await Task.CompletedTask;
			}
			catch (Exception e)
			{
				DisplayError(e);
			}
			finally
			{
				IsProcessing = false;
			}
		}

		private async Task CarregarInspecoes()
		{
			// Passes 0 as the order code, unlike the main screen, which queries a single order. A
			// null flow is sent as code 0.
			var lista = await EmbLiberadoService.ListarDadosInspecao(cdOrdemCgt: 0, cdEmpresa: FilialLogada.CdEmpresa, cdFilial: FilialLogada.Codigo, cdFluxo: FluxoSelecionado?.Codigo ?? 0);
			OrdensListadas = lista;
			Ordens = OrdensListadas;
		}

		private async Task SelecionarOrdem(int item)
		{
			try
			{
				IsProcessing = true;
				// The modal closes with the order number as its result, and Open returns that
				// number to its caller.
				await Close(item);
			}
			catch (Exception e)
			{
				DisplayError(e);
			}
			finally
			{
				IsProcessing = false;
			}
		}

		private async Task CarregarStatusInspecao()
		{
			var lst = (await DependencyContainer.Get<IRefCodesService>().Listar("SCF_EMBARQUE_LIBERADO_OC.ID_SITUACAO")) as List<RefCodes>;
			// Adds an entry with code "0" meaning all statuses, which Pesquisar treats as no
			// status filter.
			lst.Add(new RefCodes { LowValue = "0", Abbreviation = "Todos" });

			var ordenados = new List<RefCodes>();
			ordenados.AddRange(lst.OrderBy(o => o.LowValue).ToList());

			ListaStatusInspecao = null;
			ListaStatusInspecao = ordenados;
			StatusInspecaoSelecionado = ListaStatusInspecao.FirstOrDefault();
		}

		private void CarregarCondicaoInspecao()
		{
			// Builds the condition list from the CondicaoInspecaoEmbLib enum, and the first entry
			// becomes the default.
			var lst = EnumConvert.ToObjectList(EmbarqueLiberadoEnum.CondicaoInspecaoEmbLib.Todos);

			ListaCondicaoInspecao = lst;
			CondicaoInspecaoSelecionado = ListaCondicaoInspecao.FirstOrDefault();
		}
		#endregion

		private async Task Close(int ordem)
		{
			await NavigationService.PopModalAsync(ordem);
		}

		public static async Task<int> Open(EmbarqueLiberadoFluxo fluxoSelecionado)
		{
			// The flow is set before the modal is pushed, so CarregarInspecoes in OnShow loads
			// rows for that flow.
			var ViewModel = NavigationService.GetViewModel<JALBEREX7203_BuscaOrdemViewModel>();

			ViewModel.FluxoSelecionado = fluxoSelecionado;
			var result = await NavigationService.PushModalAsync(ViewModel);
			// A modal closed without a result yields null, which becomes 0. Callers treat only
			// positive values as a chosen order.
			return result == null ? 0 : (int)result;

		}
	
	}
}
