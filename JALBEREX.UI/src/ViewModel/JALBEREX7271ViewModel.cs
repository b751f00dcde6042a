/*
 * Drives a scanning screen that checks off the packages of one traceability batch and then records
 * their packing start. Each scan enters through OnReadBarCode or LerCBCommand. LerCB resolves the
 * code through the barcode service, and for a box code ApontamentoProducaoPaletizacaoCaixa
 * validates it against the service's temporary barcode record and adds it to ListaCBTemporario.
 * The first accepted box fixes the batch, production date, forecast count and start time in the
 * label properties, and later boxes must match that batch and date. Salvar asks for confirmation,
 * with a warning when the read count differs from the forecast, sends each listed package to the
 * service and resets the screen through limpaTela.
 */
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7271ViewModel : BaseViewModel, IBarCodeReader
    {

        private ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();

        private string codigoBarras;

        /// <summary>
        /// Screen counters: the batch traceability code (0 means no box accepted yet), the forecast
        /// number of packages for that batch and the number of accepted reads.
        /// </summary>
        private int _lblRastreab;
        private int _lblPrevisao;
        private int _lblConferen;
        /// <summary>
        /// Starts at the current time, but limpaTela clears it on the first show. The first
        /// accepted box sets it again.
        /// </summary>
        private DateTime? _dtInicioEmbalagem = DateTime.Now;
        private DateTime? _dtProducao;
        private TimeSpan? _lblHora;
        /// <summary>
        /// Parser that receives the resolved code in Text and exposes IsCaixa and TextValue to the
        /// scan flow.
        /// </summary>
        private BarCodeParser CB { get => cb; set { if (Object.Equals(cb, value)) { return; } cb = value; RaisePropertyChanged(); } }
        private BarCodeParser cb = new BarCodeParser();

        public string CodigoBarras { get => codigoBarras; set { if (string.Equals(codigoBarras, value, StringComparison.Ordinal)) { return; } codigoBarras = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Private setters leave these counters to the scan and reset methods.
        /// </summary>
        public int lblRastreab { get => _lblRastreab; private set { if (_lblRastreab == value) { return; } _lblRastreab = value; RaisePropertyChanged(); } }
        public int lblPrevisao { get => _lblPrevisao; private set { if (_lblPrevisao == value) { return; } _lblPrevisao = value; RaisePropertyChanged(); } }
        public int lblConferen { get => _lblConferen; private set { if (_lblConferen == value) { return; } _lblConferen = value; RaisePropertyChanged(); } }

        public DateTime? DtInicioEmbalagem { get => _dtInicioEmbalagem; set { if (Equals(_dtInicioEmbalagem, value)) { return; } _dtInicioEmbalagem = value; RaisePropertyChanged(); } }
        public DateTime? DtProducao { get => _dtProducao; set { if (Equals(_dtProducao, value)) { return; } _dtProducao = value; RaisePropertyChanged(); } }
        public TimeSpan? lblHora { get => _lblHora; set { if (Equals(_lblHora, value)) { return; } _lblHora = value; RaisePropertyChanged(); } }


        public string DsFilial => JALBEREXContext.Configuration?.FilialXML.NmFilial;

        public List<Embalagem> Lista { get => lista; set { if (Equals(Lista, value)) { return; } lista = value; RaisePropertyChanged(); } }
        private List<Embalagem> lista = new List<Embalagem>();

        /// <summary>
        /// Packages accepted in the current session, one row per barcode. As an
        /// ObservableCollection, the bound list updates on Add and Clear.
        /// </summary>
        public ObservableCollection<Embalagem> ListaCBTemporario { get => listaCBTemporario; set { if (Equals(ListaCBTemporario, value)) { return; } listaCBTemporario = value; RaisePropertyChanged(); } }
        private ObservableCollection<Embalagem> listaCBTemporario = new ObservableCollection<Embalagem>();

        public ICommand LerCBCommand
        {
            get
            {
                return GetCommand(async () => await LerCB());
            }
        }
        public ICommand SalvarCommand
        {
            get
            {
                return GetCommand(async () => await Salvar());
            }
        }

        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                // Only the first show resets the screen, so returning to it keeps a session in
                // progress.
                if (IsFirstShow)
                {
                    limpaTela();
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
        /// Resetting lblRastreab to 0 is what makes the next accepted box start a new batch.
        /// </summary>
        private void limpaTela()
        {
            DtInicioEmbalagem = null;
            lblHora = TimeSpan.Zero;
            lblRastreab = 0;
            lblPrevisao = 0;
            lblConferen = 0;
            ListaCBTemporario.Clear();
            DtProducao = null;
        }
        public async Task LerCB()
        {
            try
            {
                // A null field means there is nothing to read; an empty string still goes to the
                // service.
                if (CodigoBarras == null)
                {
                    return;
                }

                // The raw scan is resolved through the service for the logged-in branch as a
                // Romaneio code, and the parser then classifies the returned text.
                CB.Text = await CbService.RetornarCbSequencial(BaseViewModel.FilialLogada.CdEmpresa, BaseViewModel.FilialLogada.Codigo, TipoCodigoBarraEnum.Romaneio, CodigoBarras);

                if (CB.IsCaixa)
                {
                    await ApontamentoProducaoPaletizacaoCaixa();
                }
                else
                {
                    await DisplayErrorBlock("Código de barras inválido.");
                }
            }
            catch (Exception ex)
            {
                await DisplayErrorBlock(ex);
            }
            finally
            {
                // Cleared whether the read was accepted, rejected or threw. The next scan then
                // starts from an empty field that OnReadBarCode can fill.
                CodigoBarras = string.Empty;
            }
        }

        public async Task Salvar()
        {
            try
            {
                // With no packages listed, saving does nothing and shows nothing.
                if (ListaCBTemporario.Count > 0)
                {
                    string Complemento = "";
                    // For example, a forecast of 10 with 8 reads puts the warning before the
                    // confirmation question.
                    if (lblPrevisao != lblConferen)
                    {
                        Complemento = "Você ainda não conferiu todas as embalagens!\n";
                    }
                    if (await DisplayConfirm(Complemento + "Deseja realmente finalizar a conferência?"))
                    {
                        foreach (var item in ListaCBTemporario)
                        {
                            // Each package is recorded with the batch code, the session start time
                            // and the current user. Convert.ToDateTime turns a null into
                            // DateTime.MinValue, but a listed package means the first box has
                            // already set the start time. If one call throws, packages already
                            // sent stay recorded and the screen is not cleared.
                            await CbService.AtualizaCbTemporio(BaseViewModel.FilialLogada.CdEmpresa, BaseViewModel.FilialLogada.Codigo, lblRastreab, item.CdBarraVolume, Convert.ToDateTime(DtInicioEmbalagem), UsuarioAtual.CdUsuario);
                        }

                        DisplayMessageSuccess();

                        limpaTela();
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayErrorBlock(ex);
            }
        }

        public async Task ApontamentoProducaoPaletizacaoCaixa()
        {
            try
            {
                this.IsProcessing = true;
                // TextValue of the parsed code is the key used to find the temporary barcode
                // record.
                string CbUmVolume = CB.TextValue;

                CodigoBarra cbTemp = await CbService.ObterCBTemporario(BaseViewModel.FilialLogada.CdEmpresa, BaseViewModel.FilialLogada.Codigo, CbUmVolume);
                // A missing record, or one with a null or zero traceability code, is rejected. A
                // record that already has a packing start date is rejected as already posted.
                if (cbTemp == null || cbTemp.CdRastreabilidade == null || cbTemp.CdRastreabilidade == 0) { throw new JALBEREXException("Informe uma embalagem válida."); }

                if (cbTemp.DtInicioEmbalagem != null) { throw new JALBEREXException("Embalagem já foi lançada!"); }

                // The first accepted box defines the session. The service supplies the forecast
                // count for that box's production date and batch, and the start date, start time,
                // batch code and production date are set here.
                if (lblRastreab == 0)
                {
                    lblPrevisao = Convert.ToInt32(await CbService.RetornaQtdePrevisaoCbTemporario(BaseViewModel.FilialLogada.CdEmpresa, BaseViewModel.FilialLogada.Codigo, cbTemp.DtProducao, Convert.ToInt32(cbTemp.CdRastreabilidade)));
                    DtInicioEmbalagem = DateTime.Now;
                    lblHora = DateTime.Now.TimeOfDay;
                    lblRastreab = Convert.ToInt32(cbTemp.CdRastreabilidade);
                    DtProducao = cbTemp.DtProducao;
                }
                else if (lblRastreab != cbTemp.CdRastreabilidade || DtProducao != cbTemp.DtProducao)
                {
                    throw new JALBEREXException("Rastreabilidade diferente da 1º Embalagem!");
                }

                // A barcode already in the list is a repeat read. Only a record with
                // IdImprimeEtqEspelho equal to 1 accepts one repeat, which raises QtPecasVolume
                // from 1 to 2. A third read, or a repeat on any other record, is rejected.
                var item = ListaCBTemporario.FirstOrDefault(x => x.CdBarraVolume == cbTemp.CdBarraVolume);

                if (item != null)
                {
                    if (cbTemp.IdImprimeEtqEspelho == 1 && item.QtPecasVolume < 2)
                    {
                        item.QtPecasVolume = item.QtPecasVolume + 1;
                    }
                    else { throw new JALBEREXException("Embalagem já está conferida!"); }
                }
                else
                {
                    ListaCBTemporario.Add(new Embalagem() { CdBarraVolume = cbTemp.CdBarraVolume, QtPecasVolume = 1 });
                }

                // Counts every accepted read, including that allowed repeat, so such a barcode
                // read twice adds 2 toward the forecast comparison in Salvar.
                lblConferen = Convert.ToInt32(lblConferen) + 1;

            }
            catch (Exception ex)
            {
                // Errors are shown here and not rethrown, so the catch in LerCB only sees errors
                // from resolving the barcode.
                DisplayError(ex);
            }
            finally
            {
                CodigoBarras = string.Empty;
                this.IsProcessing = false;
            }
        }
        /// <summary>
        /// Scanner callback. The data goes into the field only when the field is null, empty or
        /// whitespace; otherwise the text already there is read. In both cases the read command
        /// runs.
        /// </summary>
        public void OnReadBarCode(string data)
        {

            if (this.CodigoBarras == null || this.CodigoBarras.Trim().Length == 0)
            {
                CodigoBarras = data;
            }

            this.LerCBCommand.Execute(null);
        }

        /// <summary>
        /// Row for one listed package. It raises its own change events so that changing
        /// QtPecasVolume on a row already in ListaCBTemporario refreshes that row, which the
        /// collection's add and remove notifications do not cover.
        /// </summary>
        public class Embalagem : INotifyPropertyChanged
        {

            public string CdBarraVolume
            {
                get { return cdBarraVolume; }
                set
                {
                    if (string.Equals(cdBarraVolume, value, StringComparison.Ordinal)) { return; }
                    cdBarraVolume = value;
                    OnPropertyChanged("CdBarraVolume");
                }
            }
            private string cdBarraVolume;

            public int QtPecasVolume
            {
                get
                {
                    return _qtPecasVolume;
                }
                set
                {
                    if (_qtPecasVolume != value)
                    {
                        _qtPecasVolume = value;
                        OnPropertyChanged("QtPecasVolume");
                    }
                }
            }
            private int _qtPecasVolume;


            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string nome)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nome));
            }
        }
    }
}
