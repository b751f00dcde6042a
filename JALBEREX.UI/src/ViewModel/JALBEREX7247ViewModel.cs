/*
 * Holds the state and actions behind a screen where employee and group sample entries
 * (amostragens) are recorded for one avaliação, chosen by filial, tipo de corte, tipo de osso,
 * sessão and date. OnShow loads the filiais, and SelecionarFilial synchronizes and then starts a
 * cascade: ListarTipoCorte, ListarTipoOsso and ListarSessoes each clear everything below them
 * before loading their own list, and ListarAvaliacoes finally loads the record through
 * CarregarAvaliacoes. All reads and the first write go to the local service, while Sincronizar
 * alone talks to the remote service, pushing pending local avaliações and refreshing the local
 * store. PermiteAtualizar, Ambiente and the two avaliação lists are shared by every step. When any
 * selection changes, ValidaLancamentoPendente asks about unsaved entries, and the selection is put
 * back if the user declines.
 */
using System;

using System.Collections.Generic;

using System.Collections.ObjectModel;


using System.Drawing;

using System.Linq;

using System.Threading.Tasks;

using System.Windows.Input;

using JALBEREX.Common;

using JALBEREX.Core.Domain.Business;

using JALBEREX.Core.Domain.Entity;

using JALBEREX.Services;



namespace JALBEREX.UI.ViewModel

{
	public class JALBEREX7247ViewModel : BaseViewModel

	{

		/// <summary>
		/// Local store service. Every list and avaliação the screen shows is read from here, and
		/// SalvarAlteracoes writes here before synchronizing.
		/// </summary>
		private readonly IAvaliacaoPremioDesossaLocalService AvalPremioDesossaLocalService =

	DependencyContainer.Get<IAvaliacaoPremioDesossaLocalService>();



		/// <summary>
		/// Remote service, used only inside Sincronizar to push pending avaliações and pull
		/// parameters, reference lists, employees and avaliações.
		/// </summary>
		private readonly IAvaliacaoPremioDesossaService AvalPremioDesossaService =

			DependencyContainer.Get<IAvaliacaoPremioDesossaService>();



		private bool _alteracaoAprovacao;



		public bool AlteracaoAprovacao

		{

			get

			{

				return _alteracaoAprovacao;

			}

			set

			{

				if (_alteracaoAprovacao == value)

				{

					return;

				}

				_alteracaoAprovacao = value;

				RaisePropertyChanged("AlteracaoAprovacao");

			}

		}



		/// <summary>
		/// Starts true. CarregarAvaliacoes turns it off when the avaliação is approved, when the
		/// last sync is too old, or when the date is past the entry limit. It is also handed to the
		/// group-evaluation dialog.
		/// </summary>
		private bool _permiteAtualizar = true;



		public bool PermiteAtualizar

		{

			get

			{

				return _permiteAtualizar;

			}

			set

			{

				if (_permiteAtualizar == value)

				{

					return;

				}

				_permiteAtualizar = value;

				RaisePropertyChanged("PermiteAtualizar");

			}

		}



		/// <summary>
		/// Derived only from Avaliacao being non-null. The Avaliacao setter raises a change for
		/// this name as well, because it has no field of its own.
		/// </summary>
		public bool AvaliacoesCarregadas

		{

			get

			{

				if (Avaliacao == null)

				{

					return false;

				}

				return true;

			}

		}



		/// <summary>
		/// Loaded from Avaliacao.IdConsideraColetiva and recomputed after the group dialog closes.
		/// SalvarAlteracoes copies it onto the saved samples and onto Avaliacao. Every selection
		/// reset sets it back to false.
		/// </summary>
		private bool _considerarColetivas;



		public bool ConsiderarColetivas

		{

			get

			{

				return _considerarColetivas;

			}

			set

			{

				if (_considerarColetivas == value)

				{

					return;

				}

				_considerarColetivas = value;

				RaisePropertyChanged("ConsiderarColetivas");

			}

		}



		/// <summary>
		/// Sincronizar sets this to DarkGreen after a connected sync and to Red when there is no
		/// connection.
		/// </summary>
		private Color _corSincronizacao;



		public Color CorSincronizacao

		{

			get

			{

				return _corSincronizacao;

			}

			set

			{

				if (_corSincronizacao == value)

				{

					return;

				}

				_corSincronizacao = value;

				RaisePropertyChanged("CorSincronizacao");

			}

		}



		private IEnumerable<IFilial> _filiais;



		/// <summary>
		/// The private setter compares with object.Equals, so assigning the same list instance
		/// raises no change.
		/// </summary>
		public IEnumerable<IFilial> Filiais

		{

			get

			{

				return _filiais;

			}

			private set

			{

				if (object.Equals(Filiais, value))

				{

					return;

				}

				_filiais = value;

				RaisePropertyChanged("Filiais");

			}

		}



		private IFilial _filialSelecionada;



		public IFilial FilialSelecionada

		{

			get

			{

				return _filialSelecionada;

			}

			set

			{

				if (object.Equals(_filialSelecionada, value))

				{

					return;

				}

				_filialSelecionada = value;

				RaisePropertyChanged("FilialSelecionada");

			}

		}



		private string _dsDtSincronizacao;



		public string DsDtSincronizacao

		{

			get

			{

				return _dsDtSincronizacao;

			}

			set

			{

				if (string.Equals(_dsDtSincronizacao, value, StringComparison.Ordinal))

				{

					return;

				}

				_dsDtSincronizacao = value;

				RaisePropertyChanged("DsDtSincronizacao");

			}

		}



		/// <summary>
		/// Copied from Ambiente after each Sincronizar. DateTime.MinValue is shown as "Não
		/// Sincronizado". CarregarAvaliacoes measures the age of the sync from this value.
		/// </summary>
		private DateTime _dtSincronizacao;



		public DateTime DtSincronizacao

		{

			get

			{

				return _dtSincronizacao;

			}

			set

			{

				if (DateTime.Equals(_dtSincronizacao, value))

				{

					return;

				}

				_dtSincronizacao = value;

				RaisePropertyChanged("DtSincronizacao");

			}

		}



		private string _dsUsuarioAvaliacao;



		public string DsUsuarioAvaliacao

		{

			get

			{

				return _dsUsuarioAvaliacao;

			}

			set

			{

				if (string.Equals(_dsUsuarioAvaliacao, value, StringComparison.Ordinal))

				{

					return;

				}

				_dsUsuarioAvaliacao = value;

				RaisePropertyChanged("DsUsuarioAvaliacao");

			}

		}



		/// <summary>
		/// Read from the local store at the end of Sincronizar, so it stays null until the first
		/// sync has run. CarregarAvaliacoes and ValidaDtLancamento read its hour and day limits.
		/// </summary>
		private ParametroAmbiente _ambiente;



