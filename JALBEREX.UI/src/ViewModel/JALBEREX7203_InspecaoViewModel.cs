using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;

namespace JALBEREX.UI.ViewModel
{
	/// <summary>
	/// Fills in the answers of one loading order's inspection items and saves them; on leaving
	/// it tells the caller whether the inspection is to be finalized.
	/// </summary>
	public class JALBEREX7203_InspecaoViewModel : BaseViewModel
	{
		#region Servicos da rotina

		private IEmbarqueLiberadoService EmbLiberadoService = DependencyContainer.Get<IEmbarqueLiberadoService>();

		#endregion

		#region Atributos da rotina

		private int _cdOrdemCgt;

		public int CdOrdemCgt
		{
			get => _cdOrdemCgt;
			set
			{
				if (_cdOrdemCgt == value) return;
				_cdOrdemCgt = value;
				RaisePropertyChanged(nameof(CdOrdemCgt));
			}
		}

		public int CdEmpresa { get; set; }

		public int CdFilial { get; set; }

		public EmbarqueLiberadoFluxo Fluxo { get; set; }

		private List<ItemInspecaoOC> _itensInspecaoOC;

		public List<ItemInspecaoOC> ItensInspecaoOC
		{
			get => _itensInspecaoOC;
			set
			{
				if (Equals(_itensInspecaoOC, value)) return;
				_itensInspecaoOC = value;
				RaisePropertyChanged(nameof(ItensInspecaoOC));
			}
		}

		private bool _hasDataUpdated;

		/// <summary>
		/// True while there are loaded answers not yet saved; the page shows the save button only
		/// then.
		/// </summary>
		public bool HasDataUpdated
		{
			get => _hasDataUpdated;
			set
			{
				if (_hasDataUpdated == value) return;
				_hasDataUpdated = value;
				RaisePropertyChanged(nameof(HasDataUpdated));
			}
		}

		#endregion

		#region Commands da rotina

		public ICommand AbrirFotosCommand => GetCommand(item => AbrirFotos((ItemInspecaoOC)item));
		public override ICommand DefaultCommand => GetCommand(Salvar);

		#endregion

		#region Eventos da rotina

		/// <summary>
		/// Awaits until the modal closes. The result is true only when the user chose to finalize
		/// after saving; closing the screen any other way gives false.
		/// </summary>
		public static async Task<bool> Open(int cdOrdemCgt, int cdEmpresa, int cdFilial, EmbarqueLiberadoFluxo fluxo, List<ItemInspecaoOC> itens)
		{
			var vm = NavigationService.GetViewModel<JALBEREX7203_InspecaoViewModel>();
			vm.CdOrdemCgt = cdOrdemCgt;
			vm.CdEmpresa = cdEmpresa;
			vm.CdFilial = cdFilial;
			vm.Fluxo = fluxo;
			vm.ItensInspecaoOC = itens;
			return await NavigationService.PushModalAsync(vm) as bool? ?? false;
		}

		public override async Task OnShow()
		{
			try
			{
				IsProcessing = true;
				// The items are loaded once, unless the caller handed them; returning from the photo
				// screen keeps the answers typed so far.
				if (IsFirstShow)
				{
					if (ItensInspecaoOC == null)
						await CarregaItensInspecaoOC();
					HasDataUpdated = ItensInspecaoOC.Count > 0;
				}
				await base.OnShow();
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

		private async Task CarregaItensInspecaoOC()
		{
			var itens = await EmbLiberadoService.ListarItensInspecao(fluxo: Fluxo?.Codigo ?? 0, cdEmpresa: CdEmpresa, cdFilial: CdFilial, cdOrdemCgt: CdOrdemCgt);
			// A selection item gets its options, with its saved answer chosen, as on the main screen.
			await JALBEREX7203ViewModel.CarregaValoresItens(EmbLiberadoService, itens);
			ItensInspecaoOC = itens;
		}

		private async Task AbrirFotos(ItemInspecaoOC item)
		{
			try
			{
				IsProcessing = true;
				await JALBEREX7203_InspecaoFotoViewModel.Open(item);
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

		/// <summary>
		/// The answer sent for each item depends on its kind: the typed text (IdSelecao 0), the
		/// chosen option (1) or the informed date (2).
		/// </summary>
		public static string ObterValor(ItemInspecaoOC item)
		{
			switch (item.IdSelecao)
			{
				case 1:
					return item.ItemValorSelecionado?.Descricao;
				case 2:
					return item.DtInformada?.ToString("dd/MM/yyyy");
				default:
					return item.DsValor;
			}
		}

		private async Task Salvar()
		{
			try
			{
				IsProcessing = true;

				if (ItensInspecaoOC == null || ItensInspecaoOC.Count == 0)
				{
					throw new JALBEREXException("Nenhum item de inspeção carregado.");
				}

				var sequencia = 0;
				foreach (var item in ItensInspecaoOC)
				{
					sequencia++;
					item.DsValor = ObterValor(item);
					await EmbLiberadoService.SalvarItem(CdEmpresa, CdFilial, CdOrdemCgt, Fluxo?.Codigo ?? 0, item.CdItem, item.DsValor, sequencia, string.Empty, UsuarioAtual.CdUsuario, UsuarioAtual.CdUsuario, CdProgramaAtual);
				}

				HasDataUpdated = false;
				DisplayMessageSuccess("Inspeção salva");

				// The answer goes back to the caller, which finalizes the inspection on true.
				var finalizar = await DisplayConfirm("Deseja Finalizar a Inspeção ?");
				await NavigationService.PopModalAsync(finalizar);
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

		#endregion
	}
}
