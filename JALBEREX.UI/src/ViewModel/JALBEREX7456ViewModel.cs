/*
 * Drives a two-tab pallet screen: the reserve tab lists separation stock, filtered by chamber,
 * dock and load order, and moves scanned pallets to the dock; the consult tab looks up one pallet.
 * Raw scans reach OnReadBarCode, which picks a tab's flow. Each flow turns the scan into a
 * sequential code through the barcode service and runs it through the shared CB parser. Only a
 * code the parser marks as a pallet goes on to the addressing or lookup call. Doca and Ordem cache
 * the last dock and order lookups, so repeated searches with the same text skip the service.
 */
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Implements IBarCodeReader, so scanner input arrives through OnReadBarCode rather than
    /// through a bound text field.
    /// </summary>
    public class JALBEREX7456ViewModel : BaseViewModel, IBarCodeReader
    {

        #region Propriedades

        /// <summary>
        /// The services are resolved from DependencyContainer once, when the view model is
        /// constructed.
        /// </summary>
        readonly IEnderecoService EnderecoService = DependencyContainer.Get<IEnderecoService>();
        readonly ICarregamentoService CgtService = DependencyContainer.Get<ICarregamentoService>();
        readonly ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();

        /// <summary>
        /// One parser instance serves both tabs, and each scan overwrites its Text. IsPalete and
        /// TextValue therefore describe only the latest scan.
        /// </summary>
        BarCodeParser _CB = new BarCodeParser();
        private BarCodeParser CB
        {
            get { return _CB; }
            set
            {
                if (Equals(_CB, value))
                    return;
                _CB = value;
                RaisePropertyChanged(nameof(CB));
            }
        }

        /// <summary>
        /// TabReserva starts true, so scans go to the reserve flow by default. TabReserva and
        /// TabConsulta are separate flags, and only TabReserva decides the routing in
        /// OnReadBarCode.
        /// </summary>
        bool _TabReserva = true;
        [SuppressMessage("Maintainability", "CA1500:Variable names should not match field names", Justification = "<Pending>")]
        public bool TabReserva
        {
            get { return _TabReserva; }
            set
            {
                if (_TabReserva == value)
                    return;
                _TabReserva = value;
                RaisePropertyChanged(nameof(TabReserva));
            }
        }

        bool _TabConsulta = false;
        public bool TabConsulta
        {
            get { return _TabConsulta; }
            set
            {
                if (_TabConsulta == value)
                    return;
                _TabConsulta = value;
                RaisePropertyChanged(nameof(TabConsulta));
            }
        }

        #endregion

        #region [ Override ]

        /// <summary>
        /// The chamber combo is filled only on the first show. Any error is displayed, and
        /// IsProcessing is cleared in finally whether or not loading failed.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                if (IsFirstShow)
                {
                    await PopularComboCamara();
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

        /// <summary>
        /// Writes the scan into the active tab's input and runs that tab's command with a null
        /// parameter. The command then reads the input property it was given.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            if (TabReserva)
            {
                CdPaleteReserva = data;
                LerCBCommand.Execute(null);
            }
            else
            {
                CdPaleteConsulta = data;
                ConsultarPaleteCommand.Execute(null);
            }
        }

        #endregion

        #region [ TAB RESERVA ]

        private List<EstocagemFisica> _Camaras;
        /// <summary>
        /// After PopularComboCamara, the first entry is the "Todas" item with Codigo 0, ahead of
        /// the service results.
        /// </summary>
        public List<EstocagemFisica> Camaras
        {
            get { return _Camaras; }
            set
            {
                if (Equals(Camaras, value))
                    return;
                _Camaras = value;
                RaisePropertyChanged(nameof(Camaras));
            }
        }

        private EstocagemFisica _Camara;
        /// <summary>
        /// PesquisarReserva reads Camara.Codigo directly, so a search needs the selection that
        /// PopularComboCamara sets.
        /// </summary>
        public EstocagemFisica Camara
        {
            get { return _Camara; }
            set
            {
                if (Equals(_Camara, value))
                    return;
                _Camara = value;
                RaisePropertyChanged(nameof(Camara));
            }
        }

        private string _DsDoca;
        public string DsDoca
        {
            get { return _DsDoca; }
            set
            {
                if (string.Equals(_DsDoca, value, StringComparison.Ordinal))
                    return;
                _DsDoca = value;
                RaisePropertyChanged(nameof(DsDoca));
            }
        }

        private int? _CdOrdemCgt;
        /// <summary>
        /// Null means no order filter: ValidarOrdem returns at once and null is passed on to
        /// ListarEstoqueSeparacao.
        /// </summary>
        public int? CdOrdemCgt
        {
            get { return _CdOrdemCgt; }
            set
            {
                if (Equals(_CdOrdemCgt, value))
                    return;
                _CdOrdemCgt = value;
                RaisePropertyChanged(nameof(CdOrdemCgt));
            }
        }

        private List<EstoqueSeparacao> _ListaReserva = new List<EstoqueSeparacao>();
        /// <summary>
        /// Holds the last search result. Enderecar accepts only pallets found here and removes each
        /// one it addresses.
        /// </summary>
        public List<EstoqueSeparacao> ListaReserva
        {
            get { return _ListaReserva; }
            set
            {
                if (Equals(ListaReserva, value))
                    return;
                _ListaReserva = value;
                RaisePropertyChanged(nameof(ListaReserva));
            }
        }

        private string _CdPaleteReserva;
        public string CdPaleteReserva
        {
            get { return _CdPaleteReserva; }
            set
            {
                if (string.Equals(_CdPaleteReserva, value, StringComparison.Ordinal))
                    return;
                _CdPaleteReserva = value;
                RaisePropertyChanged(nameof(CdPaleteReserva));
            }
        }

        private Posicao _Doca;
        /// <summary>
        /// A cached dock lookup. ValidarDoca overwrites its DsSigla with the typed text, so the
        /// cache check compares against exactly what the user entered.
        /// </summary>
        private Posicao Doca
        {
            get { return _Doca; }
            set
            {
                if (Equals(_Doca, value))
                    return;
                _Doca = value;
                RaisePropertyChanged(nameof(Doca));
            }
        }

        private OrdemCarregamento _Ordem;
        /// <summary>
        /// A cached order lookup, compared against CdOrdemCgt by ValidarOrdem.
        /// </summary>
        private OrdemCarregamento Ordem
        {
            get { return _Ordem; }
            set
            {
                if (Equals(_Ordem, value))
                    return;
                _Ordem = value;
                RaisePropertyChanged(nameof(Ordem));
            }
        }
        #endregion

        #region [ COMMAND ]

        public ICommand PesquisarReservaCommand
        {
            get { return GetCommand(PesquisarReserva); }
        }

        public ICommand LerCBCommand
        {
            get { return GetCommand(ProcessarCodigoBarras); }
        }

        /// <summary>
        /// Example: DsDoca "D1" with no cache queries the service. A second call with "D1" reuses
        /// Doca. An empty DsDoca clears Doca, and the search then sends dock code 0.
        /// </summary>
        public async Task ValidarDoca()
        {
            if (!string.IsNullOrEmpty(DsDoca))
            {
                if (Doca == null || Doca.DsSigla != DsDoca)
                {
                    Doca = await EnderecoService.ConsultarDoca(FilialLogada.CdEmpresa, FilialLogada.Codigo, DsDoca);
                    Doca.DsSigla = DsDoca;
                }
            }
            else
            {
                Doca = null;
            }
        }

        /// <summary>
        /// No order typed means nothing to check. A value of 0 or below throws "Ordem inválida". A
        /// value that differs from the cache is fetched again. A missing order throws and leaves
        /// Ordem null, so the next call queries again.
        /// </summary>
        public async Task ValidarOrdem()
        {
            if (!CdOrdemCgt.HasValue)
                return;

            if (CdOrdemCgt.Value <= 0)
                throw new JALBEREXException("Ordem inválida");

            if (Ordem == null || Ordem.CdOrdemCgt != CdOrdemCgt.Value)
            {
                Ordem = await CgtService.ObterOrdem(FilialLogada.CdEmpresa, FilialLogada.Codigo, CdOrdemCgt.Value);
                if (Ordem == null)
                    throw new JALBEREXException("Ordem não encontrada.");
            }
        }

        /// <summary>
        /// Dock and order are validated before listing, so bad input aborts the search and
        /// ListaReserva keeps its previous contents.
        /// </summary>
        public async Task PesquisarReserva()
        {
            try
            {
                IsProcessing = true;

                await ValidarDoca();
                await ValidarOrdem();

                List<EstoqueSeparacao> list = await CgtService.ListarEstoqueSeparacao(FilialLogada.CdEmpresa, FilialLogada.Codigo, Camara.Codigo, Doca?.Codigo ?? 0, CdOrdemCgt);
                ListaReserva = list;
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
        /// CdPaleteReserva is cleared in finally on every path. After a failed or successful scan,
        /// the input is empty for the next one.
        /// </summary>
        public async Task ProcessarCodigoBarras()
        {
            try
            {
                IsProcessing = true;

                if (string.IsNullOrEmpty(CdPaleteReserva))
                    throw new JALBEREXException("Informe o código de barras.");

                // codBarraPalete is the same object as CB, so setting its Text is what the
                // IsPalete check below reads.
                var codBarraPalete = CB;
                var cod = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo, TipoCodigoBarraEnum.Palete, CdPaleteReserva);
                codBarraPalete.Text = cod;

                if (CB.IsPalete)
                    await Enderecar(CB.TextValue);
                else
                    DisplayMessageAlert("Código de barras inválido.");
                    
            }
            catch (Exception e)
            {
                DisplayError(e);
            }
            finally
            {
                CdPaleteReserva = null;
                IsProcessing = false;
            }
        }

        /// <summary>
        /// "Todas" is inserted at index 0 with Codigo 0 and selected, so the default search covers
        /// all chambers.
        /// </summary>
        private async Task PopularComboCamara()
        {
            List<EstocagemFisica> enderecos = await EnderecoService.ListarLocalEstocagem(FilialLogada.CdEmpresa, FilialLogada.Codigo);
            enderecos.Insert(0, new EstocagemFisica { Codigo = 0, Descricao = "Todas" });
            Camaras = enderecos;
            Camara = enderecos[0];
        }

        /// <summary>
        /// The pallet must be in the current search result before the service call. An unknown
        /// pallet throws and nothing is addressed.
        /// </summary>
        private async Task Enderecar(string cdBarraPalete)
        {
            var reserva = ListaReserva.Find(x => x.CdBarraPalete == cdBarraPalete);
            if (reserva == null)
                throw new JALBEREXException("Palete não está na lista.");

            await CgtService.EnderecarEstoqueSeparacaoDoca(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdBarraPalete, UsuarioAtual.CdUsuario, CdProgramaAtual);

            //Remove item da lista
            ListaReserva.RemoveAll(x => x.CdBarraPalete == reserva.CdBarraPalete);
            // RemoveAll changes the existing list in place. Assigning that same instance would
            // fail the Equals check in the setter and raise no change, so a copy is assigned to
            // refresh the bound list.
            ListaReserva = new List<EstoqueSeparacao>(ListaReserva);

            DisplayMessageSuccess();
        }

        #endregion

        #region [ TAB CONSULTA ]

        private string _CdPaleteConsulta;
        public string CdPaleteConsulta
        {
            get { return _CdPaleteConsulta; }
            set
            {
                if (string.Equals(_CdPaleteConsulta, value, StringComparison.Ordinal))
                    return;
                _CdPaleteConsulta = value;
                RaisePropertyChanged(nameof(CdPaleteConsulta));
            }
        }

        private EstoqueSeparacao _Estoque;
        /// <summary>
        /// Estoque is assigned before the null check, so a pallet that is not found also clears the
        /// previously shown result.
        /// </summary>
        public EstoqueSeparacao Estoque
        {
            get { return _Estoque; }
            set
            {
                if (Equals(_Estoque, value))
                    return;
                _Estoque = value;
                RaisePropertyChanged(nameof(Estoque));
            }
        }

        public ICommand ConsultarPaleteCommand
        {
            get { return GetCommand(ProcessarCodigoBarrasConsulta); }
        }

        /// <summary>
        /// Works like ProcessarCodigoBarras but for the consult input. The shared parser decides
        /// whether the code is a pallet before the lookup.
        /// </summary>
        public async Task ProcessarCodigoBarrasConsulta()
        {
            try
            {
                IsProcessing = true;

                if (string.IsNullOrEmpty(CdPaleteConsulta))
                    throw new JALBEREXException("Informe o código de barras.");

                var codBarraPalete = CB;
                var cod = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo, TipoCodigoBarraEnum.Palete, CdPaleteConsulta);
                codBarraPalete.Text = cod;

                if (CB.IsPalete)
                    await ConsultarPalete(CB.TextValue);
                else
                    DisplayMessageAlert("Código de barras inválido.");
            }
            catch (Exception e)
            {
                DisplayError(e);
            }
            finally
            {
                CdPaleteConsulta = null;
                IsProcessing = false;
            }
        }

        /// <summary>
        /// The service result is kept in Estoque. A null result raises "Palete não encontrado.",
        /// which ProcessarCodigoBarrasConsulta displays.
        /// </summary>
        private async Task ConsultarPalete(string cdBarraPalete)
        {
            Estoque = await CgtService.ConsultarEstoqueSeparacao(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdBarraPalete);
            if (Estoque == null)
                throw new JALBEREXException("Palete não encontrado.");
        }

        #endregion

    }
}