		public ParametroAmbiente Ambiente

		{

			get

			{

				return _ambiente;

			}

			set

			{

				if (object.Equals(_ambiente, value))

				{

					return;

				}

				_ambiente = value;

				RaisePropertyChanged("Ambiente");

			}

		}



		/// <summary>
		/// The loaded avaliação. The revert paths in the Listar and Selecionar methods read its ids
		/// to restore the previous selection when the user keeps unsaved entries.
		/// </summary>
		private AvaliacaoPremioDesossa _avaliacao;



		public AvaliacaoPremioDesossa Avaliacao

		{

			get

			{

				return _avaliacao;

			}

			set

			{

				if (object.Equals(_avaliacao, value))

				{

					return;

				}

				_avaliacao = value;

				RaisePropertyChanged("AvaliacoesCarregadas");

				RaisePropertyChanged("Avaliacao");

			}

		}



		/// <summary>
		/// The setter compares references, so UpdateList assigns null first to force a refresh of
		/// the same list.
		/// </summary>
		private List<TipoCortePremioDesossa> _lstTipoCorte;



		public List<TipoCortePremioDesossa> LstTipoCorte

		{

			get

			{

				return _lstTipoCorte;

			}

			set

			{

				if (object.Equals(LstTipoCorte, value))

				{

					return;

				}

				_lstTipoCorte = value;

				RaisePropertyChanged("LstTipoCorte");

			}

		}



		private TipoCortePremioDesossa _tipoCorteSelecionado;



		public TipoCortePremioDesossa TipoCorteSelecionado

		{

			get

			{

				return _tipoCorteSelecionado;

			}

			set

			{

				if (object.Equals(_tipoCorteSelecionado, value))

				{

					return;

				}

				_tipoCorteSelecionado = value;

				RaisePropertyChanged("TipoCorteSelecionado");

			}

		}



		private List<TipoOssoPremioDesossa> _lstTipoOsso;



		public List<TipoOssoPremioDesossa> LstTipoOsso

		{

			get

			{

				return _lstTipoOsso;

			}

			set

			{

				if (object.Equals(LstTipoOsso, value))

				{

					return;

				}

				_lstTipoOsso = value;

				RaisePropertyChanged("LstTipoOsso");

			}

		}



		private TipoOssoPremioDesossa _tipoOssoSelecionado;



		public TipoOssoPremioDesossa TipoOssoSelecionado

		{

			get

			{

				return _tipoOssoSelecionado;

			}

			set

			{

				if (object.Equals(_tipoOssoSelecionado, value))

				{

					return;

				}

				_tipoOssoSelecionado = value;

				RaisePropertyChanged("TipoOssoSelecionado");

			}

		}



		private List<SessaoPremioDesossa> _lstSessao;



		public List<SessaoPremioDesossa> LstSessao

		{

			get

			{

				return _lstSessao;

			}

			set

			{

				if (object.Equals(LstSessao, value))

				{

					return;

				}

				_lstSessao = value;

				RaisePropertyChanged("LstSessao");

			}

		}



		private SessaoPremioDesossa _sessaoSelecionada;



		public SessaoPremioDesossa SessaoSelecionada

		{

			get

			{

				return _sessaoSelecionada;

			}

			set

			{

				if (object.Equals(_sessaoSelecionada, value))

				{

					return;

				}

				_sessaoSelecionada = value;

				RaisePropertyChanged("SessaoSelecionada");

			}

		}



		/// <summary>
		/// Built sorted by NmEmpregado when loaded. Being observable, it lets Remove and AddRange
		/// on it notify the view without reassigning the property.
		/// </summary>
		private ObservableCollection<AvaliacaoIndividual> _avaliacoesIndividuais;



		public ObservableCollection<AvaliacaoIndividual> AvaliacoesIndividuais

		{

			get

			{

				return _avaliacoesIndividuais;

			}

			set

			{

				if (object.Equals(AvaliacoesIndividuais, value))

				{

					return;

				}

				_avaliacoesIndividuais = value;

				RaisePropertyChanged("AvaliacoesIndividuais");

			}

		}



		/// <summary>
		/// The entry at index 0 also carries MatSomenteColetivas, which AbrirAvalColetiva,
		/// ConsiderarColetiva and DeixouSomenteColetiva read. The setter also raises
		/// QtMediaColetiva, because that text is derived from this list.
		/// </summary>
		private List<AvaliacaoColetiva> _avaliacoesColetivas;



		public List<AvaliacaoColetiva> AvaliacoesColetivas

		{

			get

			{

				return _avaliacoesColetivas;

			}

			set

			{

				if (object.Equals(AvaliacoesColetivas, value))

				{

					return;

				}

				_avaliacoesColetivas = value;

				RaisePropertyChanged("QtMediaColetiva");

				RaisePropertyChanged("AvaliacoesColetivas");

			}

		}



		/// <summary>
		/// Cleared on every OnShow. Loading, adding employees and saving all read .Value, so they
		/// rely on a date having been chosen first.
		/// </summary>
		private DateTime? _dtAvaliacao;



		public DateTime? DtAvaliacao

		{

			get

			{

				return _dtAvaliacao;

			}

			set

			{

				if (Nullable.Equals(DtAvaliacao, value))

				{

					return;

				}

				_dtAvaliacao = value;

				RaisePropertyChanged("DtAvaliacao");

			}

		}



		/// <summary>
		/// Shows the largest QtMedia among the group evaluations, rounded to 2 places with
		/// decimal's default midpoint-to-even rule (for example 12.346 and 10 give "12.35", while
		/// 12.345 gives "12.34"). If the list is null the result is "0". If every QtMedia is null
		/// or the list is empty, Max yields null and the text is empty.
		/// </summary>
		public string QtMediaColetiva

		{

			get

			{

				if (AvaliacoesColetivas != null)

				{

					decimal? num = AvaliacoesColetivas.Max((AvaliacaoColetiva a) => a.QtMedia);

					if (!num.HasValue)

					{

						return num.ToString();

					}

					return Math.Round(num.Value, 2).ToString();

				}

				return "0";

			}

		}



		private string _dsFiltro = "(-) Filtros";



		public string DsFiltro

		{

			get

			{

				return _dsFiltro;

			}

			set

			{

				if (string.Equals(_dsFiltro, value, StringComparison.Ordinal))

				{

					return;

				}

				_dsFiltro = value;

				RaisePropertyChanged("DsFiltro");

			}

		}



		/// <summary>
		/// Starts expanded. Each real change also rewrites DsFiltro so the "(-)"/"(+)" prefix
		/// follows the state.
		/// </summary>
		private bool _isExpanded = true;



		public bool IsExpanded

