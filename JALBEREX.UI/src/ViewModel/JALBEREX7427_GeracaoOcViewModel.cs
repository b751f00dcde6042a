/*
 * A detail screen for a single GeracaoOC, reached through the static Open. Open sets Ordem, CriaOc
 * and the toolbar flag before the page is pushed. On the first show it starts a blank order in
 * create mode, or reloads the order from the service by SeqOC. It then loads the user's Atualizar
 * permission, the OC type list and the embark/disembark options. Actions such as create, save,
 * reopen, finalize, cancel and pallet scanning first run the same validations on the order, the
 * platform and the permission for the selected type. They then call IGeracaoOcService and reload
 * the order. Scanner input arrives through OnReadBarCode and runs LerCBCommand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;

namespace JALBEREX.UI.ViewModel
{
	public class JALBEREX7427_GeracaoOcViewModel : BaseViewModel, IBarCodeReader
	{
		#region [ Services ]

		private readonly IGeracaoOcService GeracaoOcService = DependencyContainer.Get<IGeracaoOcService>();

		#endregion [ Services ]

		#region [ Attributes ]

		private string _CodigoBarras;
		/// <summary>
		/// Starts as an empty entity; Open usually replaces it before the first show.
		/// </summary>
		private GeracaoOC _Ordem = new GeracaoOC();
		private ObservableCollection<RefCodes> _ListaTipo;
		private bool _CriaOc;
		private bool _HabilitaToolBarsItem;
		private List<string> _OpcoesGeracaoOc;
		private string _OpcaoOcSelecionada;
		private RefCodes _TipoSelecionado;
		/// <summary>
		/// Filled by CarregarPermissoes and read by ValidarPermissoes when the selected type code
		/// is "C".
		/// </summary>
		private bool _PermissaoTipoCarregamento;

		#endregion [ Attributes ]

		#region [ Properties ]

		public string CodigoBarras
		{
			get => _CodigoBarras;
			set
			{
				if (string.Equals(_CodigoBarras, value, StringComparison.Ordinal))
					return;

				_CodigoBarras = value;
				RaisePropertyChanged("CodigoBarras");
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
				// HabilitaSelecaoTipo mirrors CriaOc, so it is announced here; the type picker is
				// enabled only while creating.
				RaisePropertyChanged("HabilitaSelecaoTipo");
				RaisePropertyChanged("CriaOc");
			}
		}

		public bool HabilitaToolBarsItem
		{
			get => _HabilitaToolBarsItem;
			set
			{
				if (_HabilitaToolBarsItem == value)
					return;

				_HabilitaToolBarsItem = value;
				RaisePropertyChanged("HabilitaToolBarsItem");
			}
		}

		public bool HabilitaSelecaoTipo => CriaOc;

		private bool PermissaoTipoCarregamento
		{
			get => _PermissaoTipoCarregamento;
			set
			{
				if (_PermissaoTipoCarregamento == value)
					return;

				_PermissaoTipoCarregamento = value;
				RaisePropertyChanged("ValidarTipoCommand");
				RaisePropertyChanged("PermissaoTipoCarregamento");
			}
		}

		public GeracaoOC Ordem
		{
			get => _Ordem;
			set
			{
				if (Equals(_Ordem, value))
					return;

				_Ordem = value;
				RaisePropertyChanged("Ordem");
			}
		}

		public ObservableCollection<RefCodes> ListaTipo
		{
			get => _ListaTipo;
			set
			{
				if (Equals(ListaTipo, value))
					return;

				_ListaTipo = value;
				RaisePropertyChanged("LimparCommand");
				RaisePropertyChanged("ListaTipo");
			}
		}

		public RefCodes TipoSelecionado
		{
			get => _TipoSelecionado;
			set
			{
				if (Equals(_TipoSelecionado, value))
					return;

				_TipoSelecionado = value;
				RaisePropertyChanged("ValidarTipoCommand");
				RaisePropertyChanged("TipoSelecionado");
			}
		}

		public List<string> OpcoesGeracaoOc
		{
			get => _OpcoesGeracaoOc;
			set
			{
				if (Equals(OpcoesGeracaoOc, value))
					return;

				_OpcoesGeracaoOc = value;
				RaisePropertyChanged("LimparCommand");
				RaisePropertyChanged("OpcoesGeracaoOc");
			}
		}

		public string OpcaoOcSelecionada
		{
			get => _OpcaoOcSelecionada;
			set
			{
				if (string.Equals(_OpcaoOcSelecionada, value, StringComparison.Ordinal))
					return;

				_OpcaoOcSelecionada = value;
				RaisePropertyChanged("OpcaoOcSelecionada");
			}
		}

		#endregion [ Properties ]

		#region [ Commands ]

		public ICommand CriarOCCommand => this.GetCommand(CriarOC);

		public ICommand ValidarTipoCommand => this.GetCommand(ValidarTipo);

		public ICommand LimparCommand => this.GetCommand(Limpar);

		public ICommand SalvarOCCommand => this.GetCommand(SalvarOc);

		public ICommand ReabrirOCCommand => this.GetCommand(ReabrirOc);

		public ICommand FinalizarGeracaoOCCommand => this.GetCommand(FinalizarGeracaoOC);

		public ICommand CancelarGeracaoOCCommand => this.GetCommand(CancelarGeracaoOC);

		public ICommand LerCBCommand => this.GetCommand(ProcessarCodigoBarras);

		#endregion [ Commands ]

		#region [ Methods ]

		public async override Task OnShow()
		{
			await base.OnShow();

			try
			{
				IsProcessing = true;

				if (IsFirstShow)
				{
					// In create mode any incoming order is replaced with a new entity. In edit
					// mode Ordem must already be set, because its SeqOC is read and the order is
					// then replaced by the service copy.
					if (CriaOc)
						Ordem = new GeracaoOC();
					else
						await ConsultarOrdem(Ordem.SeqOC);

					await CarregarPermissoes();
					// Runs after the order is loaded, because CarregarTipo preselects the type
					// that matches Ordem.Tipo.
					await CarregarTipo();
					await CarregarOpcoesGeracaoOc();

					// Raised again even though the value did not change, since the setter skips
					// notification when the value is equal.
					RaisePropertyChanged("CriaOc");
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

		public void OnReadBarCode(string data)
		{
			CodigoBarras = data;
			// Runs ProcessarCodigoBarras with the scanned text already stored in CodigoBarras.
			LerCBCommand.Execute(null);
		}

		public async Task CarregarOpcoesGeracaoOc()
		{
			OpcoesGeracaoOc = Enum.GetNames(typeof(OpcaoGeracaoOc)).ToList();
			OpcaoOcSelecionada = OpcoesGeracaoOc.FirstOrDefault();

			await Task.CompletedTask;
		}

		public async Task CarregarPermissoes()
		{
			// Asks the user service whether the current user may perform the Atualizar action in
			// this program for the logged branch.
			var atualizarTipoCarregamento = await DependencyContainer.Get<IUsuarioService>().VerificarPermissaoAcao(FilialLogada.CdEmpresa, FilialLogada.Codigo, JALBEREXContext.ProcessoGerencial, CdProgramaAtual, UsuarioAtual.CdUsuario, Acoes.Atualizar.ToString());

			PermissaoTipoCarregamento = atualizarTipoCarregamento;
		}

		public async Task CriarOC()
		{
			try
			{
				IsProcessing = true;

				// The type must be chosen first. Ordem may be null here after Limpar, so a new
				// entity is created before it is filled.
				ValidarTipoOC();

				if (Ordem == null)
					Ordem = new GeracaoOC();

				AtualizarOrdem();

				var ordemId = await GeracaoOcService.InserirGeracaoOC(Ordem);

				// Reloads the order by the id returned from the insert, then switches the screen
				// to edit mode and enables the toolbar.
				await ConsultarOrdem(ordemId);

				CriaOc = false;
				RaisePropertyChanged("CriaOc");
				HabilitaToolBarsItem = true;

				BaseViewModel.DisplayMessageSuccess();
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

		public async Task ConsultarOrdem(int seqOc)
		{
			try
			{
				IsProcessing = true;

				// Errors are caught inside this method, so callers continue after a failed reload,
				// and Ordem keeps its previous value in that case.
				Ordem = await GeracaoOcService.ObterGeracaoOC(FilialLogada.CdEmpresa, FilialLogada.Codigo, seqOc);
				RaisePropertyChanged("Ordem");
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

		public async Task ReabrirOc()
		{
			try
			{
				IsProcessing = true;
				ValidarOrdemSelecionada();
				ValidarPlataforma();
				ValidarPermissoes();

				// Reopening needs DsSituacao "Finalizada" and type code "C" or "E"; anything else
				// throws, and DisplayError shows that message. Declining the confirmation does
				// nothing.
				if (Ordem.DsSituacao == "Finalizada" && (TipoSelecionado.LowValue == "C" || TipoSelecionado.LowValue == "E"))
				{
					if (await DisplayConfirm("Reabrir OC Finalizada?"))
					{
						await GeracaoOcService.ReabrirOCFinalizada(Ordem.CdEmpresa, Ordem.CdFilial, Ordem.SeqOC, UsuarioAtual.CdUsuario);
						await ConsultarOrdem(Ordem.SeqOC);

						DisplayMessageSuccess();
					}
				}
				else
					throw new JALBEREXException("OC NÃO TIPO CARREGAMENTO OU FINALIZADA");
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

		public async Task FinalizarGeracaoOC()
		{
			try
			{
				IsProcessing = true;
				ValidarOrdemSelecionada();
				ValidarPlataforma();
				ValidarPermissoes();

				// Declining the confirmation goes to the else branch, which throws, so a refusal
				// is shown through DisplayError.
				if (await DisplayConfirm("Confirma a finalização da OC?"))
				{
					await GeracaoOcService.FinalizarGeracaoOC(Ordem.CdEmpresa, Ordem.CdFilial, Ordem.SeqOC, UsuarioAtual.CdUsuario);
					await ConsultarOrdem(Ordem.SeqOC);

					DisplayMessageSuccess();
				}
				else
					throw new JALBEREXException("OC NÃO TIPO CARREGAMENTO OU FINALIZADA");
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

		public async Task CancelarGeracaoOC()
		{
			try
			{
				IsProcessing = true;
				ValidarOrdemSelecionada();
				ValidarPlataforma();
				ValidarPermissoes();

				if (await DisplayConfirm("Confirma o cancelamento da OC?"))
				{
					// Unlike finalization, cancellation also sends the platform code and the
					// current program.
					await GeracaoOcService.CancelarGeracaoOC(Ordem.CdEmpresa, Ordem.CdFilial, Ordem.SeqOC, PlataformaAtual.Codigo, CdProgramaAtual, UsuarioAtual.CdUsuario);
					await ConsultarOrdem(Ordem.SeqOC);

					DisplayMessageSuccess();
				}
				else
					throw new JALBEREXException("OC NÃO TIPO CARREGAMENTO OU FINALIZADA");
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

		public void Limpar()
		{
			try
			{
				// Returns the screen to create mode with no order; CriarOC builds a new entity
				// when it next runs.
				Ordem = null;
				// After CarregTipo's ordering this is the "Selecione..." placeholder, so
				// ValidarTipoOC rejects it until a real type is chosen.
				TipoSelecionado = ListaTipo.FirstOrDefault();
				OpcaoOcSelecionada = OpcoesGeracaoOc.FirstOrDefault();
				HabilitaToolBarsItem = false;
				CriaOc = true;
				CodigoBarras = null;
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

		public async Task ProcessarCodigoBarras()
		{
			try
			{
				IsProcessing = true;
				// An empty scan is rejected before any validation or service call.
				if (string.IsNullOrEmpty(CodigoBarras))
					throw new JALBEREXException("Palete não informado.");

				ValidarOrdemSelecionada();
				ValidarPlataforma();
				ValidarPermissoes();

				// The Embarque option embarks the pallet, using the storage position, the type
				// code and the print-volume flag. Any other option disembarks it.
				if (EnumConvert.ToEnum<OpcaoGeracaoOc>(OpcaoOcSelecionada) == OpcaoGeracaoOc.Embarque)
					await GeracaoOcService.EmbarcarPaleteGeracaoOC(Ordem.CdEmpresa, Ordem.CdFilial, Ordem.SeqOC, CodigoBarras, PlataformaAtual.CdPosicaoEstocagem, PlataformaAtual.Codigo, TipoSelecionado.LowValue, PlataformaAtual.IdImprimirVolume, CdProgramaAtual, UsuarioAtual.CdUsuario);
				else
					await GeracaoOcService.DesembarcarPaleteGeracaoOC(Ordem.CdEmpresa, Ordem.CdFilial, Ordem.SeqOC, CodigoBarras, PlataformaAtual.Codigo, CdProgramaAtual, UsuarioAtual.CdUsuario);

				BaseViewModel.DisplayMessageSuccess();
			}

			catch (Exception ex)
			{ CodigoBarras = null; await DisplayErrorBlock(ex); }
			finally
			{
				CodigoBarras = null;
				IsProcessing = false;
			}
		}

		public async Task SalvarOc()
		{
			try
			{
				// Runs the same validations as a pallet scan, except that it checks the type
				// instead of the order, and then sends Ordem as it stands.
				ValidarTipoOC();
				ValidarPlataforma();
				ValidarPermissoes();

				await GeracaoOcService.AtualizarGeracaoOC(Ordem);

				BaseViewModel.DisplayMessageSuccess();
			}

			catch (Exception ex)
			{ await DisplayErrorBlock(ex); }
			finally
			{
				IsProcessing = false;
			}
		}

		public static async Task Open(GeracaoOC ordem, bool criarOc)
		{
			var viewModel = NavigationService.GetViewModel<JALBEREX7427_GeracaoOcViewModel>();
			// All state is set before PushAsync, so OnShow sees the right mode; the toolbar is
			// enabled only for an existing order.
			viewModel.Ordem = ordem;
			viewModel.CriaOc = criarOc;
			viewModel.HabilitaToolBarsItem = !criarOc;
			await NavigationService.PushAsync(viewModel);
		}

		private async Task Carregar()
		{
			if (Ordem == null)
				return;

			AtualizarOrdem();

			await Task.CompletedTask;
		}

		private void AtualizarOrdem()
		{
			Ordem.CdEmpresa = FilialLogada.CdEmpresa;
			Ordem.CdFilial = FilialLogada.Codigo;
			// Requires a non-null TipoSelecionado; with the placeholder selected, Tipo becomes
			// null.
			Ordem.Tipo = TipoSelecionado.LowValue;
			Ordem.Usuario = UsuarioAtual.CdUsuario;
		}

		private async Task CarregarTipo()
		{
			// A placeholder with a null LowValue is added to the list. Ordering by LowValue with
			// the default string comparer puts null first, so the placeholder becomes the first
			// item.
			var refCodes = await DependencyContainer.Get<IRefCodesService>().Listar("SCF_OC.ID_TIPO") as List<RefCodes>;
			refCodes.Add(new RefCodes() { LowValue = null, Abbreviation = "Selecione..." });

			ListaTipo = new ObservableCollection<RefCodes>();
			ListaTipo.AddRange(refCodes.OrderBy(o => o.LowValue).ToList());

			// An order whose Tipo is null matches the placeholder, since null equals null. A Tipo
			// not in the list gives a null selection.
			TipoSelecionado = Ordem == null ? ListaTipo.FirstOrDefault() : ListaTipo.Where(w => w.LowValue == Ordem.Tipo).FirstOrDefault();
		}

		private void ValidarTipoOC()
		{
			if (string.IsNullOrEmpty(TipoSelecionado.LowValue))
				throw new JALBEREXException("Informe o tipo da OC.");
		}

		private void ValidarPlataforma()
		{
			// Type "T" requires IdEnderecar to be true and DsLocalizacao to match "PUSHING
			// INTERNO" after ToUpper. For example, "Pushing Interno" passes, while an empty
			// location fails.
			if (TipoSelecionado.LowValue == "T")
			{
				if (!PlataformaAtual.IdEnderecar || string.IsNullOrEmpty(PlataformaAtual.DsLocalizacao) || PlataformaAtual.DsLocalizacao.ToUpper() != "PUSHING INTERNO")
					throw new JALBEREXException($"Plataforma [{PlataformaAtual.Descricao}] não permite transferência interna.");
			}
		}

		private void ValidarPermissoes()
		{
			// Only type "C" is checked against PermissaoTipoCarregamento; every other type passes.
			if (TipoSelecionado.LowValue == "C")
				if (!PermissaoTipoCarregamento)
					throw new JALBEREXException("Usuário sem permissão.");
		}

		private void ValidarTipo()
		{
			try
			{
				// Runs when the type changes and only shows the error; the selection itself is
				// kept.
				ValidarPlataforma();
				ValidarPermissoes();
			}
			catch (Exception ex)
			{
				BaseViewModel.DisplayError(ex);
			}
		}

		public void ValidarOrdemSelecionada()
		{
			if (Ordem == null)
				throw new JALBEREXException("Ordem não informada.");
		}

		private void ValidarPermissaoEmbarquePalete(Palete palete)
		{
			// Throws only when the branch's IdEmbarquePalete is 0 and the pallet's type is
			// TipoPaleteEnum.Palete.
			if (FilialLogada.IdEmbarquePalete == 0 && palete.Tipo == TipoPaleteEnum.Palete)
				throw new JALBEREXException("Filial não autorizada a embarcar por palete");
		}

		#endregion [ Methods ]
	}
}
