/*
 * Drives a modal screen where an NNC report for a receiving inspection is filled in and sent. Open
 * stores the inspection, its lots and the branch on the view model, pushes it as a modal and turns
 * a null response into an error result. On the first show, CarregarInspecaoNNC fetches the
 * existing report or keeps the blank one. It then loads the dependent pick lists through the
 * service, restores the selections from the report with fallbacks to the inspection, and writes
 * the description for a new report. The user builds problem/deviation pairs and photo or PDF
 * attachments in in-memory lists, and EnviarInvestigacao validates them, copies them into the
 * report, sends it and reloads. Lists are changed in place and then set to null and back, because
 * the equality-guarded setters would otherwise raise no change notification.
 */
using JALBEREX.Common;
using JALBEREX.Controls;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// View model for the NNC screen, opened only through the static Open method, which sets the
    /// inspection keys before the page is shown.
    /// </summary>
    public class JALBEREX7233_InspecaoNNCViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once per instance and used for every service call here, except the language
        /// list, which resolves IRefCodesService on each call.
        /// </summary>
        private readonly IInspecaoRecebimentoService InspRecebimentoService = DependencyContainer.Get<IInspecaoRecebimentoService>();

        private IFilial filialSelecionada;
        /// <summary>
        /// Every setter in this class returns early when the new value equals the old one, so
        /// assigning the same list instance again raises no notification. Methods below set such
        /// lists to null and back to force one. The branch is read by CarregarCategorias for the
        /// company and branch code, and cast to Filial when the report is sent.
        /// </summary>
        public IFilial FilialSelecionada
        {
            get { return filialSelecionada; }
            set
            {
                if (object.Equals(this.filialSelecionada, value)) { return; }
                this.filialSelecionada = value;
                this.RaisePropertyChanged(nameof(FilialSelecionada));
            }
        }

        /// <summary>
        /// The inspection passed to Open. Most fallback values, such as supplier, process, business
        /// and lots, are read from it when the report has none.
        /// </summary>
        private InspecaoRecebimento inspecaoRecebimentoSelecionada = new InspecaoRecebimento();
        public InspecaoRecebimento InspecaoRecebimentoSelecionada
        {
            get { return inspecaoRecebimentoSelecionada; }
            set
            {
                if (object.Equals(this.inspecaoRecebimentoSelecionada, value)) { return; }
                this.inspecaoRecebimentoSelecionada = value;
                this.RaisePropertyChanged(nameof(InspecaoRecebimentoSelecionada));
            }
        }

        /// <summary>
        /// The report that is edited and sent. It starts blank with Inspecao set by Open, and
        /// CarregarInspecaoNNC replaces it with the service copy when one is fetched.
        /// </summary>
        private InspecaoNNC inspecaoRecebimentoNNC = new InspecaoNNC();
        public InspecaoNNC InspecaoRecebimentoNNC
        {
            get { return inspecaoRecebimentoNNC; }
            set
            {
                if (object.Equals(this.inspecaoRecebimentoNNC, value)) { return; }
                this.inspecaoRecebimentoNNC = value;
                this.RaisePropertyChanged(nameof(InspecaoRecebimentoNNC));
            }
        }

        /// <summary>
        /// Business list loaded by CarregarNegocios, sorted by CdNegocio. It is null when the
        /// service returns null or the load fails.
        /// </summary>
        private List<InspecaoNegocio> negocios;
        public List<InspecaoNegocio> Negocios
        {
            get { return negocios; }
            set
            {
                if (object.Equals(this.Negocios, value)) { return; }
                this.negocios = value;
                this.RaisePropertyChanged(nameof(Negocios));
            }
        }

        /// <summary>
        /// Chosen business. It is restored from the report's CdNegocio, or else the inspection's,
        /// and is required by Validacoes.
        /// </summary>
        private InspecaoNegocio negocioSelecionado;
        public InspecaoNegocio NegocioSelecionado
        {
            get { return negocioSelecionado; }
            set
            {
                if (object.Equals(this.negocioSelecionado, value)) { return; }
                this.negocioSelecionado = value;
                this.RaisePropertyChanged(nameof(NegocioSelecionado));
            }
        }

        /// <summary>
        /// Dispositions for the inspection's process, sorted by CdTipoDisposicao. They are reloaded
        /// on every show.
        /// </summary>
        private List<DisposicaoNNC> listaDisposicoes;
        public List<DisposicaoNNC> ListaDisposicoes
        {
            get { return listaDisposicoes; }
            set
            {
                if (object.Equals(this.ListaDisposicoes, value)) { return; }
                this.listaDisposicoes = value;
                this.RaisePropertyChanged(nameof(ListaDisposicoes));
            }
        }

        /// <summary>
        /// Chosen disposition. It is restored only when the report already has CdDisposicao, and
        /// Validacoes rejects a null value.
        /// </summary>
        private DisposicaoNNC disposicaoSelecionada;
        public DisposicaoNNC DisposicaoSelecionada
        {
            get { return disposicaoSelecionada; }
            set
            {
                if (object.Equals(this.disposicaoSelecionada, value)) { return; }
                this.disposicaoSelecionada = value;
                this.RaisePropertyChanged(nameof(DisposicaoSelecionada));
            }
        }

        /// <summary>
        /// Problem choices for the report's process, filled by ListarProblemas during
        /// CarregarInspecaoNNC.
        /// </summary>
        private List<ProblemaNNC> listaProblemas;
        public List<ProblemaNNC> ListaProblemas
        {
            get { return listaProblemas; }
            set
            {
                if (object.Equals(this.ListaProblemas, value)) { return; }
                this.listaProblemas = value;
                this.RaisePropertyChanged(nameof(ListaProblemas));
            }
        }

        /// <summary>
        /// The problem being edited. AdicionaProblema adds this very object to ProblemasAdicionados
        /// and then replaces it with a new empty one.
        /// </summary>
        private ProblemaNNC problemaSelecionado;
        public ProblemaNNC ProblemaSelecionado
        {
            get { return problemaSelecionado; }
            set
            {
                if (object.Equals(this.problemaSelecionado, value)) { return; }
                this.problemaSelecionado = value;
                this.RaisePropertyChanged(nameof(ProblemaSelecionado));
            }
        }

        /// <summary>
        /// Deviations for the chosen problem, filled by the ListarDesvios command from the process
        /// and ProblemaSelecionado's CdProblema.
        /// </summary>
        private List<DesvioNNC> listaDesvios;
        public List<DesvioNNC> ListaDesvios
        {
            get { return listaDesvios; }
            set
            {
                if (object.Equals(this.ListaDesvios, value)) { return; }
                this.listaDesvios = value;
                this.RaisePropertyChanged(nameof(ListaDesvios));
            }
        }

        /// <summary>
        /// Chosen deviation. ValidaProblema copies it into ProblemaSelecionado before adding, and a
        /// null value blocks the add.
        /// </summary>
        private DesvioNNC desvioSelecionado;
        public DesvioNNC DesvioSelecionado
        {
            get { return desvioSelecionado; }
            set
            {
                if (object.Equals(this.desvioSelecionado, value)) { return; }
                this.desvioSelecionado = value;
                this.RaisePropertyChanged(nameof(DesvioSelecionado));
            }
        }

        /// <summary>
        /// Process list used as categories, sorted by CdProcesso and filtered by the inspection's
        /// item.
        /// </summary>
        private List<InspecaoProcesso> categorias;
        public List<InspecaoProcesso> Categorias
        {
            get { return categorias; }
            set
            {
                if (object.Equals(this.Categorias, value)) { return; }
                this.categorias = value;
                this.RaisePropertyChanged(nameof(Categorias));
            }
        }

        /// <summary>
        /// Chosen category. It is restored from the report's CdProcesso, or else the inspection's,
        /// and is required by Validacoes.
        /// </summary>
        private InspecaoProcesso categoriaSelecionada;
        public InspecaoProcesso CategoriaSelecionada
        {
            get { return categoriaSelecionada; }
            set
            {
                if (object.Equals(this.categoriaSelecionada, value)) { return; }
                this.categoriaSelecionada = value;
                this.RaisePropertyChanged(nameof(CategoriaSelecionada));
            }
        }

        private List<ProblemaNNC> problemasAdicionados = new List<ProblemaNNC>();
        /// <summary>
        /// Problems shown on screen and sent with the report. The setter also notifies
        /// TamanhoProblemas, because that value is derived from this list's count.
        /// </summary>
        public List<ProblemaNNC> ProblemasAdicionados
        {
            get { return problemasAdicionados; }
            set
            {
                if (object.Equals(this.ProblemasAdicionados, value)) { return; }
                this.problemasAdicionados = value;
                this.RaisePropertyChanged(nameof(TamanhoProblemas));
                this.RaisePropertyChanged(nameof(ProblemasAdicionados));
            }
        }

        private List<RefCodes> idiomas;
        /// <summary>
        /// Language codes from the reference table, sorted by LowValue descending. LowValue is the
        /// code stored in the report's IdIdioma.
        /// </summary>
        public List<RefCodes> Idiomas
        {
            get { return idiomas; }
            set
            {
                if (object.Equals(this.Idiomas, value)) { return; }
                this.idiomas = value;
                this.RaisePropertyChanged(nameof(Idiomas));
            }
        }

        private RefCodes idiomaSelecionado;
        /// <summary>
        /// Chosen language. It defaults to the entry whose LowValue is "P" when the report has no
        /// IdIdioma.
        /// </summary>
        public RefCodes IdiomaSelecionado
        {
            get { return idiomaSelecionado; }
            set
            {
                if (object.Equals(this.idiomaSelecionado, value)) { return; }
                this.idiomaSelecionado = value;
                this.RaisePropertyChanged(nameof(IdiomaSelecionado));
            }
        }

        private List<ContatoNNC> contatos;
        /// <summary>
        /// Supplier contacts for the supplier and establishment in FornecFabricanteSelecionado.
        /// </summary>
        public List<ContatoNNC> Contatos
        {
            get { return contatos; }
            set
            {
                if (object.Equals(this.Contatos, value)) { return; }
                this.contatos = value;
                this.RaisePropertyChanged(nameof(Contatos));
            }
        }

        private ContatoNNC contatoSelecionado;
        /// <summary>
        /// Chosen contact. It supplies the contact type, NrSeq and e-mail sent with the report, and
        /// Validacoes requires it.
        /// </summary>
        public ContatoNNC ContatoSelecionado
        {
            get { return contatoSelecionado; }
            set
            {
                if (object.Equals(this.contatoSelecionado, value)) { return; }
                this.contatoSelecionado = value;
                this.RaisePropertyChanged(nameof(ContatoSelecionado));
            }
        }

        private List<GestorNNC> gestores;
        /// <summary>
        /// Managers for the company, branch and process, loaded by ListarGestores.
        /// </summary>
        public List<GestorNNC> Gestores
        {
            get { return gestores; }
            set
            {
                if (object.Equals(this.Gestores, value)) { return; }
                this.gestores = value;
                this.RaisePropertyChanged(nameof(Gestores));
            }
        }

        private String gestor;
        /// <summary>
        /// Manager names joined with "; " for display. For example, managers A and B give "A; B".
        /// </summary>
        public String Gestor
        {
            get { return gestor; }
            set
            {
                if (String.Equals(this.gestor, value)) { return; }
                this.gestor = value;
                this.RaisePropertyChanged(nameof(Gestor));
            }
        }

        private List<string> tipos;
        /// <summary>
        /// Display names of every TipoNNC value, sorted alphabetically, rebuilt by ListarTipoNNC on
        /// every show.
        /// </summary>
        public List<string> Tipos
        {
            get { return tipos; }
            set
            {
                if (object.Equals(Tipos, value)) { return; }
                this.tipos = value;
                this.RaisePropertyChanged(nameof(Tipos));
            }
        }

        private String tipoSelecionado;
        /// <summary>
        /// Display text of the chosen type. EnviarInvestigacao converts it back with
        /// GetEnumFromDescription, so it must match a display name in Tipos.
        /// </summary>
        public string TipoSelecionado
        {
            get { return tipoSelecionado; }
            set
            {
                if (string.Equals(this.tipoSelecionado, value)) { return; }
                this.tipoSelecionado = value;
                this.RaisePropertyChanged(nameof(TipoSelecionado));
            }
        }

        private List<InspecaoRecebimentoLotes> inspRecebimentoLotes = new List<InspecaoRecebimentoLotes>();
        /// <summary>
        /// Lots passed to Open. They feed the default lot numbers, the earliest production date,
        /// the deviation total and the description text.
        /// </summary>
        public List<InspecaoRecebimentoLotes> InspRecebimentoLotes
        {
            get { return inspRecebimentoLotes; }
            set
            {
                if (object.Equals(this.InspRecebimentoLotes, value)) { return; }
                this.inspRecebimentoLotes = value;
                this.RaisePropertyChanged(nameof(InspRecebimentoLotes));
            }
        }
        /// <summary>
        /// Holds the combined lot values shown on screen. CarregarInspecaoNNC changes its fields in
        /// place and raises the notification itself, and EnviarInvestigacao copies them into the
        /// report.
        /// </summary>
        private InspecaoRecebimentoLotes loteExibicao = new InspecaoRecebimentoLotes();
        public InspecaoRecebimentoLotes LoteExibicao
        {
            get { return loteExibicao; }
            set
            {
                if (object.Equals(this.loteExibicao, value)) { return; }
                this.loteExibicao = value;
                this.RaisePropertyChanged(nameof(LoteExibicao));
            }
        }

        /// <summary>
        /// Supplier used for contacts and sent with the report. Its fields are filled in place from
        /// the manufacturing supplier, or else the plain supplier, of the inspection.
        /// </summary>
        private InspecaoFabricante fornecFabricanteSelecionado = new InspecaoFabricante();
        public InspecaoFabricante FornecFabricanteSelecionado
        {
            get { return fornecFabricanteSelecionado; }
            set
            {
                if (object.Equals(this.fornecFabricanteSelecionado, value)) { return; }
                this.fornecFabricanteSelecionado = value;
                this.RaisePropertyChanged(nameof(FornecFabricanteSelecionado));
            }
        }

        private Decimal? qtItemRecebido;
        /// <summary>
        /// Sum of QtItemRecebido over the inspection's lots. It stays null when the inspection has
        /// no Lotes list.
        /// </summary>
        public Decimal? QtItemRecebido
        {
            get { return qtItemRecebido; }
            set
            {
                if (Equals(this.QtItemRecebido, value)) { return; }
                this.qtItemRecebido = value;
                this.RaisePropertyChanged(nameof(QtItemRecebido));
            }
        }

        private List<InspecaoRecebimentoAnexos> inspRecebimentoAnexos = new List<InspecaoRecebimentoAnexos>();
        /// <summary>
        /// Attachments of the report. After a load this is the same list instance as the report's
        /// AnexoNNC, so adding or removing here changes the report's list too. The setter also
        /// notifies TamanhoAnexo.
        /// </summary>
        public List<InspecaoRecebimentoAnexos> InspRecebimentoAnexos
        {
            get { return inspRecebimentoAnexos; }
            set
            {
                if (object.Equals(this.InspRecebimentoAnexos, value)) { return; }
                this.inspRecebimentoAnexos = value;
                this.RaisePropertyChanged(nameof(TamanhoAnexo));
                this.RaisePropertyChanged(nameof(InspRecebimentoAnexos));
            }
        }

        private InspecaoRecebimentoAnexos inspRecebimentoAnexoSelecionado = new InspecaoRecebimentoAnexos();
        /// <summary>
        /// The attachment being prepared. AdicionaAnexo fills it, adds it to the list and then
        /// replaces it with a new empty one.
        /// </summary>
        public InspecaoRecebimentoAnexos InspRecebimentoAnexoSelecionado
        {
            get { return inspRecebimentoAnexoSelecionado; }
            set
            {
                if (object.Equals(this.inspRecebimentoAnexoSelecionado, value)) { return; }
                this.inspRecebimentoAnexoSelecionado = value;
                this.RaisePropertyChanged(nameof(InspRecebimentoAnexoSelecionado));
            }
        }

        private String photoPath;
        /// <summary>
        /// Path and bytes of a picked or captured image waiting to be added. FotoByte holds the
        /// resized bytes when the image came from the file picker.
        /// </summary>
        public String PhotoPath
        {
            get { return photoPath; }
            set
            {
                if (string.Equals(this.photoPath, value)) { return; }
                this.photoPath = value;
                this.RaisePropertyChanged(nameof(PhotoPath));
            }
        }

        private Byte[] fotoByte;
        public Byte[] FotoByte
        {
            get { return fotoByte; }
            set
            {
                if (object.Equals(this.fotoByte, value)) { return; }
                this.fotoByte = value;
                this.RaisePropertyChanged(nameof(FotoByte));
            }
        }

        private String pdfPath;
        /// <summary>
        /// Path and bytes of a picked PDF waiting to be added. IsImage is false while a PDF is the
        /// pending file.
        /// </summary>
        public String PdfPath
        {
            get { return pdfPath; }
            set
            {
                if (string.Equals(this.pdfPath, value)) { return; }
                this.pdfPath = value;
                this.RaisePropertyChanged(nameof(PdfPath));
            }
        }

        private Byte[] pdfBytes;
        public Byte[] PdfBytes
        {
            get { return pdfBytes; }
            set
            {
                if (object.Equals(this.PdfBytes, value)) { return; }
                this.pdfBytes = value;
                this.RaisePropertyChanged(nameof(PdfBytes));
            }
        }

        private bool isImage = true;
        /// <summary>
        /// Chooses whether AdicionaAnexo and AbrirFoto use the image pair or the PDF pair of
        /// pending fields. It is set by the last capture or pick.
        /// </summary>
        public bool IsImage
        {
            get { return isImage; }
            set
            {
                if (isImage == value) return;
                isImage = value;
                RaisePropertyChanged(nameof(IsImage));
            }
        }

        private String nomeArquivoPdf;
        public String NomeArquivoPdf
        {
            get { return nomeArquivoPdf; }
            set
            {
                if (string.Equals(this.nomeArquivoPdf, value)) { return; }
                this.nomeArquivoPdf = value;
                this.RaisePropertyChanged(nameof(NomeArquivoPdf));
            }
        }

        private bool permiteAtualizar = false;
        /// <summary>
        /// True only when the loaded report's situation is NAO_ENVIADA or RECUSADA. ExcluirFoto
        /// refuses to remove attachments while it is false.
        /// </summary>
        public bool PermiteAtualizar
        {
            get { return permiteAtualizar; }
            set
            {
                if (permiteAtualizar == value) return;
                permiteAtualizar = value;
                RaisePropertyChanged(nameof(PermiteAtualizar));
            }
        }

        /// <summary>
        /// Returns 90 per added problem, or 20 when the list is null or empty, so 3 problems give
        /// 270. It is notified only through the ProblemasAdicionados setter.
        /// </summary>
        public int? TamanhoProblemas
        {
            get { return this.ProblemasAdicionados != null && this.ProblemasAdicionados.Count > 0 ? this.ProblemasAdicionados.Count * 90 : 20; }
        }

        /// <summary>
        /// Same rule as TamanhoProblemas, applied to the attachment count. For example, 2
        /// attachments give 180.
        /// </summary>
        public int? TamanhoAnexo
        {
            get { return this.InspRecebimentoAnexos != null && this.InspRecebimentoAnexos.Count > 0 ? this.InspRecebimentoAnexos.Count * 90 : 20; }
        }

        private int nrSeqInspecao = 0;
        /// <summary>
        /// Inspection key set by Open and passed to ObterNNC together with CdEmpresa and CdFilial.
        /// </summary>
        public int NrSeqInspecao
        {
            get { return nrSeqInspecao; }
            set
            {
                if (nrSeqInspecao == value) return;
                nrSeqInspecao = value;
                RaisePropertyChanged(nameof(NrSeqInspecao));
            }
        }

        private int cdEmpresa = 0;
        /// <summary>
        /// Company of the inspection, set by Open. It is used for the report lookup, the manager
        /// list and new attachments.
        /// </summary>
        public int CdEmpresa
        {
            get { return cdEmpresa; }
            set
            {
                if (cdEmpresa == value) return;
                cdEmpresa = value;
                RaisePropertyChanged(nameof(CdEmpresa));
            }
        }

        private int cdFilial = 0;
        /// <summary>
        /// Branch of the inspection, set by Open. It is used like CdEmpresa.
        /// </summary>
        public int CdFilial
        {
            get { return cdFilial; }
            set
            {
                if (cdFilial == value) return;
                cdFilial = value;
                RaisePropertyChanged(nameof(CdFilial));
            }
        }

        public ICommand AbrirFotoListaCommand
        {
            // The lambda parameter is the command parameter, not the property of the same name. It
            // is cast to an attachment so that its NrSeqAnexo selects the stored file to open.
            get { return GetCommand<object>(async InspecaoRecebimentoSelecionada => await AbrirFoto((InspecaoRecebimentoSelecionada as InspecaoRecebimentoAnexos).NrSeqAnexo)); }
        }

        public ICommand AbrirFotoCommand
        {
            // Passes 0 so that AbrirFoto opens the pending image or PDF instead of a stored
            // attachment.
            get { return GetCommand<object>(async InspecaoRecebimentoSelecionada => await AbrirFoto(0)); }
        }

        public ICommand AbrirCameraCommand
        {
            get { return GetCommand(AbrirCamera); }
        }

        public ICommand ExcluirFotoCommand
        {
            // The command parameter is cast to the attachment to delete.
            get { return GetCommand<object>(async InspecaoRecebimentoSelecionada => await ExcluirFoto((InspecaoRecebimentoSelecionada as InspecaoRecebimentoAnexos))); }
        }

        public ICommand AdicionaProblemaCommand
        {
            get { return GetCommand(AdicionaProblema); }
        }

        public ICommand AdicionaAnexoCommand
        {
            get { return GetCommand(AdicionaAnexo); }
        }

        public ICommand RemoveProblemaCommand
        {
            // The command parameter is cast to the problem to remove.
            get { return GetCommand<object>(async InspecaoRecebimentoSelecionada => await RemoveProblema((InspecaoRecebimentoSelecionada as ProblemaNNC))); }
        }

        public ICommand EnviarInvestigacaoCommand
        {
            get { return GetCommand(EnviarInvestigacao); }
        }

        public ICommand AdicionarArquivoCommand
        {
            get { return GetCommand(AdicionarArquivo); }
        }

        public ICommand ListarDesviosCommand
        {
            get { return GetCommand(ListarDesvios); }
        }

        public ICommand ListarGestoresCommand
        {
            get { return GetCommand(ListarGestores); }
        }

        public ICommand AbreAnexoInspecaoCommand
        {
            get { return GetCommand(AbreAnexoInspecao); }
        }

        /// <summary>
        /// Empty. All state is set by Open and loaded by OnShow.
        /// </summary>
        public JALBEREX7233_InspecaoNNCViewModel()
        {

        }

        /// <summary>
        /// Fills the view model before pushing it, so OnShow already sees the inspection keys. A
        /// null modal response becomes an "Operação cancelada." error result. Any other response is
        /// cast with as, so a response of another type returns null.
        /// </summary>
        public static async Task<Result<InspecaoRecebimento>> Open(InspecaoRecebimento inspecao, List<InspecaoRecebimentoLotes> lotes, Filial FilialSelecionada)
        {
            JALBEREX7233_InspecaoNNCViewModel viewModel = NavigationService.GetViewModel<JALBEREX7233_InspecaoNNCViewModel>();
            viewModel.InspecaoRecebimentoSelecionada = inspecao;
            viewModel.InspRecebimentoLotes = lotes;
            // The blank report is linked to the inspection here. ListarProblemas and
            // ListarGestores fall back to Inspecao.CdProcesso when no report is fetched.
            viewModel.InspecaoRecebimentoNNC.Inspecao = inspecao;
            viewModel.NrSeqInspecao = inspecao.NrSeqInspecao;
            viewModel.CdEmpresa = inspecao.CdEmpresa;
            viewModel.CdFilial = inspecao.CdFilial;
            viewModel.FilialSelecionada = FilialSelecionada;
            Object response = await NavigationService.PushModalAsync(viewModel);
            if (response == null) { return new ErrorResult<InspecaoRecebimento>("Operação cancelada."); }
            return response as Result<InspecaoRecebimento>;
        }

        public override async Task OnShow()
        {
            // The base OnShow runs first; IsFirstShow, read below, is not set in this class.
            await base.OnShow();

            try
            {
                // Each nested Listar call sets IsProcessing back to false in its own finally, so
                // the flag is not held through the whole sequence.
                IsProcessing = true;
                await ListarDisposicoes();
                await ListarTipoNNC();

                if (IsFirstShow)
                {
                    // The report and all dependent lists load only on the first show. Dispositions
                    // and types reload every time, and ListarTipoNNC keeps TipoSelecionado when it
                    // is still listed.
                    await CarregarInspecaoNNC(this.InspecaoRecebimentoSelecionada.NrSeqNNC.HasValue);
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

        /// <summary>
        /// Wraps CarregarCategorias so that a failure clears both the list and the selection and
        /// shows the error, without stopping the caller.
        /// </summary>
        public async Task ListarCategoria()
        {
            try
            {
                IsProcessing = true;
                await CarregarCategorias();
            }
            catch (Exception ex)
            {
                // Both are cleared so that no stale category stays selectable after a failed load.
                this.Categorias = null;
                this.CategoriaSelecionada = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Wraps CarregarDisposicoes with the same clear-on-failure handling. It runs on every
        /// show, before the report is loaded.
        /// </summary>
        public async Task ListarDisposicoes()
        {
            try
            {
                IsProcessing = true;

                await CarregarDisposicoes();
            }
            catch (Exception ex)
            {
                this.ListaDisposicoes = null;
                this.DisposicaoSelecionada = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Wraps CarregarNegocios with the same clear-on-failure handling. A null Negocios then
        /// makes the selection lookup in CarregarInspecaoNNC throw into its catch.
        /// </summary>
        public async Task ListarNegocios()
        {
            try
            {
                IsProcessing = true;

                await CarregarNegocios();
            }
            catch (Exception ex)
            {
                this.Negocios = null;
                this.NegocioSelecionado = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Wraps CarregarIdiomas with the same clear-on-failure handling.
        /// </summary>
        public async Task ListarIdiomas()
        {

            try
            {
                IsProcessing = true;

                await CarregarIdiomas();
            }
            catch (Exception ex)
            {
                this.Idiomas = null;
                this.IdiomaSelecionado = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task ListarTipoNNC()
        {
            // Builds the sorted display names from the enum, so the list does not depend on the
            // service.
            Tipos = Enum.GetValues(typeof(TipoNNC)).Cast<TipoNNC>().Select(e => EnumExtensions.GetDisplay(e)).OrderBy(item => item).ToList();
            // Keeps the current choice when it is still listed, otherwise takes the first name
            // alphabetically. On the first run TipoSelecionado is null, so the first name is
            // chosen.
            TipoSelecionado = Tipos.Contains(TipoSelecionado) ? TipoSelecionado : Tipos.FirstOrDefault();
            await Task.CompletedTask;
        }

        private async Task CarregarCategorias()
        {
            // The third argument is passed as null. A null result throws in OrderBy, and
            // ListarCategoria's catch then clears the categories.
            List<InspecaoProcesso> lstRetorno =  await InspRecebimentoService.ListarProcesso(this.FilialSelecionada.CdEmpresa, this.FilialSelecionada.Codigo, null, this.InspecaoRecebimentoSelecionada.CdItem);
            this.Categorias = lstRetorno.OrderBy(x => x.CdProcesso).ToList();
        }

        private async Task CarregarNegocios()
        {
            List<InspecaoNegocio> lstRetorno = await InspRecebimentoService.ListarNegocio();
            // A null service result leaves Negocios null instead of throwing.
            this.Negocios = lstRetorno != null ? lstRetorno.OrderBy(x => x.CdNegocio).ToList() : null;
        }

        private async Task CarregarDisposicoes()
        {
            // CdProcesso.Value throws when the inspection has no process. ListarDisposicoes
            // catches it and clears the list.
            List<DisposicaoNNC> lstRetorno = await InspRecebimentoService.ListarDisposicoes(this.InspecaoRecebimentoSelecionada.CdProcesso.Value);
            this.ListaDisposicoes = lstRetorno != null ? lstRetorno.OrderBy(x => x.CdTipoDisposicao).ToList() : null;
        }

        private async Task CarregarIdiomas()
        {
            // Reads the reference codes stored under the "JALBEREX7233.ID_IDIOMA" domain.
            IEnumerable<RefCodes> Recupera = await DependencyContainer.Get<IRefCodesService>().Listar("JALBEREX7233.ID_IDIOMA");
            // The as cast gives null when the service returns a sequence that is not a List, and
            // the next line then throws into ListarIdiomas's catch.
            this.Idiomas = Recupera as List<RefCodes>;
            this.Idiomas = this.Idiomas.OrderByDescending(o => o.LowValue).ToList();
            // Sets the default language, which CarregarInspecaoNNC later replaces with the
            // report's language when it has one.
            this.IdiomaSelecionado = this.Idiomas.Where(w => w.LowValue == "P").FirstOrDefault();
        }

        /// <summary>
        /// Loads or reloads the whole screen state. OnShow passes whether the inspection already
        /// has an NNC, and EnviarInvestigacao passes true after sending. Steps run in order because
        /// later ones read earlier results: the report before the process-based lists, the supplier
        /// before contacts, and the lists before the selections. ListarGestores, ListarProblemas
        /// and ListarContatos have no catch of their own, so their failures end the load here.
        /// </summary>
        public async Task CarregarInspecaoNNC(bool carregar = false)
        {

            try
            {
                IsProcessing = true;
                // With no NNC and carregar false, the blank report from Open is kept and the
                // method goes on to fill in the defaults for a new report.
                if (this.InspecaoRecebimentoSelecionada.NrSeqNNC != null || carregar == true)
                {
                    // The fetched report replaces the blank one, so its Inspecao link must be set
                    // again on the next line.
                    this.InspecaoRecebimentoNNC = await InspRecebimentoService.ObterNNC(this.CdEmpresa, this.CdFilial, this.NrSeqInspecao, this.InspecaoRecebimentoSelecionada.NrSeqNNC);
                    this.InspecaoRecebimentoNNC.Inspecao = this.InspecaoRecebimentoSelecionada;
                    // Maps the stored IdTipo to its display name by comparing enum integer values.
                    // When no value matches, the current TipoSelecionado is kept.
                    this.TipoSelecionado = Enum.GetValues(typeof(TipoNNC)).Cast<TipoNNC>().Where(e => (int)e == this.InspecaoRecebimentoNNC.IdTipo).Select(e => EnumExtensions.GetDisplay(e)).FirstOrDefault() ?? this.TipoSelecionado;
                }
                // The manufacturing supplier wins when present, else the plain supplier is used.
                // The code and establishment are chosen independently, so each falls back on its
                // own.
                this.FornecFabricanteSelecionado.CdFornFabricante = this.InspecaoRecebimentoSelecionada != null && this.InspecaoRecebimentoSelecionada?.CdFornecFabricacao != null ? this.InspecaoRecebimentoSelecionada?.CdFornecFabricacao : this.InspecaoRecebimentoSelecionada?.CdFornecedor;
                this.FornecFabricanteSelecionado.CdEstabFornFabricante = this.InspecaoRecebimentoSelecionada != null && this.InspecaoRecebimentoSelecionada?.CdEstabFornecFabricacao != null ? this.InspecaoRecebimentoSelecionada?.CdEstabFornecFabricacao : this.InspecaoRecebimentoSelecionada?.CdEstabFornecedor;
                this.FornecFabricanteSelecionado.NmFornecFabricante = this.InspecaoRecebimentoSelecionada?.NmFornecFabr != null ? this.InspecaoRecebimentoSelecionada?.NmFornecFabr : this.InspecaoRecebimentoSelecionada?.NmFornecedor;
                // These lists must load after FornecFabricanteSelecionado and the report are set.
                // ListarContatos reads the supplier, and ListarGestores and ListarProblemas read
                // the report's process.
                await ListarNegocios();
                await ListarCategoria();
                await ListarIdiomas();
                await ListarGestores();
                await ListarProblemas();
                await ListarContatos();

                // Specifications are looked up with the inspection's own company, branch, sequence
                // and item.
                List<InspecaoEspecificacao> espec = await InspRecebimentoService.ListarEspecificacoes(this.InspecaoRecebimentoSelecionada.CdEmpresa, this.InspecaoRecebimentoSelecionada.CdFilial, this.InspecaoRecebimentoSelecionada.NrSeqInspecao, this.InspecaoRecebimentoSelecionada.CdItem);

                // Takes the document code of the first specification that has a file, or null when
                // there is none.
                this.InspecaoRecebimentoNNC.CdEspecificacaoTec = this.InspecaoRecebimentoNNC == null ? null : (espec?.Where(w => w?.Arquivo != null))?.FirstOrDefault()?.CdDocumento;

                // Must run after the fetch, because the blank report of a new NNC has whatever
                // SituacaoEnum its default gives.
                this.PermiteAtualizar = this.InspecaoRecebimentoNNC.SituacaoEnum == SituacaoNNC.NAO_ENVIADA || this.InspecaoRecebimentoNNC.SituacaoEnum == SituacaoNNC.RECUSADA;
               
                // The report's business code is preferred. The inspection's code is used when the
                // report has none, as for a new report.
                Int32? cdNegocio = this.InspecaoRecebimentoNNC?.CdNegocio != null ? this.InspecaoRecebimentoNNC.CdNegocio : this.InspecaoRecebimentoSelecionada?.CdNegocio;
                // The lookup throws when Negocios is null after a failed load, and the catch below
                // then ends the whole load.
                this.NegocioSelecionado = this.Negocios.FirstOrDefault(x => x.CdNegocio == cdNegocio);
                Int32? cdCategoria = this.InspecaoRecebimentoNNC?.CdProcesso != null ? this.InspecaoRecebimentoNNC.CdProcesso : this.InspecaoRecebimentoSelecionada?.CdProcesso;
                this.CategoriaSelecionada = this.Categorias.FirstOrDefault(x => x.CdProcesso == cdCategoria);

                // An empty IdIdioma gives the "P" entry. Otherwise the matching code is used, and
                // null results when it is not in the list.
                this.IdiomaSelecionado = String.IsNullOrEmpty(this.InspecaoRecebimentoNNC.IdIdioma) ? this.Idiomas.Where(w => w.LowValue == "P").FirstOrDefault() : this.Idiomas.FirstOrDefault(x => x.LowValue == this.InspecaoRecebimentoNNC.IdIdioma);

                // The disposition and contact are preselected only when the report stores a code,
                // so a new report starts with both empty and Validacoes asks for them.
                this.DisposicaoSelecionada = this.InspecaoRecebimentoNNC?.CdDisposicao != null ? this.ListaDisposicoes.FirstOrDefault(x => x.CdTipoDisposicao == this.InspecaoRecebimentoNNC?.CdDisposicao) : null;
                this.ContatoSelecionado = this.InspecaoRecebimentoNNC?.CdTipoContato != null ? this.Contatos.FirstOrDefault(x => x.CdTipoContato == this.InspecaoRecebimentoNNC?.CdTipoContato) : null;
                // The screen list becomes the report's own attachment list. When AnexoNNC is null,
                // AbrirFoto and ExcluirFoto return at once.
                this.InspRecebimentoAnexos = this.InspecaoRecebimentoNNC?.AnexoNNC;

                // Adicionar Problemas
                if (carregar == true) { this.ProblemasAdicionados = new List<ProblemaNNC>(); }
                // Each stored problem is appended to ProblemasAdicionados. For a fetched report
                // (carregar true) the list was emptied just above, so reloading does not duplicate
                // entries.
                foreach (ProblemaDesvioNNC item in InspecaoRecebimentoNNC.ProblemasNNC)
                {
                    // Converts the flat stored row into the screen shape, with the deviation
                    // wrapped in a DesvioNNC. EnviarInvestigacao flattens it back the same way.
                    ProblemaNNC novoProblema = new ProblemaNNC()
                    {
                        NrSeq = item.NrSeq,
                        CdProblema = item.CdProblema,
                        DsProblema = item.DsProblema,
                        DesvioSelecionado = new DesvioNNC()
                        {
                            CdDesvio = item.CdDesvio,
                            DsDesvio = item.DsDesvio
                        }
                    };
                    this.ProblemasAdicionados.Add(novoProblema);
                }
                // Setting null and back forces the notification for the list and for
                // TamanhoProblemas, since the list was changed in place.
                List<ProblemaNNC> proAdicionados = this.ProblemasAdicionados;
                this.ProblemasAdicionados = null;
                this.ProblemasAdicionados = proAdicionados;
                // Fim Adicionar Problemas

                // Qtde Inspecionada
                this.QtItemRecebido = this.InspecaoRecebimentoSelecionada.Lotes?.Sum(s => s.QtItemRecebido);

                // Lotes Fabricante
                this.LoteExibicao.NrLoteFornecedor = this.InspecaoRecebimentoNNC?.NrLoteRastreab != null ? this.InspecaoRecebimentoNNC?.NrLoteRastreab : String.Join(";", this.InspRecebimentoLotes.Select(s => s.NrLoteFornecedor));

                // Data de Produção Mais Antiga
                this.LoteExibicao.DtProducao = this.InspecaoRecebimentoNNC?.DtProducao != null ? (DateTime)this.InspecaoRecebimentoNNC?.DtProducao : this.InspRecebimentoLotes.Select(s => s.DtProducao).Min();

                // Qtde De Desvios
                this.LoteExibicao.QtDesvio = this.InspecaoRecebimentoNNC?.QtItemProblema != null ? this.InspecaoRecebimentoNNC?.QtItemProblema : this.InspRecebimentoLotes.Sum(s => s.QtDesvio);

                // Only a new report gets a generated description, so a stored report keeps the
                // text it was saved with.
                if (!carregar)
                {
                    await DefinirNaoConformidade();
                }


                // LoteExibicao and the report were changed field by field, so their setters never
                // fired and the notifications are raised here.
                this.RaisePropertyChanged(nameof(LoteExibicao));
                this.RaisePropertyChanged(nameof(InspecaoRecebimentoNNC));

                // The supplier object was changed in place, so it is set to null and back to
                // notify its bindings.
                InspecaoFabricante fornec = this.FornecFabricanteSelecionado;
                this.FornecFabricanteSelecionado = null;
                this.FornecFabricanteSelecionado = fornec;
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
        /// Returns false instead of throwing, so AdicionaProblema only needs the result. A null
        /// ProblemaSelecionado also throws on the next line and ends in the catch.
        /// </summary>
        public async Task<bool> ValidaProblema()
        {
            try
            {
                // The deviation is copied in before the check, so the problem carries its
                // deviation once added.
                this.ProblemaSelecionado.DesvioSelecionado = this.DesvioSelecionado;
                if (this.ProblemaSelecionado.DesvioSelecionado == null) { throw new JALBEREXException("Desvio Não Selecionado"); }
                await Task.CompletedTask;
                return true;
            }
            catch (Exception ex)
            {
                DisplayError(ex);
                return false;
            }
        }

        /// <summary>
        /// Adds the edited problem object itself. There is no check for duplicates, so the same
        /// problem and deviation can be added twice.
        /// </summary>
        public async Task AdicionaProblema()
        {
            try
            {
                if (await ValidaProblema())
                {
                    // The list is changed in place, so the null-and-back step below is needed to
                    // refresh the bindings and TamanhoProblemas.
                    this.ProblemasAdicionados.Add(this.ProblemaSelecionado);
                    List<ProblemaNNC> problemas = this.ProblemasAdicionados;
                    this.ProblemasAdicionados = null;
                    this.ProblemasAdicionados = problemas;
                    // The deviation is cleared and a new empty problem is created after adding, so
                    // the next problem does not edit the one already in the list.
                    this.DesvioSelecionado = null;
                    this.ProblemaSelecionado = new ProblemaNNC();
                }
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        /// <summary>
        /// There is no catch here, so a capture failure goes to whatever GetCommand does with it.
        /// The pending pair is only replaced when capture is supported.
        /// </summary>
        private async Task AbrirCamera()
        {
            ImageCapture imagem = await CaptureImage.CameraCapture(true, false);
            if (imagem.Supported)
            {
                // Sets the pending image and makes IsImage true, so the next AdicionaAnexo uses
                // this photo and not an earlier PDF.
                this.PhotoPath = imagem.PhotoPath;
                this.FotoByte = imagem.PhotoByte;
                this.IsImage = true;
            }
            else
            {
                DisplayAlert("Opção de captura de imagem não suportada pelo dispositivo, Versão mínima Android 5 Lollipop.");
            }
        }

        /// <summary>
        /// seq greater than 0 opens a stored attachment by NrSeqAnexo, and 0 opens the pending
        /// image or PDF. Both paths return early when the attachment list is null.
        /// </summary>
        private async Task AbrirFoto(int seq)
        {
            try
            {
                if (this.InspRecebimentoAnexos == null) { return; }

                if (seq > 0)
                {
                    ValidaConexao();
                    InspecaoRecebimentoAnexos anexoSelecionado = this.InspRecebimentoAnexos.FirstOrDefault(f => f.NrSeqAnexo == seq);
                    // Uses bytes already in memory. Otherwise it downloads them by inspection and
                    // attachment sequence. No match makes FirstOrDefault return null and the next
                    // access throw into the catch.
                    InspecaoRecebimentoAnexos anexo = anexoSelecionado.ImagemAnexoByte != null ? anexoSelecionado : await InspRecebimentoService.ConsultaImagemMatriz(anexoSelecionado.NrSeqInspecao, anexoSelecionado.NrSeqAnexo);
                    // The file is always named "temp" plus the type returned by GetFileType, so
                    // each opening overwrites the previous temporary file of that type.
                    String nomeArquivo = "temp." + GetFileType(anexo.ImagemAnexoByte);
                    String caminhoArquivo = Path.Combine(FileSystem.CacheDirectory, nomeArquivo);
                    File.WriteAllBytes(caminhoArquivo, anexo.ImagemAnexoByte);
                    await Launcher.OpenAsync(new OpenFileRequest() { File = new ReadOnlyFile(caminhoArquivo) });
                    return;
                }

                // Picks the path according to IsImage. With nothing pending, the user sees the
                // "Não há anexo a ser exibido" message.
                if (String.IsNullOrEmpty(this.IsImage ? this.PhotoPath : this.PdfPath)) { throw new JALBEREXException("Não há anexo a ser exibido"); }
                await Launcher.OpenAsync(new OpenFileRequest() { File = new ReadOnlyFile(this.IsImage ? this.PhotoPath : this.PdfPath) });
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        /// <summary>
        /// Turns the pending image or PDF into a new attachment. It requires a description that is
        /// not already used and a pending path. On any failure the list is left unchanged and the
        /// error is shown.
        /// </summary>
        public async Task AdicionaAnexo()
        {
            try
            {
                IsProcessing = true;
                this.InspRecebimentoAnexoSelecionado.ImagemAnexo = this.IsImage ? this.PhotoPath : this.PdfPath;
                this.InspRecebimentoAnexoSelecionado.ImagemAnexoByte = this.IsImage ? this.FotoByte : this.PdfBytes;
                this.InspRecebimentoAnexoSelecionado.CdPrograma = CdProgramaAtual;
                this.InspRecebimentoAnexoSelecionado.CdEmpresa = this.CdEmpresa;
                this.InspRecebimentoAnexoSelecionado.CdFilial = this.CdFilial;
                this.InspRecebimentoAnexoSelecionado.IdUsuario = UsuarioAtual.CdUsuario;
                // The numbering relies on NrSeqAnexo staying 1..n, which ExcluirFoto keeps. With 2
                // attachments, the new one gets 3.
                this.InspRecebimentoAnexoSelecionado.NrSeqAnexo = this.InspRecebimentoAnexos.Count + 1;
                if (String.IsNullOrEmpty(this.InspRecebimentoAnexoSelecionado.DsAnexo))
                {
                    // Default name for inspection 1234 and attachment 3 with an image:
                    // "1234_NNC_3.jpg".
                    this.InspRecebimentoAnexoSelecionado.DsAnexo = this.InspecaoRecebimentoSelecionada.NrSeqInspecao.ToString() + "_NNC_" + this.InspRecebimentoAnexoSelecionado.NrSeqAnexo.ToString() + (this.IsImage ? ".jpg" : ".pdf");
                }
                else
                {
                    // A description the user typed only gets the extension appended, so "lacre"
                    // becomes "lacre.pdf" for a PDF.
                    this.InspRecebimentoAnexoSelecionado.DsAnexo = this.InspRecebimentoAnexoSelecionado.DsAnexo + (this.IsImage ? ".jpg" : ".pdf");
                }
                this.InspRecebimentoAnexoSelecionado.CdExtencao = this.IsImage ? ".jpg" : ".pdf";

                // The comparison ignores case through ToUpper, so "Foto.jpg" and "FOTO.JPG" count
                // as the same name.
                if (this.InspRecebimentoAnexos.Any(a => a.DsAnexo.ToUpper() == this.InspRecebimentoAnexoSelecionado.DsAnexo.ToUpper()))
                {
                    throw new JALBEREXException("Descricao de anexo já existe, informe uma diferente");
                }
                // This check runs after the fields above were written, so a failed attempt leaves
                // them on the pending attachment.
                if (String.IsNullOrEmpty(this.InspRecebimentoAnexoSelecionado.ImagemAnexo)) { throw new JALBEREXException("Nenhum anexo selecionado"); }

                // CaminhoLivre gets the current list, the inspection prefix, the sequence and the
                // suffix. Its result is the path that AbreAnexoInspecao compares to skip
                // attachments already present.
                this.InspRecebimentoAnexoSelecionado.DsCaminhoAnexo = JALBEREX7233_InspecaoViewModel.CaminhoLivre(this.InspRecebimentoAnexos, this.InspecaoRecebimentoSelecionada.NrSeqInspecao.ToString() + "_", this.InspRecebimentoAnexoSelecionado.NrSeqAnexo, "_NNC_" + (this.IsImage ? ".jpg" : ".pdf"));
                this.InspRecebimentoAnexoSelecionado.NrSeqInspecao = this.InspecaoRecebimentoSelecionada.NrSeqInspecao;
                this.InspRecebimentoAnexos.Add(this.InspRecebimentoAnexoSelecionado);
                List<InspecaoRecebimentoAnexos> anexos = this.InspRecebimentoAnexos;
                this.InspRecebimentoAnexos = null;
                this.InspRecebimentoAnexos = anexos;
                // The pending paths are cleared while IsImage and the byte arrays stay as they
                // are. A second add without a new pick therefore fails on the empty-path check.
                this.InspRecebimentoAnexoSelecionado = new InspecaoRecebimentoAnexos();
                this.PhotoPath = null;
                this.PdfPath = null;
                await Task.CompletedTask;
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
        /// Removal is blocked unless PermiteAtualizar is true, and it asks for confirmation first.
        /// </summary>
        private async Task ExcluirFoto(InspecaoRecebimentoAnexos foto)
        {
            try
            {
                if (this.InspRecebimentoAnexos == null) { return; }
                if (!this.PermiteAtualizar) { throw new JALBEREXException("Não é possível remover foto, Inspeção já atualizada"); }
                if (!await DisplayConfirm("Confirma a exclusão da imagem?")) { return; }

                this.InspRecebimentoAnexos.Remove(foto);
                // Renumbers the remaining attachments as 1..n. Removing the second of three leaves
                // sequences 1 and 2, so AdicionaAnexo's Count+1 never repeats a number.
                int seq = 1;
                foreach (InspecaoRecebimentoAnexos item in this.InspRecebimentoAnexos)
                {
                    item.NrSeqAnexo = seq;
                    seq++;
                }
                List<InspecaoRecebimentoAnexos> anexos = this.InspRecebimentoAnexos;
                this.InspRecebimentoAnexos = null;
                this.InspRecebimentoAnexos = anexos;
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        /// <summary>
        /// Unlike ExcluirFoto, removal does not check PermiteAtualizar and has no catch, though it
        /// still asks for confirmation.
        /// </summary>
        private async Task RemoveProblema(ProblemaNNC problema)
        {
            if (this.ProblemasAdicionados == null) { return; }
            if (!await DisplayConfirm("Confirma a exclusão do problema?")) { return; }

            this.ProblemasAdicionados.Remove(problema);
            List<ProblemaNNC> problemas = this.ProblemasAdicionados;
            this.ProblemasAdicionados = null;
            this.ProblemasAdicionados = problemas;
        }

        /// <summary>
        /// Checks run in this order and the first failure is shown. Declining the confirmation
        /// throws "Operação cancelada", so it is reported like a validation error and returns
        /// false.
        /// </summary>
        private async Task<bool> Validacoes()
        {
            try
            {
                if (this.NegocioSelecionado == null) { throw new JALBEREXException("Informe o Negócio"); }
                if (this.CategoriaSelecionada == null) { throw new JALBEREXException("Informe a categoria"); }
                if (this.DisposicaoSelecionada == null) { throw new JALBEREXException("Informe a disposição"); }
                // A list with no problems stops the send. Each entry is a problem with its
                // deviation, hence the deviation wording.
                if (this.ProblemasAdicionados.Count <= 0) { throw new JALBEREXException("Nenhum desvio selecionado"); }
                if (this.ContatoSelecionado == null) { throw new JALBEREXException("Nenhum contato selecionado"); }
                if (!await DisplayConfirm("Você Realmente Deseja Enviar a NNC p/ Investigação?")) { throw new JALBEREXException("Operação cancelada"); }
                await Task.CompletedTask;
                return true;
            }
            catch (Exception ex)
            {
                DisplayError(ex);
                return false;
            }
        }

        /// <summary>
        /// Copies every selection and inspection value into the report, sends it, then reloads the
        /// screen from the service with carregar true. Nothing is sent when Validacoes returns
        /// false.
        /// </summary>
        public async Task EnviarInvestigacao()
        {
            try
            {
                IsProcessing = true;
                if (await Validacoes())
                {
                    this.InspecaoRecebimentoNNC.CdDisposicao = this.DisposicaoSelecionada.CdTipoDisposicao;
                    this.InspecaoRecebimentoNNC.CdTipoContato = this.ContatoSelecionado.CdTipoContato;
                    this.InspecaoRecebimentoNNC.NrSeqContato = this.ContatoSelecionado.NrSeq;
                    this.InspecaoRecebimentoNNC.IdIdioma = this.IdiomaSelecionado.LowValue;
                    // Converts the display text back to the enum, the reverse of GetDisplay in
                    // ListarTipoNNC.
                    this.InspecaoRecebimentoNNC.IdTipo = (int)EnumExtensions.GetEnumFromDescription<TipoNNC>(this.TipoSelecionado);
                    this.InspecaoRecebimentoNNC.CdEstabFornecedor = this.FornecFabricanteSelecionado.CdEstabFornFabricante;
                    this.InspecaoRecebimentoNNC.CdFornecedor = this.FornecFabricanteSelecionado.CdFornFabricante;
                    this.InspecaoRecebimentoNNC.CdItem = this.InspecaoRecebimentoSelecionada.CdItem;
                    this.InspecaoRecebimentoNNC.CdNegocio = this.NegocioSelecionado.CdNegocio;
                    this.InspecaoRecebimentoNNC.CdProcesso = this.CategoriaSelecionada.CdProcesso;
                    this.InspecaoRecebimentoNNC.DsNotaFiscal = this.InspecaoRecebimentoSelecionada.CdNotaFiscalEntrada.ToString();
                    this.InspecaoRecebimentoNNC.DsPlaca = this.InspecaoRecebimentoSelecionada.DsPlacaVeiculo;
                    this.InspecaoRecebimentoNNC.CdSerie = this.InspecaoRecebimentoSelecionada.CdSerieDocFornec;
                    this.InspecaoRecebimentoNNC.DtProducao = this.LoteExibicao.DtProducao;
                    this.InspecaoRecebimentoNNC.DtRecebimento = this.InspecaoRecebimentoSelecionada.DtEntrega;
                    this.InspecaoRecebimentoNNC.NrLoteRastreab = this.LoteExibicao.NrLoteFornecedor;
                    this.InspecaoRecebimentoNNC.DsSif = this.InspecaoRecebimentoSelecionada.NrSif;
                    this.InspecaoRecebimentoNNC.QtItemProblema = this.LoteExibicao.QtDesvio;
                    this.InspecaoRecebimentoNNC.QtItemRecebido = this.InspecaoRecebimentoSelecionada.QtItemRcb;
                    // The situation and version are set to fixed values on every send.
                    this.InspecaoRecebimentoNNC.CdSituacao = 1;
                    this.InspecaoRecebimentoNNC.CdPrograma = CdProgramaAtual;
                    this.InspecaoRecebimentoNNC.DsEnderecoEmailUsuario = UsuarioAtual.DsEnderecoEmail;
                    this.InspecaoRecebimentoNNC.NmUsuario = UsuarioAtual.NmUsuario;
                    this.InspecaoRecebimentoNNC.CdUsuarioNNC = UsuarioAtual.CdUsuario;
                    this.InspecaoRecebimentoNNC.Inspecao.FilialSelecionada = (Filial)this.FilialSelecionada;
                    this.InspecaoRecebimentoNNC.NrVersao = 1;
                    this.InspecaoRecebimentoNNC.DsEmail = this.ContatoSelecionado.DsEmail;
                    // The report gets the same attachment list instance the screen edits.
                    this.InspecaoRecebimentoNNC.AnexoNNC = this.InspRecebimentoAnexos;

                    // ProblemasNNC is rebuilt from the problems on screen, which already include
                    // those loaded with the report. The reload on success rebuilds the screen from
                    // the service.
                    this.InspecaoRecebimentoNNC.ProblemasNNC.Clear();
                    foreach (ProblemaNNC item in this.ProblemasAdicionados)
                    {
                        ProblemaDesvioNNC problemaDesvio = new ProblemaDesvioNNC()
                        {
                            NrSeq = item.NrSeq,
                            CdProblema = item.CdProblema,
                            CdDesvio = item.DesvioSelecionado.CdDesvio
                        };
                        // Rebuilds the flat rows from the screen objects, the reverse of the
                        // mapping in CarregarInspecaoNNC. This needs each problem's
                        // DesvioSelecionado, which ValidaProblema ensures.
                        this.InspecaoRecebimentoNNC.ProblemasNNC.Add(problemaDesvio);
                    }

                    await InspRecebimentoService.EnviarInvestigacaoNNC(this.InspecaoRecebimentoNNC);
                    // CarregarInspecaoNNC catches its own errors, so the success message follows
                    // once the send returns, whatever the reload does.
                    await CarregarInspecaoNNC(true);
                    DisplayMessageSuccess("Operação realizada com sucesso.");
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

        /// <summary>
        /// Lets the user pick a PDF, PNG or JPEG on Android and iOS. The file's content, not its
        /// extension, decides whether it becomes the pending PDF or the pending image.
        /// </summary>
        private async Task AdicionarArquivo()
        {
            try
            {
                PickOptions opcoes = new PickOptions()
                {
                    PickerTitle = "Selecione um arquivo",
                    FileTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>()
                    {
                        { DevicePlatform.Android, new string[] { "application/pdf", "image/png", "image/jpeg" } },
                        { DevicePlatform.iOS, new string[] { "public.pdf", "public.png", "public.jpeg" } }
                    })
                };

                FileResult arquivo = await FilePicker.PickAsync(opcoes);
                if (arquivo != null)
                {
                    // GetFileType inspects the bytes, and only the result "PDF" takes the PDF
                    // branch. Every other type is treated as an image.
                    if (GetFileType(File.ReadAllBytes(arquivo.FullPath)) == "PDF")
                    {
                        this.PdfBytes = File.ReadAllBytes(arquivo.FullPath);
                        this.PdfPath = arquivo.FullPath;
                        this.NomeArquivoPdf = arquivo.FileName;
                        this.IsImage = false;
                        return;
                    }
                    this.FotoByte = File.ReadAllBytes(arquivo.FullPath);
                    // Picked images are resized before storing. Camera captures take the bytes as
                    // CaptureImage returns them.
                    this.FotoByte = await CaptureImage.ResizeFoto(this.FotoByte);
                    this.PhotoPath = arquivo.FullPath;
                    this.IsImage = true;
                }
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        private async Task ListarContatos()
        {
            // Both supplier codes are read with Value, which throws when either is null. The
            // exception ends CarregarInspecaoNNC in its catch.
            List<ContatoNNC> lstContatos = await this.InspRecebimentoService.ListarContatos(this.FornecFabricanteSelecionado.CdFornFabricante.Value, this.FornecFabricanteSelecionado.CdEstabFornFabricante.Value);
            this.Contatos = lstContatos;
            await Task.CompletedTask;
        }

        private async Task ListarProblemas()
        {
            // Uses the report's process, or else the linked inspection's. Value throws when both
            // are null.
            List<ProblemaNNC> Problemas = await this.InspRecebimentoService.ListarProblemas((this.InspecaoRecebimentoNNC?.CdProcesso != null ? this.InspecaoRecebimentoNNC?.CdProcesso : this.InspecaoRecebimentoNNC?.Inspecao?.CdProcesso).Value);
            this.ListaProblemas = Problemas;
            await Task.CompletedTask;
        }

        private async Task ListarDesvios()
        {
            try
            {
                // Runs as a command after a problem is chosen. A null process or problem code is
                // passed on as null here, and errors are shown without clearing the list.
                List<DesvioNNC> Desvios = await this.InspRecebimentoService.ListarDesvios(this.InspecaoRecebimentoNNC?.CdProcesso != null ? this.InspecaoRecebimentoNNC?.CdProcesso : this.InspecaoRecebimentoNNC?.Inspecao?.CdProcesso, this.ProblemaSelecionado?.CdProblema);
                ListaDesvios = Desvios;
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        private async Task ListarGestores()
        {
            // Uses the same process fallback as ListarProblemas.
            List<GestorNNC> Gestores = await this.InspRecebimentoService.ListarGestores(this.CdEmpresa, this.CdFilial, (this.InspecaoRecebimentoNNC?.CdProcesso != null ? this.InspecaoRecebimentoNNC?.CdProcesso : this.InspecaoRecebimentoNNC?.Inspecao.CdProcesso).Value);
            this.Gestores = Gestores;
            // A null manager list makes Select throw, which ends CarregarInspecaoNNC in its catch.
            this.Gestor = String.Join("; ", this.Gestores.Select(a => a.NmUsuarioGestor));
            await Task.CompletedTask;
        }

        /// <summary>
        /// Monta a descrição da não conformidade a partir dos lotes e critérios não conformes
        /// </summary>
        private async Task DefinirNaoConformidade()
        {
            // Lead-in text used only when at least one criterion is non-conforming.
            String diagnostic = "Durante avaliação da qualidade, os seguintes parâmetros foram identificados como não conforme e estão em desacordo com "
                        + " a especificação técnica do item: ";
            String desvios = null;
            // Picks the criteria whose result shows "NÃO CONFORME". With criteria A and B, desvios
            // becomes " | A | B". With none, desvios stays null and the diagnostic is left out.
            foreach (InspecaoRecebimentoCriterios item in this.InspecaoRecebimentoSelecionada.Criterios?.Where(w => w.ResultadoSelecionado?.NmApresentacao == "NÃO CONFORME") ?? Enumerable.Empty<InspecaoRecebimentoCriterios>())
            {
                desvios += " | " + item.DsItemCriterio;
            }
            String tituloLotes = "Apresentaram desvios o(s) Lote(s): ";
            // One line per lot with lot number, deviation quantity, the inspection's unit and the
            // production date as dd/MM/yyyy. For example: "L1. Qtde: 5 KG Data de Produção:
            // 01/02/2024".
            String textoLotes = String.Join(Environment.NewLine, this.InspRecebimentoLotes.Select(item => (String.Format("{0}. Qtde: {1} {2} Data de Produção: {3:dd/MM/yyyy}", item.NrLoteFornecedor, item.QtDesvio, this.InspecaoRecebimentoSelecionada.CdUnidadeMedida, item.DtProducao))));
            // Concatenation turns a null observation or null deviation text into an empty string,
            // so the lines are always present even when blank.
            this.InspecaoRecebimentoNNC.DsNaoConformidade = (tituloLotes + Environment.NewLine + textoLotes + Environment.NewLine + this.InspecaoRecebimentoSelecionada.DsObservacao + Environment.NewLine + (desvios == null ? null : (diagnostic + desvios)));
            this.RaisePropertyChanged(nameof(InspecaoRecebimentoNNC));
            await Task.CompletedTask;
        }

        /// <summary>
        /// Abre lista de anexo da inspeção
        /// </summary>
        /// <returns></returns>
        private async Task AbreAnexoInspecao()
        {
            try
            {
                IsProcessing = true;

                // Opens the attachment picker with the inspection's Anexos taken from CloneData,
                // and waits for its result.
                Result<List<InspecaoRecebimentoAnexos>> resultAnexo = await JALBEREX7233_AnexosNNCViewModel.Open(this.InspecaoRecebimentoSelecionada.CloneData<InspecaoRecebimento>().Anexos);

                if (resultAnexo.Success)
                {
                    // Keeps only chosen attachments whose DsCaminhoAnexo is not already in the
                    // report's list, so picking the same file twice adds it once.
                    List<InspecaoRecebimentoAnexos> response = resultAnexo.Data.Where(item => !InspRecebimentoAnexos.Any(anexo => anexo.DsCaminhoAnexo == item.DsCaminhoAnexo)).ToList();

                    foreach (InspecaoRecebimentoAnexos item in response)
                    {
                        // The chosen attachment's bytes are downloaded by its original inspection
                        // and sequence before NrSeqAnexo is renumbered on the next line.
                        InspecaoRecebimentoAnexos anexo = await this.InspRecebimentoService.ConsultaImagemMatriz(item.NrSeqInspecao, item.NrSeqAnexo);
                        // The count grows as each item is added, so items get consecutive numbers
                        // after the existing ones. With 2 existing attachments, two new ones get 3
                        // and 4.
                        item.NrSeqAnexo = this.InspRecebimentoAnexos.Count + 1;
                        item.ImagemAnexoByte = anexo.ImagemAnexoByte;
                        // Names containing ".jpg" are kept as they are. Others become, for
                        // inspection 1234 and number 3, "1234_NNC_3_desc" plus ".jpg" or ".pdf"
                        // according to the path.
                        item.DsAnexo = item.DsAnexo.Contains(".jpg") ? item.DsAnexo : this.InspecaoRecebimentoSelecionada.NrSeqInspecao.ToString() + "_NNC_"
                                                 + item.NrSeqAnexo.ToString() + "_" + item.DsAnexo + (item.DsCaminhoAnexo.Contains("jpg") ? ".jpg" : ".pdf");
                        // The extension is taken from whether the stored path contains "jpg".
                        // Every other path is treated as PDF.
                        item.CdExtencao = item.DsCaminhoAnexo.Contains("jpg") ? ".jpg" : ".pdf";
                        InspRecebimentoAnexos.Add(item);
                    }
                    RaisePropertyChanged(nameof(InspRecebimentoAnexos));
                    // Setting null and back also notifies TamanhoAnexo, which the direct
                    // notification above does not.
                    List<InspecaoRecebimentoAnexos> temp = this.InspRecebimentoAnexos;
                    this.InspRecebimentoAnexos = null;
                    this.InspRecebimentoAnexos = temp;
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
    }
}