		{

			get

			{

				return _isExpanded;

			}

			set

			{

				if (_isExpanded != value)

				{

					_isExpanded = value;

					base.RaisePropertyChanged("IsExpanded");

					switch (_isExpanded)

					{

						case true:

							DsFiltro = "(-) Filtros";

							break;

						default:

							DsFiltro = "(+) Filtros";

							break;

					}

				}

			}

		}



		/// <summary>
		/// Each command getter asks the base class for a command wrapping one of the async methods
		/// below. It does this on every get; no command is stored here.
		/// </summary>
		public ICommand AbrirAvalColetivaCommand

		{

			get

			{

				return base.GetCommand(new Func<Task>(AbrirAvalColetiva));

			}

		}



		public ICommand ListarTipoCorteCommand

		{

			get

			{

				return base.GetCommand(new Func<Task>(ListarTipoCorte));

			}

		}



		public ICommand ListarTipoOssoCommand

		{

			get

			{

				return base.GetCommand(new Func<Task>(ListarTipoOsso));

			}

		}



		public ICommand ListarSessoesCommand

		{

			get

			{

				return base.GetCommand(new Func<Task>(ListarSessoes));

			}

		}



		public ICommand ListarAvaliacoesCommand

		{

			get

			{

				return base.GetCommand(new Func<Task>(ListarAvaliacoes));

			}

		}



		public ICommand SalvarAlteracoesCommand

		{

			get

			{

				return base.GetCommand(new Func<Task>(SalvarAlteracoes));

			}

		}



		public ICommand SincronizarCommand

		{

			get

			{

				return base.GetCommand(new Func<Task>(Sincronizar));

			}

		}



		public ICommand SelecionarFilialCommand

		{

			get

			{

				return base.GetCommand(new Func<Task>(SelecionarFilial));

			}

		}



		public ICommand AdicionarEmprestadoCommand

		{

			get

			{

				return base.GetCommand(new Func<Task>(AdicionarEmprestado));

			}

		}



		public ICommand RemoveEmpregadoEmprestadoCommand

		{

			get

			{

				// The bound parameter is cast to AvaliacaoIndividual. A null parameter passes
				// through the cast and is ignored by RemoveEmpregadoEmprestado.
				return base.GetCommand(new Func<object, Task>((object AvaliacoesIndividuais) => RemoveEmpregadoEmprestado((AvaliacaoIndividual)AvaliacoesIndividuais)));

			}

		}



		public ICommand SelecionarDataCommand

		{

			get

			{

				return base.GetCommand(new Func<Task>(SelecionarData));

			}

		}



		/// <summary>
		/// Lets the view close right away unless some individual or group sample still has IdLibera
		/// set with QtAmostra above zero. SalvarAlteracoes clears IdLibera on the samples it
		/// stamps, so these are entries not yet saved. Otherwise the user's Sim/Não answer decides.
		/// The rule is the same as in ValidaLancamentoPendente.
		/// </summary>
		public override async Task<bool> CanExitViewModel()

		{

			if ((AvaliacoesIndividuais == null || !AvaliacoesIndividuais.Any((AvaliacaoIndividual w) => w.AmostragensIndividuais.Any((AmostragemIndividual a) =>

			{

				if (a.IdLibera)

				{

					return a.QtAmostra > 0;

				}

				return false;

			}))) && (AvaliacoesColetivas == null || !AvaliacoesColetivas.Any((AvaliacaoColetiva w) => w.AmostragensColetivas.Any((AmostragemColetiva a) =>

			{

				if (a.IdLibera)

				{

					return a.QtAmostra > 0;

				}

				return false;

			}))))

			{

				return true;

			}

			bool result = await BaseViewModel.DisplayAlert("Atenção", "Existem lançamentos não salvos. Deseja sair sem salvar?", "Sim", "Não");

			return result;

		}



		public override async Task OnShow()

		{

			try

			{

				base.IsProcessing = true;

				await base.OnShow();

				// Filiais with Codigo 555 are left out of the choices.
				Filiais = (from a in base.UsuarioAtual.Filiais

						   where a.Codigo != 555

						   select a).ToList();

				// With exactly one filial it is selected and loaded at once, which also runs a
				// sync and the tipo de corte listing.
				if (Filiais.Count() == 1)

				{

					FilialSelecionada = Filiais.FirstOrDefault();

					await SelecionarFilial();

				}

				DsUsuarioAvaliacao = base.UsuarioAtual.CdUsuario + " - " + base.UsuarioAtual.NmUsuario;

				DtAvaliacao = null;

			}

			catch (Exception ex)

			{

				BaseViewModel.DisplayError(ex);

			}

			finally

			{

				base.IsProcessing = false;

			}

		}



		/// <summary>
		/// Opens the group-evaluation dialog for the current selection. It then reapplies the
		/// group-only employees to the individual list, and refreshes whichever lists the dialog
		/// may have changed.
		/// </summary>
		private async Task AbrirAvalColetiva()

		{

			try

			{

				base.IsProcessing = true;

				// Throws on a missing tipo de corte, osso, sessão or date. That guarantees the
				// DtAvaliacao.Value passed below.
				ValidarAbrirAvaliacao();

				// The dialog receives a copy of the individual list, so it cannot add to or remove
				// from the bound collection.
				List<AvaliacaoIndividual> empIndividuais = new List<AvaliacaoIndividual>(AvaliacoesIndividuais);

				Result<List<AvaliacaoColetiva>> result = await JALBEREX7247_AvaliacaoColViewModel.Open(AvaliacoesColetivas, TipoCorteSelecionado, TipoOssoSelecionado, SessaoSelecionada, empIndividuais, DtAvaliacao.Value, base.UsuarioAtual, PermiteAtualizar, alteracaoGestor: false);

				// Recomputed from the first group entry: a null MatSomenteColetivas gives null >
				// 0, which is false. Indexing [0] throws when AvaliacoesColetivas is empty.
				ConsiderarColetivas = AvaliacoesColetivas[0].MatSomenteColetivas?.Count > 0;

				// Runs when group-only employees exist now, or when some employee is still flagged
				// as group-only but is no longer listed. ConsiderarColetiva sets or clears those
				// employees' first sample, and UpdateList rebinds the individual list.
				if (ConsiderarColetivas || AvaliacoesIndividuais.Any(DeixouSomenteColetiva))

				{

					ConsiderarColetiva(ativa: true);

					UpdateList(AvaliacoesIndividuais.ToList());

				}

				if (result.Success)

				{

					UpdateList(AvaliacoesColetivas);

				}

			}

			catch (Exception ex)

			{

				BaseViewModel.DisplayError(ex);

			}

			finally

			{

				base.IsProcessing = false;

			}

		}



