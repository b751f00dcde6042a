/*
 * Runs a modal screen for checking a pallet at receiving. Open stores the loading order, the
 * pallet code and the item's temperature limits, pushes this view model and awaits the Palete it
 * hands back when it closes. OnShow reloads the pallet through the pallet service when a code was
 * given, loads the condition list and fills the bound fields. The temperature command checks the
 * entered value against the limits and may pick a condition. The default command copies the fields
 * into paleteRequest, saves it when a pallet was loaded, and closes the modal with it as the
 * result.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7426_ConferirPaleteRcbViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved from the container when the view model is constructed.
        /// </summary>
        IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
        /// <summary>
        /// Stays null unless BuscarPalete gets a result, and its Codigo then decides which branch
        /// GravarConferenciaPalete takes.
        /// </summary>
        private Palete PaleteSelecionado;
        /// <summary>
        /// One instance carries the limits set by Open, the values read by BuscarPalete and the
        /// entered data, and is the object returned to the caller.
        /// </summary>
        public Palete paleteRequest = new Palete();
        private OrdemCarregamento OrdemSelecionada;
        /// <summary>
        /// Set to true just before the modal closes and to false on any exception while saving.
        /// </summary>
        public bool Sucesso = true;
        private string PaleteCarregado;


        private ObservableCollection<RefCodes> _condicoes;
        public ObservableCollection<RefCodes> Condicoes
        {
            get { return _condicoes; }
            set
            {
                if (Object.Equals(Condicoes, value)) return;
                _condicoes = value;
                RaisePropertyChanged("Condicoes");
            }
        }

        private bool _isCondicoesEnabled = true;
        public bool IsCondicoesEnabled
        {
            get { return _isCondicoesEnabled; }
            set
            {
                if (_isCondicoesEnabled == value) return;
                _isCondicoesEnabled = value;
                RaisePropertyChanged("IsCondicoesEnabled");
            }
        }
        private RefCodes _condicaoSelecionada;
        public RefCodes CondicaoSelecionada
        {
            get { return _condicaoSelecionada; }
            set
            {
                if (Object.Equals(_condicaoSelecionada, value)) return;
                _condicaoSelecionada = value;
                RaisePropertyChanged("CondicaoSelecionada");
            }
        }
        private string _nrLacre;
        public string NrLacre
        {
            get { return _nrLacre; }
            set
            {
                // An ordinal comparison means a change of case alone still raises the
                // notification, and null and empty count as different values.
                if (String.Equals(_nrLacre, value, StringComparison.Ordinal)) return;
                _nrLacre = value;
                RaisePropertyChanged("NrLacre");
            }
        }

        private Decimal? _qtTemperatura;
        public Decimal? QtTemperatura
        {
            get { return _qtTemperatura; }
            set
            {
                // Two nulls count as equal, so clearing an empty field raises nothing.
                if (Nullable.Equals(QtTemperatura, value)) return;
                _qtTemperatura = value;
                RaisePropertyChanged("QtTemperatura");
            }
        }

        private bool _isTempForaPadrao;
        public bool IsTempForaPadrao
        {
            get { return _isTempForaPadrao; }
            set
            {
                if (_isTempForaPadrao == value) return;
                _isTempForaPadrao = value;
                RaisePropertyChanged("IsTempForaPadrao");
            }
        }


        private bool _isReforcoStretch;
        public bool IsReforcoStretch
        {
            get { return _isReforcoStretch; }
            set
            {
                if (_isReforcoStretch == value) return;
                _isReforcoStretch = value;
                RaisePropertyChanged("IsReforcoStretch");
            }
        }

        private bool _isRemonte;
        public bool IsRemonte
        {
            get { return _isRemonte; }
            set
            {
                if (_isRemonte == value) return;
                _isRemonte = value;
                RaisePropertyChanged("IsRemonte");
            }
        }

        private string _dsObservacao;
        public string DsObservacao
        {
            get { return _dsObservacao; }
            set
            {
                if (String.Equals(_dsObservacao, value, StringComparison.Ordinal)) return;
                _dsObservacao = value;
                RaisePropertyChanged("DsObservacao");
            }
        }
        public override ICommand DefaultCommand
        {
            get { return GetCommand(GravarConferenciaPalete); }
        }

        /// <summary>
        /// Runs ValidaTemperatura, which does nothing while no temperature is entered.
        /// </summary>
        public ICommand ValidarTemperaturaCommand
        {
            get
            {

                return GetCommand(ValidaTemperatura);
            }
        }

        /// <summary>
        /// Evento invocado assim que a página é carregada
        /// </summary>
        public override async Task OnShow()
        {

            await base.OnShow();
            // With no code, no lookup happens and the fields below show whatever paleteRequest
            // already holds.
            if (!String.IsNullOrEmpty(PaleteCarregado))
            {
                await BuscarPalete(PaleteCarregado);
            }
            // The list is built after the lookup because the selection below needs both the list
            // and the stored condition code.
            await CarregarCondicoes();

            //Exibe os dados do palete para confirmação
            if (paleteRequest != null)
            {
                NrLacre = paleteRequest.DsLacre;
                QtTemperatura = paleteRequest.QtTemperatura;
                DsObservacao = paleteRequest.DsObservacao;
                // This is the "BOM" entry that CarregarCondicoes puts at index 0.
                CondicaoSelecionada = Condicoes.FirstOrDefault();

                if (paleteRequest.CdMotivoSequestro != null)
                {
                    // The match is by string, so code 3 finds LowValue "3" but not "03", and no
                    // match leaves the selection null.
                    CondicaoSelecionada = Condicoes.Where(f => f.LowValue == paleteRequest.CdMotivoSequestro.ToString()).FirstOrDefault();
                }

                //bloqueia o combo quando o palete for bloqueado
                if (paleteRequest.CdMotivoSequestro == (int)MotivoSequestroEnum.ProdutoVencido)
                {
                    // Only ProdutoVencido locks the combo; every other code, null included, leaves
                    // it editable.
                    IsCondicoesEnabled = false;
                }
                else
                {
                    IsCondicoesEnabled = true;
                }
            }
        }

        /// <summary>
        /// Busca o palete
        /// </summary>
        /// <param name="cb">Codigo de Barras</param>
        public async Task BuscarPalete(string cb)
        {
            LimparCamposPalete();

            // Reset before the lookup so that a failed lookup leaves no previously loaded pallet
            // behind.
            PaleteSelecionado = null;

            if (String.IsNullOrEmpty(cb))
                throw new JALBEREXException("Codigo de Barras do palete não informado.");

            PaleteSelecionado = await PaleteService.ObterPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, cb, true);

            // Only the values OnShow shows are copied into paleteRequest; the three flags go
            // straight to the bound properties.
            paleteRequest.QtTemperatura = PaleteSelecionado.QtTemperatura;
            paleteRequest.DsLacre = PaleteSelecionado.DsLacre;
            paleteRequest.DsObservacao = PaleteSelecionado.DsObservacao;
            paleteRequest.CdMotivoSequestro = PaleteSelecionado.CdMotivoSequestro;
            // Each flag is stored as an int, and only 1 reads as true.
            IsTempForaPadrao = PaleteSelecionado.IdTemperaturaForaPadrao == 1;
            IsReforcoStretch = PaleteSelecionado.IdStretch == 1;
            IsRemonte = PaleteSelecionado.IdRemonte == 1;
        }

        /// <summary>
        /// Limpa os campos
        /// </summary>
        private void LimparCamposPalete()
        {
            // The selected condition is not reset here.
            QtTemperatura = null;
            NrLacre = string.Empty;
            DsObservacao = string.Empty;
            IsTempForaPadrao = false;
            IsReforcoStretch = false;
            IsRemonte = false;
        }
        /// <summary>
        /// Carrega as Condições de Bloqueio e Sequestro (não conformidades)
        /// </summary>
        private async Task CarregarCondicoes()
        {
            // The result must be a List<RefCodes>: any other type turns into null through the as
            // cast, and Insert then throws.
            var grupoConformidades = await DependencyContainer.Get<IRefCodesService>().Listar("CONDICOES_RECEBIMENTO") as List<RefCodes>;
            // This entry has a null LowValue, so choosing it saves no sequestration code.
            grupoConformidades.Insert(0, new RefCodes { LowValue = null, Abbreviation = "BOM" });
            // A new collection is built each time, so the setter's equality check always lets the
            // change notification through.
            Condicoes = new ObservableCollection<RefCodes>();
            Condicoes.AddRange(grupoConformidades);
        }

        /// <summary>
        /// Grava a conferência do palete
        /// </summary>
        private async Task GravarConferenciaPalete()
        {
            try
            {
                // Checked before IsProcessing is set, and the finally block resets it in either
                // case.
                if (OrdemSelecionada == null)
                    throw new JALBEREXException("Ordem de Carregamento não informado.");

                IsProcessing = true;

                // Loaded pallet: identity, status and tare weights come from the service copy, and
                // the editable values come from the fields.
                if (PaleteSelecionado != null && !String.IsNullOrEmpty(PaleteSelecionado.Codigo))
                {
                    paleteRequest.CdEmpresa = PaleteSelecionado.CdEmpresa;
                    paleteRequest.CdFilial = PaleteSelecionado.CdFilial;
                    paleteRequest.CdItem = PaleteSelecionado.CdItem;
                    paleteRequest.Codigo = PaleteSelecionado.Codigo;
                    paleteRequest.IdStatus = PaleteSelecionado.IdStatus;
                    paleteRequest.CdUsuario = UsuarioAtual.CdUsuario;
                    paleteRequest.QtParaCompletar = PaleteSelecionado.QtParaCompletar;
                    paleteRequest.QtPesoTaraPalete = PaleteSelecionado.QtPesoTaraPalete;
                    paleteRequest.QtPesoTaraStretch = PaleteSelecionado.QtPesoTaraStretch;
                    paleteRequest.QtPesoTaraCantoneira = PaleteSelecionado.QtPesoTaraCantoneira;

                    paleteRequest.DsObservacao = DsObservacao;
                    paleteRequest.DsLacre = NrLacre;
                    paleteRequest.IdTemperaturaForaPadrao = IsTempForaPadrao == true ? 1 : 0;
                    paleteRequest.IdStretch = IsReforcoStretch == true ? 1 : 0;
                    paleteRequest.IdRemonte = IsRemonte == true ? 1 : 0;

                    // A cleared temperature keeps the value that BuscarPalete copied.
                    if (QtTemperatura != null)
                    {
                        paleteRequest.QtTemperatura = QtTemperatura;
                    }

                    // Cleared first, so choosing "BOM" removes any code that was stored before.
                    paleteRequest.CdMotivoSequestro = null;

                    if (CondicaoSelecionada != null && !String.IsNullOrEmpty(CondicaoSelecionada.LowValue))
                    {
                        // A LowValue that is not numeric makes Convert.ToInt32 throw, and the
                        // catch below shows it as an error.
                        paleteRequest.CdMotivoSequestro = Convert.ToInt32(CondicaoSelecionada.LowValue);
                    }

                    //pergunta antes de confirmar
                    if (!await DisplayConfirm("Confirma a alteração dos dados do palete?"))
                        return;

                    await PaleteService.Alterar(paleteRequest);

                    // Clears the bound fields only, while paleteRequest keeps the saved data for
                    // the result.
                    LimparCamposPalete();
                }
                else
                {
                    // No pallet loaded: nothing is saved here, and the temperature is the one
                    // required field before the data goes back to the caller.
                    if (QtTemperatura == null)
                        throw new JALBEREXException("Informe a temperatura.");

                    paleteRequest.DsLacre = NrLacre;
                    paleteRequest.QtTemperatura = QtTemperatura;
                    paleteRequest.DsObservacao = DsObservacao;

                    paleteRequest.IdTemperaturaForaPadrao = IsTempForaPadrao == true ? 1 : 0;
                    paleteRequest.IdStretch = IsReforcoStretch == true ? 1 : 0;
                    paleteRequest.IdRemonte = IsRemonte == true ? 1 : 0;

                    paleteRequest.CdMotivoSequestro = null;
                    if (CondicaoSelecionada != null && !String.IsNullOrEmpty(CondicaoSelecionada.LowValue))
                    {
                        paleteRequest.CdMotivoSequestro = Convert.ToInt32(CondicaoSelecionada.LowValue);
                    }
                }

                Sucesso = true;
                // Closes the modal and completes the PushModalAsync awaited in Open with
                // paleteRequest.
                await NavigationService.PopModalAsync(paleteRequest);
            }
            catch (Exception ex)
            {
                // Covers the validation messages above, failures from the service and a closed
                // confirmation alike.
                Sucesso = false;
                await DisplayErrorBlock(ex);
            }
            finally
            {
                IsProcessing = false;
            }

        }

        public static async Task<Palete> Open(OrdemCarregamento ordemCgt, Palete palete)
        {
            // Settings go onto the instance the navigation service supplies before it is pushed.
            var viewModel = NavigationService.GetViewModel<JALBEREX7426_ConferirPaleteRcbViewModel>();
            viewModel.OrdemSelecionada = ordemCgt;
            // Only the code and the item's temperature limits are kept; the palete is reloaded
            // from the service in OnShow. A null palete or an empty code skips the lookup, and
            // saving then takes the branch that returns the entered data.
            viewModel.PaleteCarregado = palete?.Codigo;
            viewModel.paleteRequest.QtTemperaturaMinima = palete?.QtTemperaturaMinima;
            viewModel.paleteRequest.QtTemperaturaMaxima = palete?.QtTemperaturaMaxima;
            // The as cast yields null if the modal closes with a result that is not a Palete.
            return await NavigationService.PushModalAsync(viewModel) as Palete;
        }

        private async Task ValidaTemperatura()
        {

            try
            {
                if (this.QtTemperatura == null)
                    return;

                // Each limit is optional, and the comparison is strict. With a minimum of 2 and a
                // maximum of 8, a reading of 9.5 is out of range, 8 is in range, and with no
                // maximum any reading of 2 or more passes.
                if ((paleteRequest.QtTemperaturaMinima != null && this.QtTemperatura < paleteRequest.QtTemperaturaMinima) ||
                    (paleteRequest.QtTemperaturaMaxima != null && this.QtTemperatura > paleteRequest.QtTemperaturaMaxima))
                {
                    // Takes the first condition whose abbreviation contains "TEMP" in any case.
                    // With none found, FirstOrDefault gives null and IndexOf gives -1.
                    var index = this.Condicoes.IndexOf(this.Condicoes.Where(f => f.Abbreviation.ToUpper().Contains("TEMP")).FirstOrDefault());
                    if (index == -1)
                    {
                        throw new Exception("Temperatura fora do padrão especificado para o item e não existe condição cadastrada.");
                    }

                    this.CondicaoSelecionada = this.Condicoes[index];
                    // Replaces any observation already typed. For example, an abbreviation of
                    // "TEMPERATURA ALTA" with limits 2 and 8 gives "Temperatura Alta ( 2 até 8 )",
                    // and a null limit prints as nothing.
                    this.DsObservacao = $"{System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(this.CondicaoSelecionada.Abbreviation.ToLower())} ( {paleteRequest.QtTemperaturaMinima} até {paleteRequest.QtTemperaturaMaxima} )";
                }
                else
                {
                    
                    // In range: the condition goes back to the code read from the pallet. With no
                    // stored code, the current selection stays, and IsTempForaPadrao is not
                    // changed either way.
                    if (paleteRequest != null)
                    {
                        if (paleteRequest.CdMotivoSequestro != null)
                        {
                            this.CondicaoSelecionada = Condicoes.Where(f => f.LowValue == paleteRequest.CdMotivoSequestro.ToString()).FirstOrDefault();
                        }
                    }
                }

                // The method awaits nothing else, and this keeps the async Task signature that
                // GetCommand is given.
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                // Errors are shown to the user, so the command never fails out to its caller.
                BaseViewModel.DisplayError(ex);
            }
        }
    }
}
