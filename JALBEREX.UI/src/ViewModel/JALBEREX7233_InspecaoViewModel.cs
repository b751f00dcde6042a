/*
 * Holds the editable state of one receiving inspection and the commands its screen binds to. Open
 * stores the record keys and branch, then pushes the screen. OnShow fills the fixed option lists
 * on every show; on the first show only it loads the record from local storage or, for NNC, from
 * the server, and spreads its codes and collections into bound lists and selections. Lot,
 * attachment and criterion commands change those lists in memory, renumber sequences and recompute
 * totals. AtualizarInspecao validates, copies the bound values back into the record, writes it to
 * local storage and reloads it, while IsProcessing and DisplayError frame most long operations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Controls;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Screen state for one received-goods inspection: lots, attachments, criteria and analyses are
    /// edited in memory and written back to local storage on save.
    /// </summary>
    public class JALBEREX7233_InspecaoViewModel : BaseViewModel
    {
        /// <summary>
        /// The local service serves the option lists, the inspection load, silo validation and the
        /// save, so these work from the device's stored data.
        /// </summary>
        private readonly IInspecaoRecebimentoLocalService InspRecebimentoLocalService;
        /// <summary>
        /// The remote service is used only for the NNC load and for fetching attachment bytes that
        /// were not stored locally; callers check the connection before these.
        /// </summary>
        private readonly IInspecaoRecebimentoService InspRecebimentoService;
        /// <summary>
        /// Only the two services are resolved here, so the record and the lists without
        /// initialisers stay null until Open and OnShow set them.
        /// </summary>
        public JALBEREX7233_InspecaoViewModel()
        {
            InspRecebimentoLocalService =
                DependencyContainer.Get<IInspecaoRecebimentoLocalService>();
            InspRecebimentoService = DependencyContainer.Get<IInspecaoRecebimentoService>();
        }

        #region Propriedades

        /// <summary>
        /// This is the record being edited. Most methods read it without a null check, so Open must
        /// set it before the screen is shown.
        /// </summary>
        private InspecaoRecebimento _inspecaoRecebimento;

        public InspecaoRecebimento InspecaoRecebimentoSelecionada
        {
            get => _inspecaoRecebimento;
            set
            {
                // Equals here is reference equality unless the entity overrides it, so assigning
                // the same instance raises nothing; the null-then-restore steps later in the class
                // depend on this skip.
                if (Equals(_inspecaoRecebimento, value)) return;
                _inspecaoRecebimento = value;
                RaisePropertyChanged(nameof(InspecaoRecebimentoSelecionada));
            }
        }

        /// <summary>
        /// AbreNNC casts this value to Filial before passing it on, so it must hold a Filial
        /// instance whenever NNC is opened.
        /// </summary>
        private IFilial _filial;

        public IFilial FilialSelecionada
        {
            get => _filial;
            set
            {
                if (Equals(_filial, value)) return;
                _filial = value;
                RaisePropertyChanged(nameof(FilialSelecionada));
            }
        }

        /// <summary>
        /// This starts true and becomes false only in BuscarInspecaoVinculada, when the record
        /// carries a linked inspection number.
        /// </summary>
        private bool _inspecaoVinculada = true;

        public bool InspecaoVinculada
        {
            get => _inspecaoVinculada;
            set
            {
                if (_inspecaoVinculada == value) return;
                _inspecaoVinculada = value;
                RaisePropertyChanged(nameof(InspecaoVinculada));
            }
        }

        /// <summary>
        /// Only HabilitarPnc sets this, so it stays false until that command runs, even for an
        /// inspection that was loaded as rejected.
        /// </summary>
        private bool _habilitaPnc;

        public bool HabilitaPnc
        {
            get => _habilitaPnc;
            set
            {
                if (_habilitaPnc == value) return;
                _habilitaPnc = value;
                RaisePropertyChanged(nameof(HabilitaPnc));
            }
        }

        /// <summary>
        /// HabilitarLacre sets this both during the load and on its command, following the record's
        /// seal answer.
        /// </summary>
        private bool _habilitaLacre;

        public bool HabilitaLacre
        {
            get => _habilitaLacre;
            set
            {
                if (_habilitaLacre == value) return;
                _habilitaLacre = value;
                RaisePropertyChanged(nameof(HabilitaLacre));
            }
        }

        /// <summary>
        /// The load derives this from the record's IdPnc, the save writes it back as "S" or "N",
        /// and Validacoes uses it to require the PNC observation.
        /// </summary>
        private bool _gerarPnc;

        public bool GerarPnc
        {
            get => _gerarPnc;
            set
            {
                if (_gerarPnc == value) return;
                _gerarPnc = value;
                RaisePropertyChanged(nameof(GerarPnc));
            }
        }

        /// <summary>
        /// This is both an input and an output: Open sets it to choose the NNC load path in OnShow,
        /// and CarregarInspecao then overwrites it from the record's NrSeqNNC.
        /// </summary>
        private bool _habilitarNNC;

        public bool HabilitarNNC
        {
            get => _habilitarNNC;
            set
            {
                if (_habilitarNNC == value) return;
                _habilitarNNC = value;
                RaisePropertyChanged(nameof(HabilitarNNC));
            }
        }

        /// <summary>
        /// This is filled by CarregarNegocios in descending code order and set to null when that
        /// load fails.
        /// </summary>
        private List<InspecaoNegocio> _negocios;

        public List<InspecaoNegocio> Negocios
        {
            get => _negocios;
            set
            {
                // The check compares list references, so adding to or removing from the same list
                // raises nothing. For that reason, callers reassign the list through null after
                // changing it.
                if (Equals(Negocios, value)) return;
                _negocios = value;
                RaisePropertyChanged(nameof(Negocios));
            }
        }

        /// <summary>
        /// The save stores this selection's code as the record's CdNegocio, and Validacoes refuses
        /// to save while it is null.
        /// </summary>
        private InspecaoNegocio _negocioSelecionado;

        public InspecaoNegocio NegocioSelecionado
        {
            get => _negocioSelecionado;
            set
            {
                if (Equals(_negocioSelecionado, value)) return;
                _negocioSelecionado = value;
                RaisePropertyChanged(nameof(NegocioSelecionado));
            }
        }

        /// <summary>
        /// Categories are the processes of the record's item. The save stores the selected one's
        /// CdProcesso back on the record.
        /// </summary>
        private List<InspecaoProcesso> _categorias;

        public List<InspecaoProcesso> Categorias
        {
            get => _categorias;
            set
            {
                if (Equals(Categorias, value)) return;
                _categorias = value;
                RaisePropertyChanged(nameof(Categorias));
            }
        }

        /// <summary>
        /// Silos depend on the record's company, branch, production place and item, and can be null
        /// when the service returns none.
        /// </summary>
        private List<InspecaoSilo> _silos;

        public List<InspecaoSilo> Silos
        {
            get => _silos;
            set
            {
                if (Equals(Silos, value)) return;
                _silos = value;
                RaisePropertyChanged(nameof(Silos));
            }
        }

        /// <summary>
        /// The selected silo's code is copied into each lot that ValidaLotes accepts, and EditaLote
        /// restores this selection from the lot's code.
        /// </summary>
        private InspecaoSilo _siloSelecionado;

        public InspecaoSilo SiloSelecionado
        {
            get => _siloSelecionado;
            set
            {
                if (Equals(_siloSelecionado, value)) return;
                _siloSelecionado = value;
                RaisePropertyChanged(nameof(SiloSelecionado));
            }
        }

        private InspecaoProcesso _categoriaSelecionada;

        public InspecaoProcesso CategoriaSelecionada
        {
            get => _categoriaSelecionada;
            set
            {
                if (Equals(_categoriaSelecionada, value)) return;
                _categoriaSelecionada = value;
                RaisePropertyChanged(nameof(CategoriaSelecionada));
            }
        }

        /// <summary>
        /// The production places of the record's company and branch are listed here in descending
        /// code order.
        /// </summary>
        private List<InspecaoLocalProducao> _locaisProducao;

        public List<InspecaoLocalProducao> LocaisProducao
        {
            get => _locaisProducao;
            set
            {
                if (Equals(LocaisProducao, value)) return;
                _locaisProducao = value;
                RaisePropertyChanged(nameof(LocaisProducao));
            }
        }

        private InspecaoLocalProducao _localProducaoSelecionado;

        public InspecaoLocalProducao LocalProducaoSelecionado
        {
            get => _localProducaoSelecionado;
            set
            {
                if (Equals(_localProducaoSelecionado, value)) return;
                _localProducaoSelecionado = value;
                RaisePropertyChanged(nameof(LocalProducaoSelecionado));
            }
        }

        /// <summary>
        /// This starts as an empty list, but the load replaces it with the record's Analises.
        /// ValidaAnalises counts over it during every save, so it must not become null.
        /// </summary>
        private List<InspecaoRecebimentoAnalises> _inspRecebimentoAnalises =
            new List<InspecaoRecebimentoAnalises>();

        public List<InspecaoRecebimentoAnalises> InspRecebimentoAnalises
        {
            get => _inspRecebimentoAnalises;
            set
            {
                if (Equals(InspRecebimentoAnalises, value)) return;
                _inspRecebimentoAnalises = value;
                RaisePropertyChanged(nameof(InspRecebimentoAnalises));
            }
        }

        private List<string> _respostasCondicoes;

        public List<string> RespostasCondicoes
        {
            get => _respostasCondicoes;
            set
            {
                if (Equals(RespostasCondicoes, value)) return;
                _respostasCondicoes = value;
                RaisePropertyChanged(nameof(RespostasCondicoes));
            }
        }

        private List<string> _respostasCondicoes_2;

        public List<string> RespostasCondicoes_2
        {
            get => _respostasCondicoes_2;
            set
            {
                if (Equals(RespostasCondicoes_2, value)) return;
                _respostasCondicoes_2 = value;
                RaisePropertyChanged(nameof(RespostasCondicoes_2));
            }
        }

        /// <summary>
        /// After a load this is the same list instance as the record's Lotes, so adding or removing
        /// lots also changes the record's list before the save assigns it back.
        /// </summary>
        private List<InspecaoRecebimentoLotes> _inspRecebimentoLotes;

        public List<InspecaoRecebimentoLotes> InspRecebimentoLotes
        {
            get => _inspRecebimentoLotes;
            set
            {
                if (Equals(InspRecebimentoLotes, value)) return;
                _inspRecebimentoLotes = value;
                // TamanhoLote is raised here because it is computed from this list and has no
                // setter of its own.
                RaisePropertyChanged(nameof(TamanhoLote));
                RaisePropertyChanged(nameof(InspRecebimentoLotes));
            }
        }

        /// <summary>
        /// Both dates default to the current moment, so a new lot passes the validity check until
        /// the user moves production later than validity.
        /// </summary>
        private InspecaoRecebimentoLotes _inspRecebimentoLoteSelecionado =
            new InspecaoRecebimentoLotes
            {
                DtProducao = DateTime.Now,
                DtValidade = DateTime.Now
            };

        public InspecaoRecebimentoLotes InspRecebimentoLoteSelecionado
        {
            get => _inspRecebimentoLoteSelecionado;
            set
            {
                if (Equals(_inspRecebimentoLoteSelecionado, value)) return;
                _inspRecebimentoLoteSelecionado = value;
                RaisePropertyChanged(nameof(InspRecebimentoLoteSelecionado));
            }
        }

        /// <summary>
        /// This is the sum of lot quantities. The nullable Sum skips nulls and gives 0 for an empty
        /// list; for example, lots of 10 and 5.5 give 15.5.
        /// </summary>
        private decimal? _qtItemRecebido;

        public decimal? QtItemRecebido
        {
            get => _qtItemRecebido;
            set
            {
                if (Equals(QtItemRecebido, value)) return;
                _qtItemRecebido = value;
                RaisePropertyChanged(nameof(QtItemRecebido));
            }
        }

        /// <summary>
        /// ValidaLotes maps true to situation "R" and false to "A", and EditaLote sets it back from
        /// the lot's IdSituacao.
        /// </summary>
        private bool _idRecusaLote;

        public bool IdRecusaLote
        {
            get => _idRecusaLote;
            set
            {
                if (_idRecusaLote == value) return;
                _idRecusaLote = value;
                RaisePropertyChanged(nameof(IdRecusaLote));
            }
        }

        private bool _habilitaImpressao;

        public bool HabilitaImpressao
        {
            get => _habilitaImpressao;
            set
            {
                if (_habilitaImpressao == value) return;
                _habilitaImpressao = value;
                RaisePropertyChanged(nameof(HabilitaImpressao));
            }
        }

        /// <summary>
        /// Only criteria with at least one possible result are kept here, and each holds its own
        /// ResultadoSelecionado that the save copies into its stored answer.
        /// </summary>
        private List<InspecaoRecebimentoCriterios> _inspRecebimentoCriterios;

        public List<InspecaoRecebimentoCriterios> InspRecebimentoCriterios
        {
            get => _inspRecebimentoCriterios;
            set
            {
                if (Equals(InspRecebimentoCriterios, value)) return;
                _inspRecebimentoCriterios = value;
                RaisePropertyChanged(nameof(InspRecebimentoCriterios));
            }
        }

        /// <summary>
        /// This is replaced by the criterion returned from the sampling screen, whose samples are
        /// then copied onto the matching criterion in the list.
        /// </summary>
        private InspecaoRecebimentoCriterios _inspCriterioSelecionado =
            new InspecaoRecebimentoCriterios();

        public InspecaoRecebimentoCriterios InspCriterioSelecionado
        {
            get => _inspCriterioSelecionado;
            set
            {
                if (Equals(_inspCriterioSelecionado, value)) return;
                _inspCriterioSelecionado = value;
                RaisePropertyChanged(nameof(InspCriterioSelecionado));
            }
        }

        /// <summary>
        /// Only attachments whose NrSeqInspecao equals this inspection's number are held here; they
        /// are numbered 1..n and saved back as the record's Anexos.
        /// </summary>
        private List<InspecaoRecebimentoAnexos> _inspRecebimentoAnexos =
            new List<InspecaoRecebimentoAnexos>();

        public List<InspecaoRecebimentoAnexos> InspRecebimentoAnexos
        {
            get => _inspRecebimentoAnexos;
            set
            {
                if (Equals(InspRecebimentoAnexos, value)) return;
                _inspRecebimentoAnexos = value;
                RaisePropertyChanged(nameof(TamanhoAnexo));
                RaisePropertyChanged(nameof(InspRecebimentoAnexos));
            }
        }

        /// <summary>
        /// This is the attachment form's object. After an add or edit, a fresh object replaces it,
        /// so the listed attachment is no longer tied to the form.
        /// </summary>
        private InspecaoRecebimentoAnexos _inspRecebimentoAnexoSelecionado =
             new InspecaoRecebimentoAnexos();

        public InspecaoRecebimentoAnexos InspRecebimentoAnexoSelecionado
        {
            get => _inspRecebimentoAnexoSelecionado;
            set
            {
                if (Equals(_inspRecebimentoAnexoSelecionado, value)) return;
                _inspRecebimentoAnexoSelecionado = value;
                RaisePropertyChanged(nameof(InspRecebimentoAnexoSelecionado));
            }
        }

        /// <summary>
        /// This holds the linked inspection's attachments for viewing. It is never written back to
        /// the record.
        /// </summary>
        private List<InspecaoRecebimentoAnexos> _inspRecebimentoAnexosVinculada =
            new List<InspecaoRecebimentoAnexos>();

        public List<InspecaoRecebimentoAnexos> InspRecebimentoAnexosVinculada
        {
            get => _inspRecebimentoAnexosVinculada;
            set
            {
                if (Equals(InspRecebimentoAnexosVinculada, value)) return;
                _inspRecebimentoAnexosVinculada = value;
                RaisePropertyChanged(nameof(InspRecebimentoAnexosVinculada));
            }
        }

        /// <summary>
        /// This is the path of the last photo taken or image picked, and AdicionaAnexo clears it
        /// after a successful add.
        /// </summary>
        private string _arquivo;

        public string PhotoPath
        {
            get => _arquivo;
            set
            {
                if (string.Equals(_arquivo, value, StringComparison.Ordinal)) return;
                _arquivo = value;
                RaisePropertyChanged(nameof(PhotoPath));
            }
        }

        /// <summary>
        /// For a picked image these are the resized bytes, not the file's original content.
        /// </summary>
        private byte[] _fotoByte;

        public byte[] FotoByte
        {
            get => _fotoByte;
            set
            {
                if (Equals(FotoByte, value)) return;
                _fotoByte = value;
                RaisePropertyChanged(nameof(FotoByte));
            }
        }

        private string _arquivoPdf;

        public string PdfPath
        {
            get => _arquivoPdf;
            set
            {
                if (string.Equals(_arquivoPdf, value, StringComparison.Ordinal)) return;
                _arquivoPdf = value;
                RaisePropertyChanged(nameof(PdfPath));
            }
        }

        private byte[] _pdfBytes;

        public byte[] PdfBytes
        {
            get => _pdfBytes;
            set
            {
                if (Equals(PdfBytes, value)) return;
                _pdfBytes = value;
                RaisePropertyChanged(nameof(PdfBytes));
            }
        }

        /// <summary>
        /// This starts true, so a new attachment uses the photo path and bytes unless a PDF was
        /// picked last.
        /// </summary>
        private bool _isImage = true;

        public bool IsImage
        {
            get => _isImage;
            set
            {
                if (_isImage == value) return;
                _isImage = value;
                // IsPdf is raised here because it is the negation of this flag and has no setter
                // of its own.
                RaisePropertyChanged(nameof(IsPdf));
                RaisePropertyChanged(nameof(IsImage));
            }
        }

        public bool IsPdf => IsImage == false;

        /// <summary>
        /// The picked PDF's file name is kept for display only; AdicionaAnexo does not read it.
        /// </summary>
        private string _nomeArquivoPdf;

        public string NomeArquivoPdf
        {
            get => _nomeArquivoPdf;
            set
            {
                if (string.Equals(_nomeArquivoPdf, value, StringComparison.Ordinal)) return;
                _nomeArquivoPdf = value;
                RaisePropertyChanged(nameof(NomeArquivoPdf));
            }
        }
        /// <summary>
        /// ListarIndices fills this with fixed values from 100 down to 0.
        /// </summary>
        private List<int> _indices;

        public List<int> Indices
        {
            get => _indices;
            set
            {
                if (Equals(Indices, value)) return;
                _indices = value;
                RaisePropertyChanged(nameof(Indices));
            }
        }

        /// <summary>
        /// The save writes this into VlIndicePontualidade, so no selection saves a null index.
        /// </summary>
        private int? _indiceSelecionado;

        public int? IndiceSelecionado
        {
            get => _indiceSelecionado;
            set
            {
                if (Equals(IndiceSelecionado, value)) return;
                _indiceSelecionado = value;
                RaisePropertyChanged(nameof(IndiceSelecionado));
            }
        }

        private List<string> _tiposAnexo;

        public List<string> TiposAnexo
        {
            get => _tiposAnexo;
            set
            {
                if (Equals(TiposAnexo, value)) return;
                _tiposAnexo = value;
                RaisePropertyChanged(nameof(TiposAnexo));
            }
        }

        /// <summary>
        /// These are enum member names, in the order of the enum's underlying values, so they can
        /// be converted back with ToEnum.
        /// </summary>
        private List<string> _statusAprovacao;

        public List<string> StatusAprovacao
        {
            get => _statusAprovacao;
            set
            {
                if (Equals(StatusAprovacao, value)) return;
                _statusAprovacao = value;
                RaisePropertyChanged(nameof(StatusAprovacao));
            }
        }

        /// <summary>
        /// This holds a display text that GetEnumFromDescription turns back into the attachment
        /// type enum, so it must match one of the TiposAnexo entries.
        /// </summary>
        private string _tipoAnexoSelecionado;

        public string TipoAnexoSelecionado
        {
            get => _tipoAnexoSelecionado;
            set
            {
                if (string.Equals(_tipoAnexoSelecionado, value, StringComparison.Ordinal)) return;
                _tipoAnexoSelecionado = value;
                RaisePropertyChanged(nameof(TipoAnexoSelecionado));
            }
        }

        /// <summary>
        /// The save converts this name to the result enum and also stores its integer value as a
        /// char in IdInspecaoAprovada.
        /// </summary>
        private string _statusAprovacaoSelecionado;

        public string StatusAprovacaoSelecionado
        {
            get => _statusAprovacaoSelecionado;
            set
            {
                if (string.Equals(_statusAprovacaoSelecionado, value, StringComparison.Ordinal))
                    return;
                _statusAprovacaoSelecionado = value;
                RaisePropertyChanged(nameof(StatusAprovacaoSelecionado));
            }
        }

        private int? _nrInspecaoVinculada;

        public int? NrInspecaoVinculada
        {
            get => _nrInspecaoVinculada;
            set
            {
                if (Equals(NrInspecaoVinculada, value)) return;
                _nrInspecaoVinculada = value;
                RaisePropertyChanged(nameof(NrInspecaoVinculada));
            }
        }

        /// <summary>
        /// This is true only for the Generate, Error and Overwrite integration states. It blocks
        /// attachment removal and is passed to the sampling screen.
        /// </summary>
        private bool _permiteAtualizar;

        public bool PermiteAtualizar
        {
            get => _permiteAtualizar;
            set
            {
                if (_permiteAtualizar == value) return;
                _permiteAtualizar = value;
                RaisePropertyChanged(nameof(PermiteAtualizar));
            }
        }

        /// <summary>
        /// Each load sets this at its end, so bindings can wait for a completed query.
        /// </summary>
        private bool _consultaRealizada;

        public bool ConsultaRealizada
        {
            get => _consultaRealizada;
            set
            {
                if (_consultaRealizada == value) return;
                _consultaRealizada = value;
                RaisePropertyChanged(nameof(ConsultaRealizada));
            }
        }

        /// <summary>
        /// In the editable states this becomes the current user's code, and otherwise the stored
        /// inspector; the save writes it to the record.
        /// </summary>
        private string _cdUsuarioInspecao;

        public string CdUsuarioInspecao
        {
            get => _cdUsuarioInspecao;
            set
            {
                if (string.Equals(_cdUsuarioInspecao, value, StringComparison.Ordinal)) return;
                _cdUsuarioInspecao = value;
                RaisePropertyChanged(nameof(CdUsuarioInspecao));
            }
        }

        private string _nmUsuarioInspecao;

        public string NmUsuarioInspecao
        {
            get => _nmUsuarioInspecao;
            set
            {
                if (string.Equals(_nmUsuarioInspecao, value, StringComparison.Ordinal)) return;
                _nmUsuarioInspecao = value;
                RaisePropertyChanged(nameof(NmUsuarioInspecao));
            }
        }

        /// <summary>
        /// Unlike the lot and attachment heights, this height is stored, and it is recomputed only
        /// by the two load methods.
        /// </summary>
        private int _tamanhoCriterios;

        public int TamanhoCriterios
        {
            get => _tamanhoCriterios;
            set
            {
                if (_tamanhoCriterios == value) return;
                _tamanhoCriterios = value;
                RaisePropertyChanged(nameof(TamanhoCriterios));
            }
        }

        /// <summary>
        /// The list height is 90 per item with a minimum of 20. Example: 3 lots give 270. It is
        /// raised together with the list because it depends on the count.
        /// </summary>
        public int? TamanhoLote => InspRecebimentoLotes != null &&
                                   InspRecebimentoLotes.Count > 0
            ? InspRecebimentoLotes.Count * 90
            : 20;

        /// <summary>
        /// The rule matches TamanhoLote: 2 attachments give 180, while a null or empty list gives
        /// 20.
        /// </summary>
        public int? TamanhoAnexo => InspRecebimentoAnexos != null &&
                                    InspRecebimentoAnexos.Count > 0
            ? InspRecebimentoAnexos.Count * 90
            : 20;

        /// <summary>
        /// NrSeqInspecao, CdEmpresa and CdFilial are copied from the record on the first show.
        /// CarregarInspecao reads these keys because it replaces the record before reading it.
        /// </summary>
        private int _nrSeqInspecao;

        public int NrSeqInspecao
        {
            get => _nrSeqInspecao;
            set
            {
                if (_nrSeqInspecao == value) return;
                _nrSeqInspecao = value;
                RaisePropertyChanged(nameof(NrSeqInspecao));
            }
        }

        /// <summary>
        /// This value is also copied into each new lot and attachment, and ValidaAnalises checks it
        /// together with the branch.
        /// </summary>
        private int _cdEmpresa;

        public int CdEmpresa
        {
            get => _cdEmpresa;
            set
            {
                if (_cdEmpresa == value) return;
                _cdEmpresa = value;
                RaisePropertyChanged(nameof(CdEmpresa));
            }
        }

        private int _cdFilial;

        public int CdFilial
        {
            get => _cdFilial;
            set
            {
                if (_cdFilial == value) return;
                _cdFilial = value;
                RaisePropertyChanged(nameof(CdFilial));
            }
        }

        /// <summary>
        /// When true, ValidaLotes numbers the lot as a new one; EditaLote sets it false and
        /// EditaLotes sets it back to true.
        /// </summary>
        private bool _adicionaLote = true;

        public bool AdicionaLote
        {
            get => _adicionaLote;
            set
            {
                if (_adicionaLote == value) return;
                _adicionaLote = value;
                // EditarLote is raised here because it is the negation of this flag.
                RaisePropertyChanged(nameof(EditarLote));
                RaisePropertyChanged(nameof(AdicionaLote));
            }
        }

        public bool EditarLote => !AdicionaLote;

        /// <summary>
        /// This is the attachment counterpart of AdicionaLote: EditaAnexo sets it false and
        /// EditaAnexos sets it back to true.
        /// </summary>
        private bool _addAnexo = true;

        public bool AddAnexo
        {
            get => _addAnexo;
            set
            {
                if (_addAnexo == value) return;
                _addAnexo = value;
                RaisePropertyChanged(nameof(EditarAnexo));
                RaisePropertyChanged(nameof(AddAnexo));
            }
        }

        public bool EditarAnexo => !AddAnexo;

        #endregion Propriedades

        #region Commands

        /// <summary>
        /// The lambda parameter is the command parameter, not the property of the same name; it
        /// must be an attachment so that its number can be opened.
        /// </summary>
        public ICommand AbrirFotoListaCommand =>
            GetCommand(async InspecaoRecebimentoSelecionada =>
                await AbrirFoto(((InspecaoRecebimentoAnexos)InspecaoRecebimentoSelecionada).NrSeqAnexo));

        /// <summary>
        /// The command parameter is ignored, and 0 makes AbrirFoto open the pending photo or PDF
        /// instead of a stored attachment.
        /// </summary>
        public ICommand AbrirFotoCommand =>
            GetCommand(async InspecaoRecebimentoSelecionada => await AbrirFoto(0));

        public ICommand AbrirCameraCommand => GetCommand(AbrirCamera);

        /// <summary>
        /// The command parameter is cast to the attachment that should be removed, and ExcluirFoto
        /// confirms the removal before deleting it.
        /// </summary>
        public ICommand ExcluirFotoCommand =>
            GetCommand(async InspecaoRecebimentoSelecionada => await ExcluirFoto(
                (InspecaoRecebimentoAnexos)InspecaoRecebimentoSelecionada));

        /// <summary>
        /// Running this reloads from local storage using the stored keys, which discards any
        /// unsaved edits in the lists.
        /// </summary>
        public ICommand BuscaInspecaoCommand => GetCommand(CarregarInspecao);

        public ICommand BuscaInspecaoVinculadaCommand => GetCommand(BuscarInspecaoVinculada);

        /// <summary>
        /// Adding and updating lots share ValidaLotes; they differ in whether the lot is appended
        /// or replaced in place.
        /// </summary>
        public ICommand AdicionaLotesCommand => GetCommand(AdicionaLotes);

        public ICommand AtualizaLotesCommand => GetCommand(EditaLotes);

        public ICommand AdicionaAnexoCommand => GetCommand(AdicionaAnexo);

        /// <summary>
        /// The command parameter must be a lot instance from the list, because Remove and the
        /// renumbering act on that list.
        /// </summary>
        public ICommand RemoveLoteCommand => GetCommand(async InspecaoRecebimentoSelecionada =>
            await RemoveLote((InspecaoRecebimentoLotes)InspecaoRecebimentoSelecionada));

        /// <summary>
        /// This only loads the given lot into the form. The change takes effect through
        /// AtualizaLotesCommand.
        /// </summary>
        public ICommand EditaLoteCommand => GetCommand(async InspecaoRecebimentoSelecionada =>
            await EditaLote((InspecaoRecebimentoLotes)InspecaoRecebimentoSelecionada));

        public ICommand AtualizaInspecaoCommand => GetCommand(AtualizarInspecao);

        public ICommand HabilitaPncCommand => GetCommand(HabilitarPnc);

        public ICommand AbreImpressaoEtiquetaCommand =>
            GetCommand(AbreImpressaoEtiquetaLotes);

        public ICommand AbreNNCCommand =>
            GetCommand(AbreNNC);

        /// <summary>
        /// The command parameter is the criterion whose samples the sampling screen will show and
        /// may change.
        /// </summary>
        public ICommand AbreItemAmostragemCommand =>
             GetCommand(async InspecaoRecebimentoSelecionada =>
                await AbreItemAmostragem((InspecaoRecebimentoCriterios)InspecaoRecebimentoSelecionada));

        public ICommand HabilitarLacreCommand => GetCommand(HabilitarLacre);

        public ICommand AbreEspecifTecnicaCommand => GetCommand(AbreEspecifTecnica);

        public ICommand AtualizaAnexoCommand => GetCommand(EditaAnexos);

        /// <summary>
        /// This loads the given attachment into the form; AtualizaAnexoCommand then applies the
        /// edit.
        /// </summary>
        public ICommand EditaAnexoCommand => GetCommand(async InspecaoRecebimentoSelecionada =>
            await EditaAnexo((InspecaoRecebimentoAnexos)InspecaoRecebimentoSelecionada));

        public ICommand SelecionaTipoAnexoCommand => GetCommand(SelecionaTipoAnexo);

        public ICommand AdicionarArquivoCommand => GetCommand(AdicionarArquivo);
        #endregion

        #region Actions

        /// <summary>
        /// The record passed in supplies only its keys; OnShow reloads the whole inspection, from
        /// the server when opened for non-conformity and from local storage otherwise.
        /// </summary>
        public static async Task Open(InspecaoRecebimento inspecao,
            Filial filialSelecionado,
            bool habilitaNNC = false)
        {
            // All three values are set before the push, so they are in place when OnShow runs for
            // this screen.
            var viewModel = NavigationService.GetViewModel<JALBEREX7233_InspecaoViewModel>();
            viewModel.HabilitarNNC = habilitaNNC;
            viewModel.FilialSelecionada = filialSelecionado;
            viewModel.InspecaoRecebimentoSelecionada = inspecao;
            await NavigationService.PushModalAsync(viewModel);
        }

        public async Task ListarLocalProducao()
        {
            // IsProcessing is turned off in finally even when these list loads run inside a larger
            // load.
            try
            {
                IsProcessing = true;
                await CarregarLocalProducao();
            }
            catch (Exception ex)
            {
                // On failure the list and its selection are both cleared, so no selection remains
                // that points at a stale list.
                LocaisProducao = null;
                LocalProducaoSelecionado = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task ListarCategoria()
        {
            try
            {
                IsProcessing = true;
                await CarregarCategorias();
            }
            catch (Exception ex)
            {
                // A failed category load clears the list and its selection, leaving the category
                // unset on the next save.
                Categorias = null;
                CategoriaSelecionada = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task ListarSilo()
        {
            try
            {
                IsProcessing = true;
                await CarregarSilo();
            }
            catch (Exception ex)
            {
                // After a failed silo load no silo can be chosen, so new lots are saved without a
                // silo code.
                Silos = null;
                SiloSelecionado = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task ListarNegocios()
        {
            try
            {
                IsProcessing = true;
                await CarregarNegocios();
            }
            catch (Exception ex)
            {
                // With the business list cleared, Validacoes will refuse to save until a load
                // succeeds.
                Negocios = null;
                NegocioSelecionado = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task ListarIndices()
        {
            // These are the fixed punctuality index choices, from highest to lowest.
            Indices = new List<int> {100, 95, 90, 70, 50, 20, 0};
            await Task.CompletedTask;
        }

        public async Task ListarRespostaCondicoes()
        {
            // Display texts are sorted alphabetically, so the removed entry depends on the texts
            // and not on the enum order.
            var resp = Enum.GetValues(typeof(RespostaCondicoesInspecao))
                .Cast<RespostaCondicoesInspecao>()
                .Select(e => e.GetDisplay())
                .OrderBy(x => x)
                .ToList();
            // The first list drops the entry at position 1 of the alphabetical order, so it needs
            // at least two enum values; the second list keeps them all.
            resp.RemoveAt(1);
            RespostasCondicoes = resp;

            RespostasCondicoes_2 = Enum.GetValues(typeof(RespostaCondicoesInspecao))
                .Cast<RespostaCondicoesInspecao>()
                .Select(e => e.GetDisplay())
                .OrderBy(x => x)
                .ToList();
            await Task.CompletedTask;
        }

        public async Task ListarTipoAnexo()
        {
            // The types are sorted in descending order, so the alphabetically last display text
            // becomes the default selection below.
            TiposAnexo = Enum.GetValues(typeof(TipoDocumentoInspecaoAnexo))
                .Cast<TipoDocumentoInspecaoAnexo>()
                .Select(e => e.GetDisplay())
                .OrderByDescending(item => item)
                .ToList();
            TipoAnexoSelecionado = TiposAnexo.FirstOrDefault();
            await Task.CompletedTask;
        }

        public async Task ListarStatusAprovacao()
        {
            // Status names are the enum member names, which ToEnum converts back when saving, so
            // they are not display texts.
            StatusAprovacao = Enum.GetNames(typeof(ResultadoInspecaoRecebimento)).ToList();
            StatusAprovacaoSelecionado = StatusAprovacao.FirstOrDefault();
            await Task.CompletedTask;
        }

        /// <summary>
        /// The list is keyed only by the record's company and branch, so it needs the record to be
        /// loaded first.
        /// </summary>
        private async Task CarregarLocalProducao()
        {
            var lStorage = await InspRecebimentoLocalService.ListarLocalProducao(
                InspecaoRecebimentoSelecionada.CdEmpresa,
                InspecaoRecebimentoSelecionada.CdFilial);
            LocaisProducao = lStorage
                .OrderByDescending(x => x.CdLocalProducao).ToList();
        }

        /// <summary>
        /// Processes are looked up by the record's item alone.
        /// </summary>
        private async Task CarregarCategorias()
        {
            var lStorage = await InspRecebimentoLocalService.ListarProcesso(
                InspecaoRecebimentoSelecionada.CdItem);
            Categorias = lStorage
                .OrderByDescending(x => x.CdProcesso).ToList();
        }

        /// <summary>
        /// The lookup uses the production place stored on the record, not the current selection, so
        /// changing the selection does not reload silos.
        /// </summary>
        private async Task CarregarSilo()
        {
            var lStorage = await InspRecebimentoLocalService.ListarSilo(
                InspecaoRecebimentoSelecionada.CdEmpresa,
                InspecaoRecebimentoSelecionada.CdFilial,
                InspecaoRecebimentoSelecionada.CdLocalProducao,
                InspecaoRecebimentoSelecionada.CdItem);
            Silos = lStorage?
                .OrderByDescending(x => x.CdSilo).ToList();
        }

        private async Task CarregarNegocios()
        {
            var lStorage = await InspRecebimentoLocalService.ListarNegocio(
                InspecaoRecebimentoSelecionada.CdEmpresa,
                InspecaoRecebimentoSelecionada.CdFilial);
            Negocios = lStorage?
                .OrderByDescending(x => x.CdNegocio).ToList();
        }

        

        /// <summary>
        /// Option lists are filled on every show, while the inspection loads only the first time,
        /// so returning from child screens keeps the edits already made.
        /// </summary>
        public override async Task OnShow()
        {
            // The base OnShow runs first, and the IsFirstShow read below comes from the base
            // class.
            await base.OnShow();
            try
            {
                IsProcessing = true;
                await ListarTipoAnexo();
                await ListarIndices();
                await ListarStatusAprovacao();
                await ListarRespostaCondicoes();
                // On later shows the record and lists keep their in-memory edits, and only the
                // option lists above are rebuilt.
                if (IsFirstShow)
                {
                    // The keys are copied before the load because the load replaces the record
                    // that holds them.
                    NrSeqInspecao = InspecaoRecebimentoSelecionada.NrSeqInspecao;
                    CdEmpresa = InspecaoRecebimentoSelecionada.CdEmpresa;
                    CdFilial = InspecaoRecebimentoSelecionada.CdFilial;
                    if (HabilitarNNC)
                    {
                        await CarregarInspecaoNNC();
                    }
                    else
                    {
                        await CarregarInspecao();
                    }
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

        public async Task CarregarInspecao()
        {
            try
            {
                IsProcessing = true;
                // The record is replaced by an empty one before the await so bindings do not show
                // the previous inspection during the load.
                InspecaoRecebimentoSelecionada = new InspecaoRecebimento();
                InspecaoRecebimentoSelecionada =
                    await InspRecebimentoLocalService.Obter(CdEmpresa, CdFilial, NrSeqInspecao);
                // The option lists are loaded after Obter because they are keyed by the new
                // record's codes. The silo list goes last, since it uses the record's production
                // place.
                await ListarNegocios();
                await ListarCategoria();
                await ListarLocalProducao();
                await ListarSilo();

                // Only inspections in the Generate, Error or Overwrite integration state can be
                // edited, and then the current user becomes the inspector; otherwise the stored
                // inspector is shown read-only.
                if (InspecaoRecebimentoSelecionada.StatusIntegracao ==
                    StatusIntegracaoInspecao.Generate ||
                    InspecaoRecebimentoSelecionada.StatusIntegracao ==
                    StatusIntegracaoInspecao.Error ||
                    InspecaoRecebimentoSelecionada.StatusIntegracao ==
                    StatusIntegracaoInspecao.Overwrite)
                {
                    PermiteAtualizar = true;
                    CdUsuarioInspecao = UsuarioAtual.CdUsuario;
                    NmUsuarioInspecao = UsuarioAtual.NmUsuario;
                }
                else
                {
                    PermiteAtualizar = false;
                    CdUsuarioInspecao = InspecaoRecebimentoSelecionada?.CdUsuarioInspecao;
                    NmUsuarioInspecao = InspecaoRecebimentoSelecionada.NmUsuarioInspecao;
                }

                // PNC generation is on unless the stored flag is exactly "N", so a null flag also
                // counts as on.
                GerarPnc = InspecaoRecebimentoSelecionada.IdPnc != "N";

                // Each selection is found by code in its freshly loaded list. A missing code or a
                // code absent from the list leaves the selection null.
                NegocioSelecionado =
                    InspecaoRecebimentoSelecionada?.CdNegocio == null
                        ? null
                        : Negocios?.FirstOrDefault(x =>
                            x.CdNegocio == InspecaoRecebimentoSelecionada.CdNegocio.Value);
                // The enum name is used here so that the value matches an entry in
                // StatusAprovacao.
                StatusAprovacaoSelecionado =
                    InspecaoRecebimentoSelecionada.ResultadoInspecaoEnum.ToString();
                CategoriaSelecionada =
                    InspecaoRecebimentoSelecionada?.CdProcesso == null
                        ? null
                        : Categorias?.Where(x =>
                            x.CdProcesso ==
                            InspecaoRecebimentoSelecionada.CdProcesso.Value)
                            .FirstOrDefault();
                LocalProducaoSelecionado =
                    InspecaoRecebimentoSelecionada?.CdLocalProducao == null
                        ? null
                        : LocaisProducao?.FirstOrDefault(x =>
                            x.CdLocalProducao ==
                            InspecaoRecebimentoSelecionada.CdLocalProducao.Value);
                // The lists are taken by reference, so later edits to them also change the loaded
                // record.
                InspRecebimentoAnalises = InspecaoRecebimentoSelecionada?.Analises;
                InspRecebimentoLotes = InspecaoRecebimentoSelecionada?.Lotes;
                // The total is the nullable sum of the stored lots. With no lots it is 0, and with
                // no lot list it is null.
                QtItemRecebido = InspecaoRecebimentoSelecionada?.Lotes?.Sum(s =>
                    s.QtItemRecebido);
                // Only criteria that have possible results are listed; for each, the selected
                // result is the one whose value matches the stored answer, or null if none
                // matches.
                InspRecebimentoCriterios = InspecaoRecebimentoSelecionada?.Criterios
                    ?.Where(w => w.Resultados.Count > 0).ToList();
                InspRecebimentoCriterios?.ForEach(f =>
                    f.ResultadoSelecionado = f.Resultados.Where(w =>
                        w.VlRptInspecao == f.VlRptInspecao).FirstOrDefault());
                // The list height is 81 per criterion with a minimum of 20. Example: 4 criteria
                // give 324.
                TamanhoCriterios = InspRecebimentoCriterios != null &&
                                   InspRecebimentoCriterios.Count > 0
                    ? InspRecebimentoCriterios.Count * 81
                    : 20;
                // Anexos holds attachments of both this inspection and the linked one; they are
                // split by NrSeqInspecao into the editable list and the read-only linked list.
                InspRecebimentoAnexos = InspecaoRecebimentoSelecionada?.Anexos
                    ?.Where(w => w.NrSeqInspecao == InspecaoRecebimentoSelecionada.NrSeqInspecao).ToList();
                // A null linked number compares as false, so the linked list and number are set
                // only when a positive number is stored.
                if (InspecaoRecebimentoSelecionada.NrSeqInspecaoVinculada > 0)
                {
                    InspRecebimentoAnexosVinculada = InspecaoRecebimentoSelecionada.Anexos
                        .Where(w => w.NrSeqInspecao ==
                                    InspecaoRecebimentoSelecionada.NrSeqInspecaoVinculada.Value).ToList();
                    NrInspecaoVinculada = InspecaoRecebimentoSelecionada?.NrSeqInspecaoVinculada;
                }

                // The NNC button is enabled only when a non-conformity number already exists.
                HabilitarNNC = InspecaoRecebimentoSelecionada.NrSeqNNC.HasValue;
                // HabilitarLacre can clear the record's seal number during the load when the seal
                // answer is not one of its two accepted texts.
                await HabilitarLacre();
                ConsultaRealizada = InspecaoRecebimentoSelecionada != null;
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
        /// The NNC load reads the record from the server, not local storage, and does not set
        /// production place, silo, edit permission or inspector.
        /// </summary>
        public async Task CarregarInspecaoNNC()
        {
            try
            {
                IsProcessing = true;
                // Unlike the local load, the key comes from the current record and not from the
                // NrSeqInspecao property, and the result replaces that record.
                InspecaoRecebimentoSelecionada =
                    await InspRecebimentoService.ObterMatriz(CdEmpresa, CdFilial, InspecaoRecebimentoSelecionada.NrSeqInspecao);
                // Only business and category lists are reloaded here, so the production place and
                // silo lists keep their previous contents.
                await ListarNegocios();
                await ListarCategoria();
                NegocioSelecionado =
                    InspecaoRecebimentoSelecionada?.CdNegocio == null
                        ? null
                        : Negocios?.FirstOrDefault(x =>
                            x.CdNegocio == InspecaoRecebimentoSelecionada.CdNegocio.Value);
                StatusAprovacaoSelecionado =
                    InspecaoRecebimentoSelecionada.ResultadoInspecaoEnum.ToString();
                CategoriaSelecionada =
                    InspecaoRecebimentoSelecionada?.CdProcesso == null
                        ? null
                        : Categorias?.Where(x =>
                            x.CdProcesso ==
                            InspecaoRecebimentoSelecionada.CdProcesso.Value)
                            .FirstOrDefault();

                InspRecebimentoAnalises = InspecaoRecebimentoSelecionada?.Analises;
                InspRecebimentoLotes = InspecaoRecebimentoSelecionada?.Lotes;
                QtItemRecebido = InspecaoRecebimentoSelecionada?.Lotes?.Sum(s =>
                    s.QtItemRecebido);
                // Criteria are filtered and their selections rebuilt in the same way as in the
                // local load, so a value that matches nothing leaves the selection null.
                InspRecebimentoCriterios = InspecaoRecebimentoSelecionada?.Criterios
                    ?.Where(w => w.Resultados.Count > 0).ToList();
                InspRecebimentoCriterios?.ForEach(f =>
                    f.ResultadoSelecionado = f.Resultados.Where(w =>
                        w.VlRptInspecao == f.VlRptInspecao).FirstOrDefault());
                TamanhoCriterios = InspRecebimentoCriterios != null &&
                                   InspRecebimentoCriterios.Count > 0
                    ? InspRecebimentoCriterios.Count * 81
                    : 20;
                // The attachments are split the same way as in the local load, here using the
                // number carried by the server record.
                InspRecebimentoAnexos = InspecaoRecebimentoSelecionada?.Anexos
                    ?.Where(w => w.NrSeqInspecao == InspecaoRecebimentoSelecionada.NrSeqInspecao).ToList();
                if (InspecaoRecebimentoSelecionada.NrSeqInspecaoVinculada > 0)
                {
                    InspRecebimentoAnexosVinculada = InspecaoRecebimentoSelecionada.Anexos
                        .Where(w => w.NrSeqInspecao ==
                                    InspecaoRecebimentoSelecionada.NrSeqInspecaoVinculada.Value).ToList();
                    NrInspecaoVinculada = InspecaoRecebimentoSelecionada?.NrSeqInspecaoVinculada;
                }

                // This step runs before ConsultaRealizada is set, as in the local load, so the
                // seal flag is ready when the screen treats the query as done.
                await HabilitarLacre();
                ConsultaRealizada = InspecaoRecebimentoSelecionada != null;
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

        public async Task BuscarInspecaoVinculada()
        {
            try
            {
                IsProcessing = true;
                // A null linked number compares as false, so a missing linked inspection takes the
                // else branch and shows the fields again.
                if (InspecaoRecebimentoSelecionada.NrSeqInspecaoVinculada > 0)
                {
                    // The four supplier-manufacturing codes are cleared on the record itself, so a
                    // later save stores them as null.
                    InspecaoVinculada = false;
                    InspecaoRecebimentoSelecionada.CdFornecFabricacao = null;
                    InspecaoRecebimentoSelecionada.CdEstabFornecFabricacao = null;
                    InspecaoRecebimentoSelecionada.CdSerieDocFornecFabricacao = null;
                    InspecaoRecebimentoSelecionada.CdDocFornecFabricacao = null;
                    // Setting the property to null and back forces a PropertyChanged, because the
                    // setter skips a value equal to the current one; bindings re-read the cleared
                    // fields this way. The same null-then-restore pattern is used for lists and
                    // selections throughout this class.
                    var inspecaoRecebimento = InspecaoRecebimentoSelecionada;
                    InspecaoRecebimentoSelecionada = null;
                    InspecaoRecebimentoSelecionada = inspecaoRecebimento;
                }
                else
                {
                    // With no linked inspection number the supplier-manufacturing fields are shown
                    // again; with one they are cleared and hidden.
                    InspecaoVinculada = true;
                }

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

        public async Task<bool> ValidaLotes()
        {
            try
            {
                // These fields are written to the form's lot before any check, so a lot that fails
                // validation still carries them on that object.
                InspRecebimentoLoteSelecionado.NrSeqInspecao =
                    InspecaoRecebimentoSelecionada.NrSeqInspecao;
                InspRecebimentoLoteSelecionado.IdSituacao = IdRecusaLote ? "R" : "A";
                // Without a selected silo the lot's silo code becomes null, and the silo check
                // further down is skipped.
                InspRecebimentoLoteSelecionado.CdSilo = SiloSelecionado?.CdSilo;
                // In add mode the new lot number is the list count plus one, so numbers stay 1..n
                // only while RemoveLote renumbers after each removal. Example: with 3 lots the
                // next gets 4. Edit mode keeps the lot's existing number.
                InspRecebimentoLoteSelecionado.NrSeqLote =
                    InspRecebimentoLoteSelecionado.NrSeqLote = AdicionaLote
                        ? InspRecebimentoLotes.Count + 1
                        : InspRecebimentoLoteSelecionado.NrSeqLote;
                InspRecebimentoLoteSelecionado.CdEmpresa = CdEmpresa;
                InspRecebimentoLoteSelecionado.CdFilial = CdFilial;

                // The current user is recorded on each lot that is added or edited, replacing any
                // earlier user on an edited lot.
                InspRecebimentoLoteSelecionado.IdUsuario = UsuarioAtual.CdUsuario;

                // A lot without a parsed quantity is refused, so every lot added keeps a value
                // that the quantity sums below can use.
                if (!InspRecebimentoLoteSelecionado.QtItemRecebido.HasValue)
                {
                    throw new JALBEREXException("Qt de item não informada ou no formato incorreto");
                }

                // DtValidade is truncated to its date but DtProducao keeps its time, so a validity
                // set to the same day as a production time later than midnight is rejected.
                if (InspRecebimentoLoteSelecionado.DtValidade.Date <
                    InspRecebimentoLoteSelecionado.DtProducao)
                {
                    throw new JALBEREXException(
                        "Data de Validade não pode ser menor que a data de produção!");
                }

                // The silo is checked against local storage only when one is selected, using the
                // record's production place and item as keys.
                if (SiloSelecionado != null)
                {
                    // CdLocalProducao.Value throws if the inspection has no production place while
                    // a silo is selected; the exception is shown and the lot is not validated.
                    if (await InspRecebimentoLocalService.ValidaSilo(
                        InspecaoRecebimentoSelecionada.CdEmpresa,
                        InspecaoRecebimentoSelecionada.CdFilial,
                        InspecaoRecebimentoSelecionada.CdLocalProducao.Value,
                        InspecaoRecebimentoSelecionada.CdItem,
                        InspRecebimentoLoteSelecionado.CdSilo) == false)
                    {
                        throw new JALBEREXException("Silo não encontrado");
                    }
                }

                // Every failure path throws, so the catch shows the message and the caller sees
                // false.
                return true;
            }
            catch (Exception ex)
            {
                DisplayError(ex);
                return false;
            }
        }

        public async Task AdicionaLotes()
        {
            try
            {
                // A false result means ValidaLotes has already shown the error, so nothing else
                // happens here.
                if (await ValidaLotes())
                {
                    // The selected lot object itself is added, and a fresh one replaces it
                    // afterwards, so later edits to the form do not change the added lot.
                    InspRecebimentoLotes.Add(InspRecebimentoLoteSelecionado);
                    // Reassigning through null also raises TamanhoLote, so the list height grows
                    // to match the new count.
                    var lotes = InspRecebimentoLotes;
                    InspRecebimentoLotes = null;
                    InspRecebimentoLotes = lotes;
                    // The received total is the sum over all lots; QtItemRecebido is nulled first
                    // so the binding refreshes even when the total is unchanged.
                    var qtTotalLote = InspRecebimentoLotes.Sum(x => x.QtItemRecebido);
                    QtItemRecebido = null;
                    QtItemRecebido = qtTotalLote;
                    // The new form lot gets fresh dates, while IdRecusaLote and SiloSelecionado
                    // keep their values for the next lot.
                    InspRecebimentoLoteSelecionado = new InspecaoRecebimentoLotes
                        { DtValidade = DateTime.Now, DtProducao = DateTime.Now };
                }
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        public async Task EditaLotes()
        {
            try
            {
                if (await ValidaLotes())
                {
                    // The edited lot is the same instance already in the list, so IndexOf finds it
                    // by reference and the assignment keeps it in place.
                    var index = InspRecebimentoLotes.IndexOf(InspRecebimentoLoteSelecionado);
                    InspRecebimentoLotes[index] = InspRecebimentoLoteSelecionado;
                    var qtTotalLote = InspRecebimentoLotes.Sum(x => x.QtItemRecebido);
                    QtItemRecebido = null;
                    QtItemRecebido = qtTotalLote;
                    InspRecebimentoLoteSelecionado = new InspecaoRecebimentoLotes
                        { DtValidade = DateTime.Now, DtProducao = DateTime.Now };
                    // Returning to add mode before the list refresh means the next validation
                    // numbers a new lot.
                    AdicionaLote = true;
                    var lotes = InspRecebimentoLotes;
                    InspRecebimentoLotes = null;
                    InspRecebimentoLotes = lotes;
                }
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        public async Task EditaAnexos()
        {
            try
            {
                IsProcessing = true;

                // Only the description is checked on edit; the file, path and number of the
                // attachment stay as they were when it was added.
                if (string.IsNullOrEmpty(InspRecebimentoAnexoSelecionado.DsAnexo))
                {
                    throw new JALBEREXException("Informe a descrição do anexo");
                }

                // The attachment type is stored as a char made from the enum's integer value,
                // found from the display text in TipoAnexoSelecionado.
                InspRecebimentoAnexoSelecionado.IdTipoAnexo = (char)(int)
                    EnumExtensions.GetEnumFromDescription<TipoDocumentoInspecaoAnexo>(TipoAnexoSelecionado);

                // As with lots, the attachment being edited is the instance from the list, so
                // IndexOf locates it.
                var index = InspRecebimentoAnexos.IndexOf(InspRecebimentoAnexoSelecionado);
                // The slot is reassigned with the same instance, so the list only needs to be
                // rebound afterwards.
                InspRecebimentoAnexos[index] = InspRecebimentoAnexoSelecionado;
                var anexos = InspRecebimentoAnexos;
                InspRecebimentoAnexos = null;
                InspRecebimentoAnexos = anexos;
                RaisePropertyChanged(nameof(InspRecebimentoAnexos));
                InspRecebimentoAnexoSelecionado = new InspecaoRecebimentoAnexos();
                // Add mode is restored, so the next save of the form appends a new attachment.
                AddAnexo = true;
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

        private async Task AbrirCamera()
        {
            // The capture result reports whether the device supports it, and the path and bytes
            // are used only when it does.
            var image = await CaptureImage.CameraCapture();

            if (image.Supported)
            {
                PhotoPath = image.PhotoPath;
                FotoByte = image.PhotoByte;
                IsImage = true;
                // After a capture the default description is rebuilt for the currently selected
                // type.
                await SelecionaTipoAnexo();
            }
            else
            {
                DisplayAlert("Opção de captura de imagem não suportada pelo dispositivo, Versão mínima Android 5 Lollipop.");
            }
        }

        private async Task AbrirFoto(int seq)
        {
            try
            {
                IsProcessing = true;

                // With a null attachment list nothing opens, and finally still turns IsProcessing
                // off.
                if (InspRecebimentoAnexos == null)
                {
                    return;
                }

                // A positive number opens a stored attachment; zero opens the file just taken or
                // picked and not yet added.
                if (seq > 0)
                {
                    // The connection is checked before every stored attachment, even when its
                    // bytes are already present locally.
                    ValidaConexao();
                    // If no attachment has this number, the null result throws on the next line
                    // and the catch shows the error.
                    var foto = InspRecebimentoAnexos
                        .FirstOrDefault(f => f.NrSeqAnexo == seq);
                    // When the bytes were not loaded locally they are fetched from the server,
                    // which is why the connection is checked first.
                    var anexos = foto.ImagemAnexoByte == null
                        ? await InspRecebimentoService.ConsultaImagemMatriz(
                            foto.NrSeqInspecao, foto.NrSeqAnexo)
                        : foto;
                    // The file is written to the cache under a fixed name, so each opening
                    // overwrites the previous temporary file; the extension comes from the content
                    // so the launcher picks a suitable viewer.
                    var fileName = "temp." + GetFileType(anexos.ImagemAnexoByte);
                    var fileLocal = System.IO.Path.Combine(
                        FileSystem.CacheDirectory, fileName);
                    // The bytes are written synchronously to the cache file before the launcher
                    // opens it.
                    System.IO.File.WriteAllBytes(fileLocal, anexos.ImagemAnexoByte);
                    await Launcher.OpenAsync(new OpenFileRequest
                    {
                        File = new ReadOnlyFile(fileLocal)
                    });
                    return;
                }

                // IsImage decides whether the photo or the PDF path is opened, so the flag must be
                // set by the last capture or pick.
                if (string.IsNullOrEmpty(IsImage
                    ? PhotoPath
                    : PdfPath))
                {
                    throw new JALBEREXException("Não há anexo a ser exibido");
                }

                // A pending file is opened from its original path. No bytes are written, and no
                // copy is made in the cache.
                await Launcher.OpenAsync(new OpenFileRequest
                {
                    File = new ReadOnlyFile(IsImage ? PhotoPath : PdfPath)
                });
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

        public async Task AdicionaAnexo()
        {
            try
            {
                IsProcessing = true;

                // The path and bytes copied depend on IsImage, which AbrirCamera and
                // AdicionarArquivo set to match the source last used.
                InspRecebimentoAnexoSelecionado.ImagemAnexo =
                    IsImage ? PhotoPath : PdfPath;
                InspRecebimentoAnexoSelecionado.ImagemAnexoByte =
                    IsImage ? FotoByte : PdfBytes;
                // The program code, company, branch and user are stamped on every new attachment
                // before the validations below.
                InspRecebimentoAnexoSelecionado.CdPrograma = CdProgramaAtual;
                InspRecebimentoAnexoSelecionado.CdEmpresa = CdEmpresa;
                InspRecebimentoAnexoSelecionado.CdFilial = CdFilial;
                InspRecebimentoAnexoSelecionado.IdUsuario = UsuarioAtual.CdUsuario;
                // The checks run after the fields are filled, so a failed add leaves the form
                // object partly filled for the next try.
                if (string.IsNullOrEmpty(InspRecebimentoAnexoSelecionado.ImagemAnexo))
                {
                    throw new JALBEREXException("Nenhum anexo selecionado");
                }

                if (string.IsNullOrEmpty(InspRecebimentoAnexoSelecionado.DsAnexo))
                {
                    throw new JALBEREXException("Informe a descrição do anexo");
                }

                // Attachment numbers are count plus one, kept 1..n by the renumbering in
                // ExcluirFoto. Example: inspection 512 with 2 attachments gives the new image path
                // "512_3.jpg".
                InspRecebimentoAnexoSelecionado.NrSeqAnexo =
                    InspRecebimentoAnexos.Count + 1;
                // If an older attachment still uses the first candidate path, the number goes up.
                // For example, when "512_3.jpg" is taken the path becomes "512_4.jpg", while
                // NrSeqAnexo stays 3.
                InspRecebimentoAnexoSelecionado.DsCaminhoAnexo = CaminhoLivre(InspRecebimentoAnexos,
                    InspecaoRecebimentoSelecionada.NrSeqInspecao + "_",
                    InspRecebimentoAnexoSelecionado.NrSeqAnexo, IsImage ? ".jpg" : ".pdf");
                // The type stored is the selected display text turned into the enum and cast to a
                // char through its integer value.
                InspRecebimentoAnexoSelecionado.IdTipoAnexo = (char)(int)
                    EnumExtensions.GetEnumFromDescription<TipoDocumentoInspecaoAnexo>(TipoAnexoSelecionado);
                InspRecebimentoAnexoSelecionado.NrSeqInspecao =
                    InspecaoRecebimentoSelecionada.NrSeqInspecao;
                // The form object itself is added, and a new object replaces it below so that
                // further typing does not change the added attachment.
                InspRecebimentoAnexos.Add(InspRecebimentoAnexoSelecionado);
                var anexos = InspRecebimentoAnexos;
                InspRecebimentoAnexos = null;
                InspRecebimentoAnexos = anexos;
                InspRecebimentoAnexoSelecionado = new InspecaoRecebimentoAnexos();
                // The pending paths are cleared so the same file is not added twice by mistake.
                PhotoPath = null;
                PdfPath = null;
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

        private async Task ExcluirFoto(InspecaoRecebimentoAnexos foto)
        {
            try
            {
                // A null attachment list makes the removal a silent no-op.
                if (InspRecebimentoAnexos == null)
                {
                    return;
                }

                // Attachments can only be removed while the inspection may still be updated,
                // meaning it has one of the editable integration statuses.
                if (PermiteAtualizar == false)
                {
                    throw new JALBEREXException("Não é possível remover foto, Inspeção já atualizada");
                }

                if (!await DisplayConfirm("Confirma a exclusão da imagem?"))
                {
                    return;
                }

                // Remove takes out the first item equal to the given attachment. If none matches,
                // the list is unchanged but is still renumbered.
                InspRecebimentoAnexos.Remove(foto);
                // After a removal the remaining attachments are renumbered from 1 in list order,
                // so the count-plus-one rule for the next attachment cannot reuse a live number.
                var i = 1;
                foreach (var anexo in InspRecebimentoAnexos)
                {
                    anexo.NrSeqAnexo = i;
                    i++;
                }

                // Reassigning through null refreshes the list and TamanhoAnexo after the removal.
                var anexos = InspRecebimentoAnexos;
                InspRecebimentoAnexos = null;
                InspRecebimentoAnexos = anexos;
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        private async Task RemoveLote(InspecaoRecebimentoLotes lote)
        {
            // Removal is not wrapped in try/catch, so exceptions from the confirm or from the list
            // go to the command caller.
            if (InspRecebimentoLotes == null)
            {
                return;
            }

            if (!await DisplayConfirm("Confirma a exclusão do lote?"))
            {
                return;
            }

            // Removing a lot from this list also removes it from the record's Lotes, since both
            // refer to the same list after a load.
            InspRecebimentoLotes.Remove(lote);
            // Lots are renumbered from 1 after a removal for the same reason; the received total
            // is then recomputed from the remaining lots.
            var i = 1;
            foreach (var inspecaoLotes in InspRecebimentoLotes)
            {
                inspecaoLotes.NrSeqLote = i;
                i++;
            }

            var lotes = InspRecebimentoLotes;
            InspRecebimentoLotes = null;
            InspRecebimentoLotes = lotes;
            // After a removal the received total is recomputed, so removing the only lot makes it
            // 0.
            var qtTotalLote = InspRecebimentoLotes.Sum(x => x.QtItemRecebido);
            QtItemRecebido = null;
            QtItemRecebido = qtTotalLote;
        }

        /// <summary>
        /// The storage path prefixo + n + sufixo with the first n from nr that no attachment in the
        /// list has yet, as a delete renumbers the rest but keeps their paths. Shared with the NNC
        /// screen, whose paths end in "_NNC_".
        /// </summary>
        internal static string CaminhoLivre(List<InspecaoRecebimentoAnexos> anexos, string prefixo, int nr, string sufixo)
        {
            // The loop tries nr, nr+1, and so on, until no attachment has that exact path.
            // Attachments with a null path never match.
            while (anexos.Any(a => a.DsCaminhoAnexo == prefixo + nr + sufixo))
            {
                nr++;
            }
            return prefixo + nr + sufixo;
        }

        private async Task EditaLote(InspecaoRecebimentoLotes lote)
        {
            // Edit mode makes ValidaLotes keep the lot's existing number instead of assigning the
            // list count plus one.
            AdicionaLote = false;
            IdRecusaLote = lote.IdSituacao == "R";
            // The silo is looked up by the lot's code. If the silo list is null or lacks that
            // code, no silo is selected.
            SiloSelecionado = Silos?.FirstOrDefault(x => x.CdSilo == lote.CdSilo);
            // The form is bound to the listed lot instance itself, so the form's edits change the
            // lot in the list even before the update command validates them.
            InspRecebimentoLoteSelecionado = null;
            InspRecebimentoLoteSelecionado = lote;
        }

        private async Task EditaAnexo(InspecaoRecebimentoAnexos anexo)
        {
            // This sets edit mode, so the form's save button runs EditaAnexos instead of adding.
            AddAnexo = false;
            InspRecebimentoAnexoSelecionado = null;
            InspRecebimentoAnexoSelecionado = anexo;
            // The type list is rebuilt in the same order as in ListarTipoAnexo before the stored
            // type is selected, so the selection matches an entry.
            TiposAnexo = Enum.GetValues(typeof(TipoDocumentoInspecaoAnexo))
                .Cast<TipoDocumentoInspecaoAnexo>()
                .Select(e => e.GetDisplay())
                .OrderByDescending(item => item)
                .ToList();

            // The selection is the display text of the attachment's stored type, which EditaAnexos
            // converts back when saving.
            TipoAnexoSelecionado = InspRecebimentoAnexoSelecionado.TipoDocEnum.GetDisplay();
        }

        private async Task<bool> Validacoes()
        {
            try
            {
                // The business check runs first and for every result, so no other check is reached
                // without one.
                if (NegocioSelecionado == null)
                {
                    throw new JALBEREXException("Informe o Negócio");
                }

                // Rejected or conditioned inspections need every condition and the truck seal
                // answered before saving.
                if (InspecaoRecebimentoSelecionada.ResultadoInspecaoEnum ==
                    ResultadoInspecaoRecebimento.Reject ||
                    InspecaoRecebimentoSelecionada.ResultadoInspecaoEnum ==
                    ResultadoInspecaoRecebimento.Conditioned)
                {
                    // All five answers must be non-null, and an empty string passes because only
                    // null is tested.
                    if (InspecaoRecebimentoSelecionada.IdCondHigCaminhao == null ||
                        InspecaoRecebimentoSelecionada.IdCondHigProduto == null ||
                        InspecaoRecebimentoSelecionada.IdCondIntegEmbalagem == null ||
                        InspecaoRecebimentoSelecionada.IdCondIntegCaminhao == null ||
                        InspecaoRecebimentoSelecionada.IdLacreCaminhao == null)
                    {
                        throw new JALBEREXException(
                            "Uma ou mais condições não foram avalidas");
                    }
                }

                // Every result other than in-progress needs at least one lot.
                if (InspecaoRecebimentoSelecionada
                    .ResultadoInspecaoEnum !=
                    ResultadoInspecaoRecebimento.InspectionInProgress &&
                    InspRecebimentoLotes.Count == 0)
                {
                    throw new JALBEREXException("Nenhum lote informado");
                }

                // Rejected and in-progress inspections require observations; an empty string
                // passes because only null is checked.
                if (InspecaoRecebimentoSelecionada.ResultadoInspecaoEnum ==
                    ResultadoInspecaoRecebimento.Reject ||
                    InspecaoRecebimentoSelecionada.ResultadoInspecaoEnum ==
                    ResultadoInspecaoRecebimento.InspectionInProgress)
                {
                    if (InspecaoRecebimentoSelecionada.DsObservacao == null)
                    {
                        throw new JALBEREXException(
                            "Obrigatório Informar o campo Observações");
                    }
                }

                // With PNC on, the PNC observation must be non-empty; with it off the save clears
                // that observation instead.
                if (GerarPnc)
                {
                    if (string.IsNullOrEmpty(InspecaoRecebimentoSelecionada.DsObservacaoPnc))
                        throw new JALBEREXException("Obrigatório informar observação para Workflow PNC");
                }


                // When the lot total differs from the invoice quantity the user must confirm, and
                // a refusal cancels the save.
                if (InspecaoRecebimentoSelecionada
                        .ResultadoInspecaoEnum !=
                    ResultadoInspecaoRecebimento
                        .InspectionInProgress)
                {
                    // The nullable comparison counts a null invoice quantity as different from any
                    // lot total. For example, lots of 10 and 5 against an invoice quantity of 20
                    // ask for confirmation.
                    if (InspRecebimentoLotes.Sum(s => s.QtItemRecebido) !=
                        InspecaoRecebimentoSelecionada.QtItemRcb)
                    {
                        if (!await DisplayConfirm(
                            "Quantidade de itens recebidos dos lotes inspecionados diferente da Quantidade da nota, deseja continuar?"))
                        {
                            throw new JALBEREXException("Operação cancelada");
                        }
                    }
                }

                // ValidaAnalises returns a message that needs confirming, or null when there is
                // nothing to confirm.
                var alert = ValidaAnalises();
                if (alert != null)
                {
                    // Refusing the prompt throws a cancel message, so the catch shows it and the
                    // save stops.
                    if (!await DisplayConfirm(alert))
                    {
                        throw new JALBEREXException("Operação cancelada");
                    }
                }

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
        /// Builds the lab analysis warning. A rejected-analysis message replaces the
        /// pending-analysis one when both apply, so at most one is shown.
        /// </summary>
        public string ValidaAnalises()
        {
            // A null result means that neither of the conditions below applied.
            string alert = null;
            // Only analyses whose situation is exactly "Enviada" count as not released.
            var analisesPreenchidas = InspRecebimentoAnalises.Count(a => a.SituacaoAnalise == "Enviada");
            if (analisesPreenchidas > 0)
            {
                // Pending lab analyses are flagged only for these company and branch pairs and
                // these two items.
                if (((CdEmpresa == 30 && CdFilial == 281) 
                    || (CdEmpresa == 30 && CdFilial == 752)
                    || (CdEmpresa == 30 && CdFilial == 929)
                    || (CdEmpresa == 36 && CdFilial == 794)
                    || (CdEmpresa == 36 && CdFilial == 801)
                    || (CdEmpresa == 36 && CdFilial == 815))
                    && (InspecaoRecebimentoSelecionada.CdItem == 248606 
                    || InspecaoRecebimentoSelecionada.CdItem == 255505))
                {
                    alert = $"Existem {analisesPreenchidas} resultados de análises NÃO LIBERADOS pelo " +
                            "laboratório. Confirma finalizar a inspeção  ?";
                }
            }
            // The rejected-analysis check runs only for an approved result, compared with the
            // display text "Aprovado".
            if (StatusAprovacaoSelecionado == "Aprovado")
            {
                // The rejected check runs after the pending one and overwrites its message, as the
                // summary above states.
                var analisesRejeitas = InspRecebimentoAnalises.Count(a => a.SituacaoAnalise == "Rejeitada");
                if (analisesRejeitas > 0)
                {
                    alert = $"Existem {analisesRejeitas} resultados de análise com situação " +
                            "de REJEITADA !" +
                            " Confirma finalizar a inspeção ?";
                }
            }

            return alert;
        }

        public async Task AtualizarInspecao()
        {
            try
            {
                IsProcessing = true;
                // The chosen status is written to the record before validation, because Validacoes
                // reads the result from the record.
                InspecaoRecebimentoSelecionada.ResultadoInspecaoEnum =
                    StatusAprovacaoSelecionado.ToEnum<ResultadoInspecaoRecebimento>();
                if (await Validacoes())
                {
                    // The inspector chosen by the load, which is the current user in editable
                    // states, is written onto the record.
                    InspecaoRecebimentoSelecionada.CdUsuarioInspecao = CdUsuarioInspecao;
                    InspecaoRecebimentoSelecionada.NmUsuarioInspecao = NmUsuarioInspecao;
                    // The edited lists replace the record's collections, while linked attachments
                    // held only in their own list are left out.
                    InspecaoRecebimentoSelecionada.Lotes = InspRecebimentoLotes;
                    InspecaoRecebimentoSelecionada.Anexos = InspRecebimentoAnexos;
                    // The chosen result of each criterion is copied into its stored value and id;
                    // criteria with no selection keep their old values.
                    foreach (var item in InspRecebimentoCriterios)
                    {
                        if (item.ResultadoSelecionado != null)
                        {
                            item.VlRptInspecao = item.ResultadoSelecionado.VlRptInspecao;
                            item.IdRptInspecao = item.ResultadoSelecionado.IdRptInspecao;
                        }
                    }

                    InspecaoRecebimentoSelecionada.Criterios = InspRecebimentoCriterios;
                    // Each code comes from its selection, so a cleared selection saves null for
                    // that code.
                    InspecaoRecebimentoSelecionada.CdNegocio =
                        NegocioSelecionado?.CdNegocio;
                    InspecaoRecebimentoSelecionada.CdProcesso =
                        CategoriaSelecionada?.CdProcesso;
                    InspecaoRecebimentoSelecionada.CdLocalProducao =
                        LocalProducaoSelecionado?.CdLocalProducao;
                    InspecaoRecebimentoSelecionada.VlIndicePontualidade = IndiceSelecionado;
                    // The inspection date is set to now for every result except Approved.
                    if (InspecaoRecebimentoSelecionada.ResultadoInspecaoEnum !=
                        ResultadoInspecaoRecebimento.Approved)
                    {
                        InspecaoRecebimentoSelecionada.DtInspecao = DateTime.Now;
                    }

                    // When PNC is off its observation is cleared and the flag is "N"; when on the
                    // flag is "S", which the load reads back through GerarPnc.
                    if (GerarPnc == false)
                    {
                        InspecaoRecebimentoSelecionada.DsObservacaoPnc = null;
                        InspecaoRecebimentoSelecionada.IdPnc = "N";
                    }
                    else
                    {
                        InspecaoRecebimentoSelecionada.IdPnc = "S";
                    }

                    // The same status is stored again as a char made from the enum's integer
                    // value.
                    InspecaoRecebimentoSelecionada.IdInspecaoAprovada =
                        (char)(int)StatusAprovacaoSelecionado.ToEnum<ResultadoInspecaoRecebimento>();
                    // Each save sets the integration state to Overwrite, which keeps the
                    // inspection editable after it is reloaded.
                    InspecaoRecebimentoSelecionada.IdIntegracao =
                        Convert.ToInt32(StatusIntegracaoInspecao.Overwrite);
                    // The whole record is written to local storage in one call. If it fails, the
                    // catch shows the error and no reload happens.
                    await InspRecebimentoLocalService
                        .AtualizarInspecaoRecebimento(InspecaoRecebimentoSelecionada);
                    // Reloading after the save rebuilds every list and selection from what was
                    // stored.
                    await CarregarInspecao();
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

        private async Task AbreImpressaoEtiquetaLotes()
        {
            try
            {
                IsProcessing = true;
                // The connection is checked before the label printing screen opens.
                ValidaConexao();
                // The record's Lotes list is passed, which is the same list being edited here,
                // along with the current received total.
                await JALBEREX7233_ImprimirEtiquetaViewModel.Open(
                    InspecaoRecebimentoSelecionada.Lotes,
                    InspecaoRecebimentoSelecionada, QtItemRecebido,
                    InspecaoRecebimentoSelecionada.CdUnidadeMedida);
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

        private async Task AbreNNC()
        {
            try
            {
                IsProcessing = true;
                ValidaConexao();
                // With no non-conformity yet, every lot's deviation quantity is first set to its
                // received quantity, and the record is reloaded from the server after the lot
                // screen closes. With one already present, that non-conformity is opened instead.
                if (!InspecaoRecebimentoSelecionada.NrSeqNNC.HasValue)
                {
                    // The lot loop reads the record's Lotes without a null check, so the record
                    // must hold a lot list.
                    foreach (var rl in InspecaoRecebimentoSelecionada.Lotes)
                    {
                        rl.QtDesvio = rl.QtItemRecebido;
                    }

                    // The branch is cast to Filial before it is passed to the lot screen.
                    await JALBEREX7233_LotesNNCViewModel.Open(InspecaoRecebimentoSelecionada,
                        QtItemRecebido,
                        InspecaoRecebimentoSelecionada.CdUnidadeMedida,(Filial)FilialSelecionada);
                    // The server reload replaces the record and its lists, bringing back any NNC
                    // number the lot screen created.
                    await CarregarInspecaoNNC();
                }
                else
                {
                    // The existing NNC screen receives null as its second argument, together with
                    // the branch cast to Filial.
                    await JALBEREX7233_InspecaoNNCViewModel.Open(InspecaoRecebimentoSelecionada,null,(Filial)FilialSelecionada);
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

        private async Task AbreEspecifTecnica()
        {
            try
            {
                IsProcessing = true;
                // The technical specification screen receives the whole record and opens only
                // after the connection check.
                ValidaConexao();
                await JALBEREX7233_EspecTecnicaViewModel.Open(
                    InspecaoRecebimentoSelecionada);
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

        private async Task AbreItemAmostragem(
            InspecaoRecebimentoCriterios itemCriterioSelecionado)
        {
            try
            {
                IsProcessing = true;

                // Current selections are written to the criteria before opening the sampling
                // screen, so the choices made so far survive the rebuild of the list below.
                foreach (var itemCriterio in InspRecebimentoCriterios.Where(w =>
                    w.ResultadoSelecionado != null))
                {
                    if (itemCriterio.ResultadoSelecionado != null)
                    {
                        itemCriterio.VlRptInspecao = itemCriterio.ResultadoSelecionado.VlRptInspecao;
                    }
                }

                // The sample quantity and edit permission are passed on, so the child screen can
                // show the criterion read-only when editing is not allowed.
                var resultado = await JALBEREX7233_ItemAmostragemViewModel.Open(
                    InspecaoRecebimentoSelecionada.QtAmostra,
                    itemCriterioSelecionado, PermiteAtualizar);
                // Only a successful result changes anything; a cancelled screen leaves the
                // criteria and their selections as they were.
                if (resultado.Success)
                {
                    InspCriterioSelecionado = resultado.Data;
                    var amostras = InspRecebimentoCriterios;
                    // The list is nulled during the update so the setter will raise a change when
                    // the same list is assigned back.
                    InspRecebimentoCriterios = null;
                    foreach (var item in amostras)
                    {
                        // Criteria are matched by CdItemCriterio, and only the matching one
                        // receives the returned samples.
                        if (item.CdItemCriterio == InspCriterioSelecionado.CdItemCriterio)
                        {
                            item.Amostras = InspCriterioSelecionado?.Amostras;
                        }

                        // Selections are rebuilt for every criterion, because the sampling screen
                        // may have changed the stored answer values.
                        item.ResultadoSelecionado = item.Resultados?.Where(w =>
                            w?.VlRptInspecao == item?.VlRptInspecao).FirstOrDefault();
                    }

                    InspRecebimentoCriterios = amostras;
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

        private async Task HabilitarPnc()
        {
            // PNC is available only for rejected inspections; any other status clears the PNC
            // observation and turns PNC off.
            if (StatusAprovacaoSelecionado == ResultadoInspecaoRecebimento.Reject.ToString())
            {
                HabilitaPnc = true;
            }
            else
            {
                // The PNC observation is cleared on the record, and the record is reassigned
                // through null so bindings show the empty field.
                InspecaoRecebimentoSelecionada.DsObservacaoPnc = null;
                var inspecao = InspecaoRecebimentoSelecionada;
                InspecaoRecebimentoSelecionada = null;
                InspecaoRecebimentoSelecionada = inspecao;
                GerarPnc = false;
                HabilitaPnc = false;
            }

            await Task.CompletedTask;
        }

        private async Task HabilitarLacre()
        {
            // The seal number applies only when the seal answer is "Conforme" or "Não Conforme";
            // any other answer clears it.
            if (InspecaoRecebimentoSelecionada.IdLacreCaminhao == "Conforme" ||
                InspecaoRecebimentoSelecionada.IdLacreCaminhao == "Não Conforme")
            {
                HabilitaLacre = true;
            }
            else
            {
                HabilitaLacre = false;
                // The seal number is cleared on the record itself, so a save after this stores it
                // as null.
                InspecaoRecebimentoSelecionada.NrLacreCaminhao = null;
            }

            await Task.CompletedTask;
        }

        private async Task SelecionaTipoAnexo()
        {
            // The default description is the type name followed by one more than the number of
            // attachments of that type. Example: two existing attachments of the selected type
            // give the name with 3 appended.
            InspRecebimentoAnexoSelecionado.DsAnexo = TipoAnexoSelecionado + (InspRecebimentoAnexos.Where(a => a.IdTipoAnexo == (ushort)(int)EnumExtensions.GetEnumFromDescription<TipoDocumentoInspecaoAnexo>(TipoAnexoSelecionado)).ToList().Count + 1).ToString();
            // DsAnexo is set on the object and not through a setter, so the selected attachment is
            // raised by hand.
            RaisePropertyChanged(nameof(InspRecebimentoAnexoSelecionado));
            await Task.CompletedTask;
        }
        
        private async Task AdicionarArquivo()
        {
            try
            {
                // The picker allows PDF, PNG and JPEG files on Android and iOS only, using MIME
                // types and type identifiers.
                var options = new PickOptions
                {
                    PickerTitle = "Selecione um arquivo",
                    FileTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
                    {

                        { DevicePlatform.Android, new[] { "application/pdf", "image/png", "image/jpeg" } }, // mime type
                        { DevicePlatform.iOS, new[] { "public.pdf", "public.png", "public.jpeg" } },
                    }),
                };
                // PickAsync returns null when the user cancels, and then no path, bytes or flag
                // changes.
                var file = await FilePicker.PickAsync(options);
                if (file != null)
                {
                    // Files are sorted by content, not extension. PDFs are kept as picked, while
                    // images are resized before being stored.
                    if (GetFileType(File.ReadAllBytes(file.FullPath)) == "PDF")
                    {
                        PdfBytes = File.ReadAllBytes(file.FullPath);
                        PdfPath = file.FullPath;
                        NomeArquivoPdf = file.FileName;
                        IsImage = false;
                    }
                    else
                    {
                        FotoByte = (File.ReadAllBytes(file.FullPath));
                        // Resizing replaces the picked bytes, while PhotoPath still points to the
                        // original file that AbrirFoto opens.
                        FotoByte = (await CaptureImage.ResizeFoto(FotoByte));
                        PhotoPath = file.FullPath;
                        // IsImage is set last in each branch, which is the flag that AdicionaAnexo
                        // and AbrirFoto use to choose the photo or the PDF.
                        IsImage = true;
                    }
                }

                // The description is recalculated even when the picker is cancelled, so it always
                // matches the selected type.
                await SelecionaTipoAnexo();
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        #endregion

       
    }
}