		/// <summary>
		/// The top of the selection cascade. It clears every dependent list, selection and loaded
		/// avaliação before loading the tipos de corte for the selected filial. On failure it
		/// clears the tipo de corte list and selection too.
		/// </summary>
		public async Task ListarTipoCorte()

		{

			try

			{

				base.IsProcessing = true;

				LstTipoOsso = null;

				TipoOssoSelecionado = null;

				LstSessao = null;

				SessaoSelecionada = null;

				Avaliacao = null;

				AvaliacoesColetivas = null;

				AvaliacoesIndividuais = null;

				ConsiderarColetivas = false;

				await CarregarTipoCorte();

			}

			catch (Exception ex)

			{

				LstTipoCorte = null;

				TipoCorteSelecionado = null;

				BaseViewModel.DisplayError(ex);

			}

			finally

			{

				base.IsProcessing = false;

			}

		}



		private async Task CarregarTipoCorte()

		{

			// Reads FilialSelecionada without a check, so a filial must be selected first. The
			// extra arguments are passed as they stand.
			List<TipoCortePremioDesossa> list = await AvalPremioDesossaLocalService.ListarTipoCorteLocal(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, base.UsuarioAtual, null, false, 1);

			LstTipoCorte = list;

			List<TipoCortePremioDesossa> lstTipoCorte = LstTipoCorte;

			// Sorted by IdTipoCorte. Assigning a new list raises a second change for the property.
			LstTipoCorte = ((lstTipoCorte == null) ? null : lstTipoCorte.OrderBy((TipoCortePremioDesossa x) => x.IdTipoCorte).ToList());

		}



		/// <summary>
		/// Runs when the tipo de corte changes. It loads the tipos de osso for TipoCorteSelecionado
		/// after clearing sessões and the loaded avaliação.
		/// </summary>
		public async Task ListarTipoOsso()

		{

			try

			{

				base.IsProcessing = true;

				// A false result means the user chose to keep unsaved entries. The tipo de corte
				// is then set back to the one of the loaded Avaliacao, and nothing is reloaded.
				if (!(await ValidaLancamentoPendente()))

				{

					TipoCorteSelecionado = Enumerable.Where(LstTipoCorte, (TipoCortePremioDesossa w) => w.IdTipoCorte == Avaliacao.IdTipoCorte).FirstOrDefault();

					return;

				}

				LstSessao = null;

				SessaoSelecionada = null;

				Avaliacao = null;

				AvaliacoesColetivas = null;

				AvaliacoesIndividuais = null;

				ConsiderarColetivas = false;

				await CarregarTipoOsso();

			}

			catch (Exception ex)

			{

				LstTipoOsso = null;

				TipoOssoSelecionado = null;

				BaseViewModel.DisplayError(ex);

			}

			finally

			{

				base.IsProcessing = false;

			}

		}



		private async Task CarregarTipoOsso()

		{

			List<TipoOssoPremioDesossa> list = await AvalPremioDesossaLocalService.ListarTipoOssoLocal(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, TipoCorteSelecionado.IdTipoCorte);

			LstTipoOsso = list;

			List<TipoOssoPremioDesossa> lstTipoOsso = LstTipoOsso;

			LstTipoOsso = ((lstTipoOsso == null) ? null : lstTipoOsso.OrderBy((TipoOssoPremioDesossa x) => x.IdTipoOsso).ToList());

		}



		/// <summary>
		/// Loads the avaliação for the chosen sessão. Unlike the other listings it clears nothing
		/// up front, since CarregarAvaliacoes replaces both lists.
		/// </summary>
		public async Task ListarAvaliacoes()

		{

			try

			{

				base.IsProcessing = true;

				if (!(await ValidaLancamentoPendente()))

				{

					// Puts the sessão back to that of the loaded Avaliacao when the user keeps
					// unsaved entries.
					SessaoSelecionada = Enumerable.Where(LstSessao, (SessaoPremioDesossa w) => w.IdSessao == Avaliacao.IdSessao).FirstOrDefault();

					return;

				}

				await CarregarAvaliacoes();

			}

			catch (Exception ex)

			{

				AvaliacoesIndividuais = null;

				BaseViewModel.DisplayError(ex);

			}

			finally

			{

				base.IsProcessing = false;

			}

		}



		/// <summary>
		/// Fetches the avaliação that matches the current filial, corte, osso, sessão and date from
		/// the local store. It then decides whether editing is allowed and publishes the individual
		/// and group lists.
		/// </summary>
		private async Task CarregarAvaliacoes()

		{

			if (!DtAvaliacao.HasValue)

			{

				throw new JALBEREXException("Selecione a data da avaliação");

			}

			// Only a lookup key is built here; the description fields are copied along with the
			// ids.
			AvaliacaoPremioDesossa avaliacaoPremioDesossa = new AvaliacaoPremioDesossa

			{

				CdEmpresa = FilialSelecionada.CdEmpresa,

				CdFilial = FilialSelecionada.Codigo,

				IdTipoCorte = TipoCorteSelecionado.IdTipoCorte,

				DsTipoCorte = TipoCorteSelecionado.DsTipoCorte,

				IdTipoOsso = TipoOssoSelecionado.IdTipoOsso,

				DsTipoOsso = TipoOssoSelecionado.DsTipoOsso,

				IdSessao = SessaoSelecionada.IdSessao,

				DsSessao = SessaoSelecionada.DsSessao,

				DtAvaliacao = DtAvaliacao.Value

			};

			Avaliacao = await AvalPremioDesossaLocalService.Obter(avaliacaoPremioDesossa);

			ConsiderarColetivas = Avaliacao.IdConsideraColetiva;

			// An IdAprovada of 1 locks editing. The checks below can only turn editing off, never
			// back on.
			PermiteAtualizar = Avaliacao.IdAprovada != 1;

			DateTime now = DateTime.Now;

			TimeSpan timeSpan = now - DtSincronizacao;

			// The hours are truncated toward zero. With a limit of 24, a sync 25.9 hours ago
			// counts as 25 and locks editing, while 24.9 hours counts as 24 and does not. A
			// never-synced DtSincronizacao of MinValue always exceeds the limit.
			if ((int)timeSpan.TotalHours > Ambiente.QtHorasSincronizacaoMinima)

			{

				PermiteAtualizar = false;

				BaseViewModel.DisplayAlert($"É necessário sincronizar os dados após {Ambiente.QtHorasSincronizacaoMinima}h da ultima sincronização");

			}

			// The date check runs after the sync check, so either check alone can leave
			// PermiteAtualizar false.
			ValidaDtLancamento();

			AvaliacoesIndividuais = new ObservableCollection<AvaliacaoIndividual>(from o in Avaliacao.AvaliacaoIndividual

																				  orderby o.NmEmpregado

																				  select o);

			// The group list is taken directly from Avaliacao. Edits to it are therefore edits to
			// the loaded record, which SalvarAlteracoes assigns back anyway.
			AvaliacoesColetivas = Avaliacao.AvaliacaoColetiva;

		}



