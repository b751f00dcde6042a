/*
 * Drives the inspection screen for one loading order: the user picks an active inspection flow and
 * an order, either typed in or chosen through the order search modal, and the service returns that
 * order's inspection record. A record with status 0 can be opened after a confirmation. Status 1
 * enables both the inspection screen and finishing, and status 2 disables both. DadosInpecao is
 * the shared state that the derived properties and command guards read, so each load replaces it
 * and notifies them again. Finishing reloads the items and checks mandatory values and photos
 * before it saves status 2 and searches again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using Xamarin.Forms;

namespace JALBEREX.UI.ViewModel
{
	public class JALBEREX7203ViewModel : BaseViewModel
	{
		#region Servicos da rotina

		/// <summary>
		/// Resolved once, when the view model is constructed, and used by every load and save
		/// below.
		/// </summary>
		private IEmbarqueLiberadoService EmbLiberadoService = DependencyContainer.Get<IEmbarqueLiberadoService>();

		#endregion

		#region Atributos da rotina

		private int? _cdOrdemCgt;

		public int? CdOrdemCgt
		{
			get => _cdOrdemCgt;
			set
			{
				if (_cdOrdemCgt == value) return;
				_cdOrdemCgt = value;
				RaisePropertyChanged(nameof(CdOrdemCgt));
			}
		}

		private DadosInspecao _dadosInpecao;

		public DadosInspecao DadosInpecao
		{
			get => _dadosInpecao;
			set
			{
				// StatusInspecao, PermiteIniciar, PermiteFinalizar and the two guarded commands
				// are all computed from this record, so each of them is notified whenever it
				// changes.
				if (Equals(_dadosInpecao, value)) return;
				_dadosInpecao = value;
				RaisePropertyChanged(nameof(StatusInspecao));
				RaisePropertyChanged(nameof(PermiteIniciar));
				RaisePropertyChanged(nameof(IniciarInspecaoCommand));
				RaisePropertyChanged(nameof(PermiteFinalizar));
				RaisePropertyChanged(nameof(FinalizarInspecaoCommand));
				RaisePropertyChanged(nameof(DadosInpecao));
			}
		}

		private List<ItemInspecaoOC> _itensInspecao;

		public List<ItemInspecaoOC> ItensInspecao
		{
			get => _itensInspecao;
			set
			{
				if (Equals(ItensInspecao, value)) return;
				_itensInspecao = value;
				RaisePropertyChanged(nameof(ItensInspecao));
			}
		}

		private List<EmbarqueLiberadoFluxo> _fluxosEmbarqueLiberado;

		public List<EmbarqueLiberadoFluxo> FluxosEmbarqueLiberado
		{
			get => _fluxosEmbarqueLiberado;
			set
			{
				if (Equals(FluxosEmbarqueLiberado, value)) return;
				_fluxosEmbarqueLiberado = value;
				RaisePropertyChanged(nameof(FluxosEmbarqueLiberado));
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

		public string StatusInspecao
		{
			get
			{
				var Status = "";
				// A null record and status 0, meaning no inspection yet, both show an empty
				// status.
				switch (DadosInpecao?.IdStatus)
				{
					case 1:
						Status = "INICIADA";
						break;
					case 2:
						Status = "FINALIZADA";
						break;
					default:
						Status = "";
						break;
				}

				return Status;
			}
		}

		/// <summary>
		/// True for a loaded record that is not finished. For example, status 0 or 1 gives true,
		/// status 2 gives false, and no record gives false.
		/// </summary>
		public bool PermiteIniciar => DadosInpecao != null && DadosInpecao.IdStatus != 2;

		/// <summary>
		/// Only a started inspection, status 1, can be finished.
		/// </summary>
		public bool PermiteFinalizar => DadosInpecao?.IdStatus == 1;

		#endregion

		#region Métodos da rotina

		#endregion

		#region Commands da rotina

		public ICommand ProcessoPesquisaCommand => GetCommand(ProcessoPesquisa);
		public ICommand IniciarInspecaoCommand => GetCommand(IniciarInspecao, () => PermiteIniciar);
		public ICommand FinalizarInspecaoCommand => GetCommand(FinalizarInspecao, () => PermiteFinalizar);
		public ICommand AbrirPesquisaOrdemCommand => GetCommand(AbrirPesquisaOrdem);

		#endregion

		#region Eventos da rotina

		public override async Task OnShow()
		{
			try
			{
				IsProcessing = true;
				// When exactly one flow is active, CarregaFluxos preselects it.
				await CarregaFluxos();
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

		public async Task ProcessoPesquisa()
		{
			try
			{
				IsProcessing = true;
				// Cleared before validation, so that a failed search leaves the start and finish
				// guards false instead of showing the previous order.
				DadosInpecao = null;

				ValidarPesquisa();
				await Pesquisar();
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

		private async Task AbrirPesquisaOrdem()
		{
			IsProcessing = true;

			try
			{
				// The modal returns 0 when no order was picked, so only a positive result triggers
				// a load. This path goes straight to Pesquisar without ValidarPesquisa, so a null
				// flow is sent as code 0.
				var ordem = await JALBEREX7203_BuscaOrdemViewModel.Open(FluxoSelecionado);
				if (ordem > 0)
				{
					CdOrdemCgt = ordem;
					await Pesquisar();
				}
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

		private void ValidarPesquisa()
		{
			// Pesquisar and the service calls read CdOrdemCgt.Value, so an empty order must stop
			// the search here.
			if (!CdOrdemCgt.HasValue ) throw new JALBEREXException("Digite a ordem de carregamento");
			if (FluxoSelecionado == null) throw new JALBEREXException("Selecione o fluxo de inspeção");
		}

		private async Task Pesquisar()
		{
			// Items loaded for another order are dropped, so the inspection screen loads this
			// order's own.
			ItensInspecao = null;
			await CarregarInspecaoIniciada();

			// No row from the service means the order cannot be inspected under this flow.
			if (DadosInpecao == null) throw new JALBEREXException("Situação da OC não permite iniciar inspeção");

			// Status 0 means that no inspection exists yet. If the user declines, the record stays
			// at status 0, and since PermiteIniciar only excludes status 2, start remains enabled.
			if (DadosInpecao.IdStatus == 0)
			{
				var confirmar = await DisplayConfirm("Inspeção não localizada para ordem informada.\nDeseja iniciar ?");
				if (!confirmar) return;

				await AbrirInspecao();
				DisplayMessageSuccess("Inspeção iniciada");
				// Reloaded so that DadosInpecao now holds the record with status 1 that was just
				// saved.
				await CarregarInspecaoIniciada();
			}

		}

		private async Task CarregarInspecaoIniciada()
		{
			var dadosInspecao = await EmbLiberadoService.ListarDadosInspecao(
				                    cdOrdemCgt: CdOrdemCgt.Value,
				                    cdEmpresa: FilialLogada.CdEmpresa,
				                    cdFilial: FilialLogada.Codigo,
				                    cdFluxo: FluxoSelecionado?.Codigo ?? 0
			                    );
			// Only the first returned row is used. An empty list sets the record to null.
			DadosInpecao = dadosInspecao.FirstOrDefault();
		}

		private async Task IniciarInspecao()
		{
			try
			{
				if (!CdOrdemCgt.HasValue) return;

				IsProcessing = true;
				// ItensInspecao is null after a search unless finishing had loaded them already. A
				// true result finalizes immediately, without the pending-item check or
				// confirmation that FinalizarInspecao applies.
				var finalizarInspecao = await JALBEREX7203_InspecaoViewModel.Open(CdOrdemCgt.Value, FilialLogada.CdEmpresa, FilialLogada.Codigo, FluxoSelecionado, ItensInspecao);
				if (finalizarInspecao)
				{
					await Finalizar();
				}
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

		private async Task CarregaFluxos()
		{
			var fluxos = await EmbLiberadoService.ListarFluxoInspecao();
			// Only flows with IdStatus 1 are offered.
			FluxosEmbarqueLiberado = fluxos.Where(p => p.IdStatus == 1).ToList();

			if (FluxosEmbarqueLiberado.Count == 1)
				FluxoSelecionado = FluxosEmbarqueLiberado.FirstOrDefault();
		}

		private async Task AbrirInspecao()
		{
			// Creates the inspection record with status 1 and an empty observation.
			await EmbLiberadoService.Salvar(cdEmpresa: FilialLogada.CdEmpresa, cdFilial: FilialLogada.Codigo, cdOrdemCgt: CdOrdemCgt.Value, cdFluxo: FluxoSelecionado?.Codigo ?? 0, idStatus: 1, dsObservacao: "", cdUsuario: UsuarioAtual.CdUsuario);
		}

		private async Task FinalizarInspecao()
		{
			try
			{
				// Validation runs before the confirmation dialog, so a blocked inspection never
				// asks the user.
				await ValidaItensPendentes();

				var confirmar = await DisplayConfirm("Deseja Finalizar a Inspeção ?");
				if (!confirmar) return;

				IsProcessing = true;
				await Finalizar();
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

		private async Task ValidaItensPendentes()
		{
			// The items are reloaded from the service, so the check uses the stored values and not
			// whatever list was held before.
			await CarregaItensInspecaoOC();

			// A mandatory item (IdObrigatorio 1) with a null or empty DsValor blocks finishing.
			if (ItensInspecao.Any(p => p.IdObrigatorio == 1 && string.IsNullOrEmpty(p.DsValor)))
			{
				throw new JALBEREXException("Inspeção com itens de preenchimento obrigatório pendente. Não é possível finalizar !");
			}

			// Each item with IdTipoInspecao 1 needs at least one stored photo. This costs one
			// service call per such item and stops at the first one without photos.
			foreach (var item in ItensInspecao.Where(w => w.IdTipoInspecao == 1))
			{
				var lstFotos = await EmbLiberadoService.ListarFotos(item.CdEmpresa, item.CdFilial, item.CdOrdemCgt, item.CdFluxo, item.CdItem);
				if (lstFotos == null || lstFotos.Count == 0)
				{
					throw new JALBEREXException("Fotografias obrigatórias pendentes. Não é possível finalizar!");
				}
			}

		}

		private async Task CarregaItensInspecaoOC()
		{
			var itens = await EmbLiberadoService.ListarItensInspecao(fluxo: FluxoSelecionado?.Codigo ?? 0, cdEmpresa: FilialLogada.CdEmpresa, cdFilial: FilialLogada.Codigo, cdOrdemCgt: CdOrdemCgt.Value);
			// The loaded list is kept, so a later IniciarInspecao hands these items to the
			// inspection screen.
			ItensInspecao = itens;
			await CarregaValoresItens(EmbLiberadoService, ItensInspecao);
		}

		/// <summary>
		/// Shared with the inspection screen, which loads the items itself when none are handed to it.
		/// </summary>
		internal static async Task CarregaValoresItens(IEmbarqueLiberadoService embLiberadoService, List<ItemInspecaoOC> itens)
		{
			// Only selection-type items (IdSelecao 1) get their option list. The stored DsValor is
			// matched against option descriptions by exact text, and no match leaves
			// ItemValorSelecionado null.
			foreach (var item in itens)
			{
				if (item.IdSelecao == 1)
				{
					item.lstItemValor = await embLiberadoService.ListarValorItens(item.CdItem);

					if (!string.IsNullOrEmpty(item.DsValor))
					{
						item.ItemValorSelecionado = item.lstItemValor.Find(f => f.Descricao == item.DsValor);
					}
				}
			}
		}

		public async Task Finalizar()
		{
			// Saves status 2 with the date from GetDate. The following Pesquisar then finds status
			// 2, skips the start prompt and refreshes DadosInpecao, which turns both guards off.
			await EmbLiberadoService.Salvar(cdEmpresa: FilialLogada.CdEmpresa, cdFilial: FilialLogada.Codigo, cdOrdemCgt: CdOrdemCgt.Value, cdFluxo: FluxoSelecionado?.Codigo ?? 0, idStatus: 2, dsObservacao: string.Empty, cdUsuario: UsuarioAtual.CdUsuario, dtInspecao: await GetDate());
			await Pesquisar();

			DisplayMessageSuccess("Inspeção finalizada");
		}

		#endregion
	}
}