		/// <summary>
		/// Runs when the tipo de osso changes. It clears the loaded avaliação and loads the sessões
		/// for TipoOssoSelecionado, sorted by IdSessao.
		/// </summary>
		public async Task ListarSessoes()

		{

			try

			{

				base.IsProcessing = true;

				if (!(await ValidaLancamentoPendente()))

				{

					// Restores the tipo de osso of the loaded Avaliacao when the user keeps
					// unsaved entries.
					TipoOssoSelecionado = Enumerable.Where(LstTipoOsso, (TipoOssoPremioDesossa w) => w.IdTipoOsso == Avaliacao.IdTipoOsso).FirstOrDefault();

					return;

				}

				Avaliacao = null;

				AvaliacoesColetivas = null;

				AvaliacoesIndividuais = null;

				ConsiderarColetivas = false;

				await CarregarSessoes();

			}

			catch (Exception ex)

			{

				LstSessao = null;

				SessaoSelecionada = null;

				BaseViewModel.DisplayError(ex);

			}

			finally

			{

				base.IsProcessing = false;

			}

		}



		private async Task CarregarSessoes()

		{

			List<SessaoPremioDesossa> list = await AvalPremioDesossaLocalService.ListarSessaoLocal(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, TipoOssoSelecionado.IdTipoOsso, null, false, base.UsuarioAtual, 1);

			LstSessao = ((list == null) ? null : list.OrderBy((SessaoPremioDesossa x) => x.IdSessao).ToList());

		}



		/// <summary>
		/// Blocks removal when any of the employee's samples has IdLibera cleared and QtAmostra
		/// above zero, which is a sample already stamped by a save. Unsaved samples do not block.
		/// </summary>
		public void ValidaRemoverEmprestado(AvaliacaoIndividual avaliacao)

		{

			if (avaliacao.AmostragensIndividuais.Any((AmostragemIndividual w) =>

			{

				if (!w.IdLibera)

				{

					return w.QtAmostra > 0;

				}

				return false;

			}))

			{

				throw new JALBEREXException("O Empregado possui amostragens coletadas, não é possível remover");

			}

		}



		/// <summary>
		/// Compares whole elapsed days, truncated, against Ambiente.QtDiasLimiteLcto. With a limit
		/// of 3, a date 3.8 days ago counts as 3 and stays editable. A future date gives a negative
		/// span and never locks. DtAvaliacao must have a value.
		/// </summary>
		public void ValidaDtLancamento()

		{

			TimeSpan timeSpan = DateTime.Now - DtAvaliacao.Value;

			if ((int)timeSpan.TotalDays > Ambiente.QtDiasLimiteLcto)

			{

				PermiteAtualizar = false;

				BaseViewModel.DisplayAlert("Limite de dias para lançamento excedido para essa data");

			}

		}



		public void ValidarAbrirAvaliacao()

		{

			if (TipoCorteSelecionado == null)

			{

				throw new JALBEREXException("Família não selecionada");

			}

			if (TipoOssoSelecionado == null)

			{

				throw new JALBEREXException("Tipo de osso não selecionado");

			}

			if (SessaoSelecionada == null)

			{

				throw new JALBEREXException("Sessão não selecionada");

			}

			if (!DtAvaliacao.HasValue)

			{

				throw new JALBEREXException("Data de avaliação não informada");

			}

		}



		/// <summary>
		/// Rejects the whole batch if any incoming employee has any sample with QtAmostra above
		/// zero, whatever its IdLibera. It then asks the local service about each employee in turn
		/// and throws on the first one it reports.
		/// </summary>
		public async Task ValidarAddEmprestado(List<AvaliacaoIndividual> empregados)

		{

			if (empregados.Where((AvaliacaoIndividual a) => Enumerable.Any(a.AmostragensIndividuais, (AmostragemIndividual b) =>

			{

				return b.QtAmostra > 0;

			})).ToList()

				.Count > 0)

			{

				throw new JALBEREXException("Existem empregados com lançamentos para hoje em sua seção de origem");

			}

			foreach (AvaliacaoIndividual item in empregados)

			{

				if (await AvalPremioDesossaLocalService.ValidarEmprestado(item))

				{

					throw new JALBEREXException("O Empregado " + item.NmEmpregado + " já está como empregado emprestado em outra seção");

				}

			}

		}



		/// <summary>
		/// Returns true when it is fine to discard the current entries: there are no unsaved ones,
		/// or the user answered Sim. The Listar and Selecionar methods revert the selection on
		/// false.
		/// </summary>
		public async Task<bool> ValidaLancamentoPendente()

		{

			if ((AvaliacoesIndividuais == null || !AvaliacoesIndividuais.Any((AvaliacaoIndividual w) => w.AmostragensIndividuais.Any((AmostragemIndividual a) =>

			{

				if (a.IdLibera)

				{

					return a.QtAmostra > 0;

				}

				return false;

			}))) && (AvaliacoesColetivas == null || !AvaliacoesColetivas.Any((AvaliacaoColetiva w) => w.AmostragensColetivas.Any((AmostragemColetiva a) =>

			{

				if (a.IdLibera)

				{

					return a.QtAmostra > 0;

				}

				return false;

			}))))

			{

				return true;

			}

			bool result = await BaseViewModel.DisplayAlert("Atenção", "Existem lançamentos não salvos. Deseja sair sem salvar?", "Sim", "Não");

			return result;

		}



		/// <summary>
		/// Lets the user pick employees from other sections and adds them to the current avaliação
		/// as emprestados.
		/// </summary>
		public async Task AdicionarEmprestado()

		{

			try

			{

				base.IsProcessing = true;

				// The dialog is limited to the selected filial and sessão and to the current date.
				// The other filters are left open.
				Result<List<AvaliacaoIndividual>> result = await JALBEREX7247_ColabEmprestadoViewModel.Open(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, null, null, SessaoSelecionada, null, null, DtAvaliacao, habilitaFiltros: true);

				if (result.Success)

				{

					// Employees whose CdMtEmpregado is already in the list are dropped. If the
					// dialog returned 3 and one is already present, 2 remain and a warning is
					// shown.
					List<AvaliacaoIndividual> elementosFiltrados = (from item in result.Data

																	where !AvaliacoesIndividuais.Any((AvaliacaoIndividual avaliacao) => avaliacao.CdMtEmpregado == item.CdMtEmpregado)

																	select item).ToList();

					if (elementosFiltrados.Count != result.Data.Count)

					{

						BaseViewModel.DisplayAlert("Um ou mais empregados já constam na lista de avaliação");

					}

					// Stamps each new entry with the current date, corte, osso and sessão, and
					// marks it as emprestado before validating and storing it.
					elementosFiltrados.ForEach(delegate (AvaliacaoIndividual item)

					{

						item.IdEmprestado = true;

						item.DtAvaliacao = DtAvaliacao.Value;

						item.IdTipoCorte = TipoCorteSelecionado.IdTipoCorte;

						item.DsTipoCorte = TipoCorteSelecionado.DsTipoCorte;

						item.IdTipoOsso = TipoOssoSelecionado.IdTipoOsso;

						item.DsTipoOsso = TipoOssoSelecionado.DsTipoOsso;

						item.IdSessao = SessaoSelecionada.IdSessao;

						item.DsSessao = SessaoSelecionada.DsSessao;

					});

					// Validation runs before anything is persisted. If it throws, neither the
					// local store nor the bound list changes.
					await ValidarAddEmprestado(elementosFiltrados);

					await AvalPremioDesossaLocalService.AdicionarEmprestado(elementosFiltrados);

					AvaliacoesIndividuais.AddRange(elementosFiltrados);

					// UpdateList only looks at the argument's type and rebinds
					// AvaliacoesIndividuais itself. The sorted list built here is not what ends up
					// bound.
					UpdateList((from o in AvaliacoesIndividuais

								orderby o.NmEmpregado

								select o).ToList());

				}

			}

			catch (Exception ex)

			{

				BaseViewModel.DisplayError(ex);

			}

			finally

			{

				base.IsProcessing = false;

			}

		}



		/// <summary>
		/// Removes an emprestado employee after checking for saved samples and asking for
		/// confirmation. The local store is changed first, then the bound collection.
		/// </summary>
		private async Task RemoveEmpregadoEmprestado(AvaliacaoIndividual avaliacao)

		{

			try

			{

				if (avaliacao == null)

				{

					return;

				}

				if (avaliacao.AmostragensIndividuais.Any((AmostragemIndividual w) =>

				{

					if (!w.IdLibera)

					{

						return w.QtAmostra > 0;

					}

					return false;

				}))

				{

					throw new JALBEREXException("O Empregado possui amostragens coletadas, não é possível remover");

				}

				if (await BaseViewModel.DisplayConfirm("Confirma a exclusão do empregado?"))

				{

					await AvalPremioDesossaLocalService.RemoverEmprestado(avaliacao);

					AvaliacoesIndividuais.Remove(avaliacao);

				}

			}

			catch (Exception ex)

			{

				BaseViewModel.DisplayError(ex);

			}

		}



		/// <summary>
		/// Validates the entries, stamps every sample to be stored with its context, the user and
		/// the time, writes the avaliação locally and then synchronizes.
		/// </summary>
		public async Task SalvarAlteracoes()

		{

			try

			{

				base.IsProcessing = true;

				// The lower bound is checked on every individual sample, including already saved
				// ones. A null QtAmostra compares as false and passes.
				if (AvaliacoesIndividuais.Any((AvaliacaoIndividual w) => w.AmostragensIndividuais.Any((AmostragemIndividual a) =>

				{

					return a.QtAmostra < 1;

				})))

				{

					throw new JALBEREXException("Formato de lançamento inválido, não é possível coletar amostra com menos de 1 grama");

				}

				// The upper bound of 999 applies to both lists. The group list is only checked
				// when no individual sample exceeds it.
				if (AvaliacoesIndividuais.Any((AvaliacaoIndividual w) => w.AmostragensIndividuais.Any((AmostragemIndividual a) =>

				{

					return a.QtAmostra > 999;

				})) || AvaliacoesColetivas.Any((AvaliacaoColetiva w) => w.AmostragensColetivas.Any((AmostragemColetiva a) =>

				{

					return a.QtAmostra > 999;

				})))

				{

					throw new JALBEREXException("Valor máximo de coleta(999) atingido, revise os lançamentos");

				}

				foreach (AvaliacaoIndividual avaliacaoIndividual in AvaliacoesIndividuais)

				{

					avaliacaoIndividual.DtAvaliacao = DtAvaliacao.Value;

					// An employee marked IdNaoPagar has the first sample forced to not-pay and
					// absent, which also lets that sample pass the stamping filter below even with
					// no quantity.
					if (avaliacaoIndividual.IdNaoPagar)

					{

						avaliacaoIndividual.AmostragensIndividuais[0].IdNaoPagar = true;

						avaliacaoIndividual.AmostragensIndividuais[0].IdPresenca = false;

					}

					// Only open samples with a quantity, or marked not-pay, are stamped. Stamping
					// clears IdLibera, so afterwards they no longer count as pending.
					foreach (AmostragemIndividual amostragemIndividual in avaliacaoIndividual.AmostragensIndividuais.Where(delegate (AmostragemIndividual w)

					{

						if (w.IdLibera)

						{

							return w.QtAmostra > 0 || w.IdNaoPagar;

						}

						return false;

					}))

					{

						amostragemIndividual.CdEmpresa = avaliacaoIndividual.CdEmpresa;

						amostragemIndividual.CdFilial = avaliacaoIndividual.CdFilial;

						amostragemIndividual.IdTipoCorte = avaliacaoIndividual.IdTipoCorte;

						amostragemIndividual.DsTipoCorte = avaliacaoIndividual.DsTipoCorte;

						amostragemIndividual.IdTipoOsso = avaliacaoIndividual.IdTipoOsso;

						amostragemIndividual.DsTipoOsso = avaliacaoIndividual.DsTipoOsso;

						amostragemIndividual.IdSessao = avaliacaoIndividual.IdSessao;

						amostragemIndividual.DsSessao = avaliacaoIndividual.DsSessao;

						amostragemIndividual.IdUsuarioLcto = base.UsuarioAtual.CdUsuario;

						amostragemIndividual.NmUsuarioLcto = base.UsuarioAtual.NmUsuario;

						amostragemIndividual.DtLancamento = DateTime.Now;

						amostragemIndividual.IdLibera = false;

						amostragemIndividual.DtAvaliacao = DtAvaliacao.Value;

						// A not-pay sample never counts toward the group evaluation, whatever
						// ConsiderarColetivas says.
						amostragemIndividual.IdConsideraColetiva = !amostragemIndividual.IdNaoPagar && ConsiderarColetivas;

					}

				}

				// Group samples with a quantity take their context from Avaliacao rather than from
				// their parent entry, and take SequenciaAvaliacao from the parent's Sequencia.
				foreach (AvaliacaoColetiva avaliacaoColetiva in AvaliacoesColetivas)

				{

					foreach (AmostragemColetiva amostragemColetiva in avaliacaoColetiva.AmostragensColetivas.Where(delegate (AmostragemColetiva w)

					{

						return w.QtAmostra > 0;

					}))

					{

						amostragemColetiva.CdEmpresa = Avaliacao.CdEmpresa;

						amostragemColetiva.CdFilial = Avaliacao.CdFilial;

						amostragemColetiva.SequenciaAvaliacao = avaliacaoColetiva.Sequencia;

						amostragemColetiva.IdTipoCorte = Avaliacao.IdTipoCorte;

						amostragemColetiva.DsTipoCorte = Avaliacao.DsTipoCorte;

						amostragemColetiva.IdTipoOsso = Avaliacao.IdTipoOsso;

						amostragemColetiva.DsTipoOsso = Avaliacao.DsTipoOsso;

						amostragemColetiva.IdSessao = Avaliacao.IdSessao;

						amostragemColetiva.DsSessao = Avaliacao.DsSessao;

						// The user and time stamp, and the clearing of IdLibera and
						// IdAlteraGestor, happen only while the parent entry still has an open
						// sample with a quantity.
						if (avaliacaoColetiva.AmostragensColetivas.Any(delegate (AmostragemColetiva a)

						{

							if (a.IdLibera)

							{

								return a.QtAmostra > 0;

							}

							return false;

						}))

						{

							amostragemColetiva.IdUsuarioLcto = base.UsuarioAtual.CdUsuario;

							amostragemColetiva.NmUsuarioLcto = base.UsuarioAtual.NmUsuario;

							amostragemColetiva.DtLancamento = DateTime.Now;

							amostragemColetiva.IdLibera = false;

							amostragemColetiva.IdAlteraGestor = false;

						}

						amostragemColetiva.DtAvaliacao = DtAvaliacao.Value;

						amostragemColetiva.IdConsideraColetiva = ConsiderarColetivas;

					}

				}

				Avaliacao.AvaliacaoIndividual = AvaliacoesIndividuais;

				Avaliacao.AvaliacaoColetiva = AvaliacoesColetivas;

				// IdIntegracao is reset to 0 on every save before the local write.
				Avaliacao.IdIntegracao = 0;

				Avaliacao.IdConsideraColetiva = ConsiderarColetivas;

				await AvalPremioDesossaLocalService.AtualizarAvaliacaoPremioDesossa(Avaliacao);

				// Sincronizar catches its own errors and reloads the avaliação. The success
				// message therefore follows once the local write has completed.
				await Sincronizar();

				BaseViewModel.DisplayMessageSuccess("Operação realizada com sucesso.");

			}

			catch (Exception ex)

			{

				BaseViewModel.DisplayError(ex);

			}

			finally

			{

				base.IsProcessing = false;

			}

		}



		/// <summary>
		/// Runs when the filial changes. It clears every list, syncs that filial and restarts the
		/// cascade with ListarTipoCorte.
		/// </summary>
		public async Task SelecionarFilial()

		{

			try

			{

				base.IsProcessing = true;

				if (!(await ValidaLancamentoPendente()))

				{

					// When the user keeps unsaved entries, the filial that matches the loaded
					// Avaliacao's company and filial codes is selected again.
					FilialSelecionada = Enumerable.Where(Filiais, (IFilial w) => w.CdEmpresa == Avaliacao.CdEmpresa && w.Codigo == Avaliacao.CdFilial).FirstOrDefault();

					return;

				}

				LstTipoOsso = null;

				LstTipoCorte = null;

				LstSessao = null;

				Avaliacao = null;

				AvaliacoesColetivas = null;

				AvaliacoesIndividuais = null;

				// Sincronizar and ListarTipoCorte each set and clear IsProcessing themselves.
				await Sincronizar();

				await ListarTipoCorte();

			}

			catch (Exception ex)

			{

				BaseViewModel.DisplayError(ex);

			}

			finally

			{

				base.IsProcessing = false;

			}

		}



		/// <summary>
		/// Updates the first sample of each individual to follow the group-only list. The ativa
		/// argument only sets IdPresenca on the employees being applied.
		/// </summary>
		public void ConsiderarColetiva(bool ativa)

		{

			try

			{

				base.IsProcessing = true;

				// The highest group QtMedia becomes the quantity copied into each group-only
				// employee's first sample.
				decimal? value = AvaliacoesColetivas.Max((AvaliacaoColetiva m) => m.QtMedia);

				// Employees still flagged as group-only but no longer in MatSomenteColetivas get
				// their first sample emptied and unflagged.
				foreach (AvaliacaoIndividual item in AvaliacoesIndividuais.Where(DeixouSomenteColetiva))

				{

					item.IdConsideraColetiva = false;

					item.AmostragensIndividuais[0].QtAmostra = null;

					item.AmostragensIndividuais[0].IdPresenca = false;

					item.AmostragensIndividuais[0].IdUsuarioLcto = null;

					item.AmostragensIndividuais[0].DtLancamento = DateTime.Now;

					item.AmostragensIndividuais[0].IdConsideraColetiva = false;

				}

				// Matches employees whose CdMtEmpregado appears in the first group entry's
				// MatSomenteColetivas, and fills their first sample as present with the group
				// value and the current user.
				foreach (AvaliacaoIndividual avaliacaoIndividual in AvaliacoesIndividuais.Where((AvaliacaoIndividual w) => w.CdMtEmpregado == Enumerable.FirstOrDefault(AvaliacoesColetivas[0].MatSomenteColetivas.Where((string a) => a == w.CdMtEmpregado))))

				{

					avaliacaoIndividual.IdConsideraColetiva = true;

					avaliacaoIndividual.AmostragensIndividuais[0].QtAmostra = value;

					avaliacaoIndividual.AmostragensIndividuais[0].IdPresenca = ativa;

					avaliacaoIndividual.AmostragensIndividuais[0].IdUsuarioLcto = base.UsuarioAtual.CdUsuario;

					avaliacaoIndividual.AmostragensIndividuais[0].DtLancamento = DateTime.Now;

					avaliacaoIndividual.AmostragensIndividuais[0].IdConsideraColetiva = true;

				}

			}

			catch (Exception ex)

			{

				BaseViewModel.DisplayError(ex);

			}

			finally

			{

				base.IsProcessing = false;

			}

		}



		/// <summary>
		/// Runs when the date changes. It is ignored while IsFirstShow is set.
		/// </summary>
		public async Task SelecionarData()

		{

			try

			{

				base.IsProcessing = true;

				if (!base.IsFirstShow)

				{

					if (!(await ValidaLancamentoPendente()))

					{

						// Keeping unsaved entries puts the date back to the loaded Avaliacao's.
						DtAvaliacao = Avaliacao.DtAvaliacao;

						return;

					}

					// The date-limit warning is shown before the cascade reloads from the tipo de
					// corte level.
					ValidaDtLancamento();

					await ListarTipoCorte();

				}

			}

			catch (Exception ex)

			{

				BaseViewModel.DisplayError(ex);

			}

			finally

			{

				base.IsProcessing = false;

			}

		}



		/// <summary>
		/// Forces the view to re-read one of the bound lists by setting the property to null and
		/// back. The setters compare references, so reassigning the same instance alone would raise
		/// nothing. The argument only selects the branch by its type. Types not listed here do
		/// nothing.
		/// </summary>
		public void UpdateList<T>(List<T> list)

		{

			try

			{

				base.IsProcessing = true;

				Type typeFromHandle = typeof(List<T>);

				if (typeFromHandle == typeof(List<AvaliacaoIndividual>))

				{

					ObservableCollection<AvaliacaoIndividual> avaliacoesIndividuais = AvaliacoesIndividuais;

					AvaliacoesIndividuais = null;

					AvaliacoesIndividuais = avaliacoesIndividuais;

				}

				else if (typeFromHandle == typeof(List<AvaliacaoColetiva>))

				{

					List<AvaliacaoColetiva> avaliacoesColetivas = AvaliacoesColetivas;

					AvaliacoesColetivas = null;

					AvaliacoesColetivas = avaliacoesColetivas;

				}

				else if (typeFromHandle == typeof(List<TipoCortePremioDesossa>))

				{

					List<TipoCortePremioDesossa> lstTipoCorte = LstTipoCorte;

					LstTipoCorte = null;

					LstTipoCorte = lstTipoCorte;

				}

				else if (typeFromHandle == typeof(List<TipoOssoPremioDesossa>))

				{

					List<TipoOssoPremioDesossa> lstTipoOsso = LstTipoOsso;

					LstTipoOsso = null;

					LstTipoOsso = lstTipoOsso;

				}

			}

			catch (Exception ex)

			{

				BaseViewModel.DisplayError(ex);

			}

			finally

			{

				base.IsProcessing = false;

			}

		}



		/// <summary>
		/// Synchronizes when connected: it pushes local avaliações, pulls parameters and reference
		/// lists, and rebuilds the local store for the selected filial. It always rereads Ambiente
		/// from the local store and reloads or clears the current avaliação.
		/// </summary>
		public async Task Sincronizar()

		{

			try

			{

				base.IsProcessing = true;

				if (new Conectivity().IsConnected())

				{

					// The matrícula is looked up once and kept on the current user, because the
					// liberation list below needs it.
					if (base.UsuarioAtual.CdMatricula == null)

					{

						base.UsuarioAtual.CdMatricula = await AvalPremioDesossaService.ConsultaMatricula(base.UsuarioAtual.CdUsuario);

					}

					// Local avaliações for the filial are sent before anything is pulled, so the
					// refresh of the local store below comes after the upload.
					List<AvaliacaoPremioDesossa> list = await AvalPremioDesossaLocalService.ListarAvaliacoes(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo);

					if (list.Count > 0)

					{

						await AvalPremioDesossaService.AtualizarAvaliacaoPremioDesossa(list);

					}

					ParametroAmbiente parametroPremio = await AvalPremioDesossaService.BuscarParametroPremio(base.CdProgramaAtual);

					List<TipoCortePremioDesossa> lstTipoCorte = await AvalPremioDesossaService.ListarTipoCorte(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo);

					List<TipoOssoPremioDesossa> lstTipoOsso = await AvalPremioDesossaService.ListarTipoOsso(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo);

					List<SessaoPremioDesossa> lstSessao = await AvalPremioDesossaService.ListarSessao(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo);

					List<LiberacaoUsuarioPremioDesossa> lstUsuarioLiberacao = await AvalPremioDesossaService.ListarLiberacaoUsuario(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, base.UsuarioAtual.CdUsuario, base.UsuarioAtual.CdMatricula, base.CdProgramaAtual);

					List<AvaliacaoIndividual> lstColaboradores = await AvalPremioDesossaService.ListarEmpregados(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, base.UsuarioAtual.CdUsuario);

					List<AvaliacaoPremioDesossa> avaliacoes = await AvalPremioDesossaService.ListarAvaliacoes(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, base.UsuarioAtual.CdUsuario);

					// All downloaded pieces are handed to the local store in a single call, after
					// every remote read has succeeded.
					await AvalPremioDesossaLocalService.AtualizaDadosBaseLocal(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, base.CdProgramaAtual, lstTipoCorte, lstTipoOsso, lstSessao, lstColaboradores, avaliacoes, lstUsuarioLiberacao, parametroPremio);

					CorSincronizacao = Color.DarkGreen;

				}

				else

				{

					CorSincronizacao = Color.Red;

				}

				// This read runs even offline, so Ambiente and the last sync date come from
				// whatever the local store already holds.
				Ambiente = await AvalPremioDesossaLocalService.BuscarParametroPremio(FilialSelecionada.CdEmpresa, FilialSelecionada.Codigo, base.CdProgramaAtual);

				DtSincronizacao = Ambiente.DtSincronizacao;

				if (DtSincronizacao != DateTime.MinValue)

				{

					DsDtSincronizacao = DtSincronizacao.ToString();

				}

				else

				{

					DsDtSincronizacao = "Não Sincronizado";

				}

				// The avaliação is reloaded only if it belongs to the filial that was just synced.
				// Otherwise the lists are cleared so nothing from another filial stays bound.
				if (AvaliacoesCarregadas && Avaliacao.CdEmpresa == FilialSelecionada.CdEmpresa && Avaliacao.CdFilial == FilialSelecionada.Codigo)

				{

					await CarregarAvaliacoes();

				}

				else

				{

					Avaliacao = null;

					AvaliacoesColetivas = null;

					AvaliacoesIndividuais = null;

				}

			}

			catch (Exception ex)

			{

				BaseViewModel.DisplayError(ex);

			}

			finally

			{

				base.IsProcessing = false;

			}

		}



		/// <summary>
		/// Returns true for an employee still flagged as group-only whose CdMtEmpregado is no
		/// longer in the first group entry's MatSomenteColetivas. Employees without the flag always
		/// return false.
		/// </summary>
		private bool DeixouSomenteColetiva(AvaliacaoIndividual w)

		{

			if (w.IdConsideraColetiva)

			{

				AvaliacaoColetiva avaliacaoColetiva = AvaliacoesColetivas[0];

				// A null first entry counts as "not found", which returns true. Indexing [0]
				// throws when AvaliacoesColetivas is empty.
				return ((avaliacaoColetiva == null) ? null : Enumerable.FirstOrDefault(avaliacaoColetiva.MatSomenteColetivas.Where((string a) => a == w?.CdMtEmpregado))) == null;

			}

			return false;

		}

	}

}
