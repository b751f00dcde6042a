/*
 * Shows a modal screen for a scanned pallet that either closes it or reprints its label and
 * updates its data, chosen by the Acao passed to Open. Open loads and validates the pallet through
 * ConsultaPalete before pushing the modal, and OnShow then sets the title and field states for
 * that Acao. The default command, BotaoFlutuante, routes to FecharPalete or AtualizarPalete. Both
 * require PaleteBipado, call the pallet service, offer label printing and end by popping the modal
 * with the pallet, which becomes Open's return value. The shared state is the scanned pallet, the
 * program code and an optional storage position, all set by Open.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Services;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.UI.ViewModel
{
    public class FecharPaleteViewModel : BaseViewModel
    {
        /// <summary>
        /// The three services are resolved from DependencyContainer once, when the view model is
        /// constructed, and every method below reuses them.
        /// </summary>
        private readonly ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();
        private readonly IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
        private readonly IImpressaoService ImpressaoService = DependencyContainer.Get<IImpressaoService>();

        private string _Titulo;
        private Palete _PaleteBipado;
        private string _CodigoBarras;
        private AcaoRetornoEnum _Acao;
        private string _CdPrograma;
        private bool _TemperaturaEnabled;
        private bool _LacreEnabled;
        private int? _CdEstocagemPosicao;
        /// <summary>
        /// ConsultaPalete fills this parser, and its IsPalete and TextValue decide whether the scan
        /// is accepted and which code is looked up.
        /// </summary>
        private BarCodeParser _CB = new BarCodeParser();

        public string Titulo
        {
            get { return _Titulo; }
            set
            {
                // The comparison is ordinal, and an unchanged value returns early so no
                // PropertyChanged event is raised; the other setters follow the same pattern.
                if (string.Equals(_Titulo, value, StringComparison.Ordinal))
                {
                    return;
                }

                _Titulo = value;
                RaisePropertyChanged();
            }
        }
        public Palete PaleteBipado
        {
            get { return _PaleteBipado; }
            set
            {
                if (Equals(_PaleteBipado, value))
                {
                    return;
                }

                _PaleteBipado = value;
                RaisePropertyChanged();
            }
        }
        public string CodigoBarras
        {
            get { return _CodigoBarras; }
            set
            {
                if (string.Equals(_CodigoBarras, value, StringComparison.Ordinal))
                {
                    return;
                }

                _CodigoBarras = value;
                RaisePropertyChanged();
            }
        }
        public AcaoRetornoEnum Acao
        {
            get { return _Acao; }
            set
            {
                if (_Acao == value)
                {
                    return;
                }

                _Acao = value;
                RaisePropertyChanged();
            }
        }
        public string CdPrograma
        {
            get { return _CdPrograma; }
            set
            {
                if (string.Equals(_CdPrograma, value, StringComparison.Ordinal))
                {
                    return;
                }

                _CdPrograma = value;
                RaisePropertyChanged();
            }
        }
        public bool TemperaturaEnabled
        {
            get { return _TemperaturaEnabled; }
            set
            {
                if (_TemperaturaEnabled == value)
                {
                    return;
                }

                _TemperaturaEnabled = value;
                RaisePropertyChanged();
            }
        }
        public bool LacreEnabled
        {
            get { return _LacreEnabled; }
            set
            {
                if (_LacreEnabled == value)
                {
                    return;
                }

                _LacreEnabled = value;
                RaisePropertyChanged();
            }
        }
        public int? CdEstocagemPosicao
        {
            get { return _CdEstocagemPosicao; }
            set 
            {
                if (CdEstocagemPosicao == value)
                {
                    return;
                }

                _CdEstocagemPosicao = value;
                RaisePropertyChanged();
            }
        }
        private BarCodeParser CB
        {
            get { return _CB; }
            set
            {
                if (Equals(_CB, value))
                {
                    return;
                }

                _CB = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The view's default action runs BotaoFlutuante, which branches on Acao.
        /// </summary>
        public override ICommand DefaultCommand
        {
            get { return GetCommand(BotaoFlutuante); }
        }

        /// <summary>
        /// Open fills the inputs and runs ConsultaPalete before the modal is pushed, so an invalid
        /// or unknown barcode throws to the caller and no screen appears. The awaited modal result
        /// is cast to Palete; it is the object that FecharPalete or AtualizarPalete passes to
        /// PopModalAsync, and a result of any other type comes back as null.
        /// </summary>
        public static async Task<Palete> Open(string cdPalete, string cdPrograma, int? cdEstocagemPosicao = null, AcaoRetornoEnum acao = AcaoRetornoEnum.FechaPalete)
        {
            var viewModel = NavigationService.GetViewModel<FecharPaleteViewModel>();
            viewModel.CodigoBarras = cdPalete;
            viewModel.CdPrograma = cdPrograma;
            viewModel.Acao = acao;
            viewModel.CdEstocagemPosicao = cdEstocagemPosicao;
            await viewModel.ConsultaPalete();
            var palete = await NavigationService.PushModalAsync(viewModel) as Palete;
            return palete;
        }

        public override async Task OnShow()
        {
            await base.OnShow();
            try
            {
                IsProcessing = true;

                // Title and field states are set only when IsFirstShow is true.
                if (IsFirstShow)
                {
                    // FechaPalete enables the temperature and seal fields and ImprimirPalete
                    // disables them. Any other Acao throws, and the catch below shows the error.
                    if (Acao == AcaoRetornoEnum.FechaPalete)
                    {
                        Titulo = "Fechar Palete";
                        TemperaturaEnabled = true;
                        LacreEnabled = true;
                    }
                    else if (Acao == AcaoRetornoEnum.ImprimirPalete)
                    {
                        Titulo = "Imprimir Palete";
                        TemperaturaEnabled = false;
                        LacreEnabled = false;
                    }
                    else
                    {
                        throw new JALBEREXException("Ação inválida.");
                    }
                    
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
        /// IsProcessing stays set for the whole operation and is cleared in finally. Any exception
        /// from either branch, including the validation messages, is shown through DisplayError
        /// instead of propagating.
        /// </summary>
        public async Task BotaoFlutuante()
        {
            try
            {
                IsProcessing = true;

                if (Acao == AcaoRetornoEnum.FechaPalete)
                {
                    await FecharPalete();
                }
                else
                {
                    // Any Acao other than FechaPalete takes this branch.
                    await AtualizarPalete();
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

        private async Task FecharPalete()
        {
            if (PaleteBipado == null)
            {
                throw new JALBEREXException("Palete não informado.");
            }

            // A negative QtParaCompletar selects the incomplete-pallet wording, so -3 asks "Palete
            // incompleto..." while 0 or a positive value asks the plain question. Either way the
            // user must confirm.
            string confirmMessage = PaleteBipado.QtParaCompletar < 0 ? "Palete incompleto. Confirma o fechamento?" : "Confirma o fechamento?";

            bool result = await DisplayConfirm(confirmMessage);
            // Declining leaves the modal open, and nothing is closed or printed.
            if (!result)
            {
                return;
            }

            // A position passed to Open overrides the pallet's own before the addressing check.
            // For example, with 5 passed in, the pallet is closed through Fechar even on an
            // addressing platform, because its position is no longer null.
            if (CdEstocagemPosicao.HasValue)
                PaleteBipado.CdEstocagemPosicao = CdEstocagemPosicao;

            //Verifica se a plataforma faz endereçamento
            if (PlataformaAtual.IdEnderecar)
            {
                //Verifica se o palete possui endereço
                if (PaleteBipado.CdEstocagemPosicao == null)
                    await PaleteService.FecharEnderecar(PaleteBipado, CdPrograma, PlataformaAtual.CdPosicaoEstocagem);        
                else 
                    await PaleteService.Fechar(PaleteBipado);
            }
            else
            {
                // Platforms without addressing use a plain close, whatever the pallet's position.
                await PaleteService.Fechar(PaleteBipado);
            }

            // Printing is offered only after the close call returned. Each print step asks its own
            // confirmation, and declining them still pops the modal below.
            await ImprimirPalete();
            await ImprimirCaixas();

            // Returns the closed pallet as the result awaited by Open.
            await NavigationService.PopModalAsync(PaleteBipado);
            
        }
        /// <summary>
        /// After one confirmation, saves the editable fields and prints the pallet label.
        /// </summary>
        private async Task AtualizarPalete()
        {
            if (PaleteBipado == null)
            {
                throw new JALBEREXException("Palete não informado.");
            }

            // This single prompt gates both the update and the label print, so answering no skips
            // both and keeps the modal open.
            bool result = await DisplayConfirm("Deseja imprimir a ficha do Palete?");
            if (!result)
            {
                return;
            }

            // A new Palete carrying only the keys, the current user, the three tare weights and
            // the observation is sent to Alterar, not the scanned object with its items.
            Palete palete = new Palete()
            {
                CdEmpresa = PaleteBipado.CdEmpresa,
                CdFilial = PaleteBipado.CdFilial,
                Codigo = PaleteBipado.Codigo,
                CdUsuario = UsuarioAtual.CdUsuario,
                QtPesoTaraPalete = PaleteBipado.QtPesoTaraPalete,
                QtPesoTaraCantoneira = PaleteBipado.QtPesoTaraCantoneira,
                QtPesoTaraStretch = PaleteBipado.QtPesoTaraStretch,
                DsObservacao = PaleteBipado.DsObservacao
            };

            await PaleteService.Alterar(palete);

            // Impressão de Etiqueta
            await ImpressaoService.ImprimirEtiqueta(PaleteBipado.Codigo, PlataformaAtual.Codigo);

            // Returns the scanned pallet, not the object built for Alterar.
            await NavigationService.PopModalAsync(PaleteBipado);
        }

        /// <summary>
        /// Label print for the closing flow, skipped when the user declines.
        /// </summary>
        private async Task ImprimirPalete()
        {
            bool result = await DisplayConfirm("Deseja imprimir a ficha do Palete?");
            if (result)
            {
                // Impressão de Etiqueta
                await ImpressaoService.ImprimirEtiqueta(PaleteBipado.Codigo, PlataformaAtual.Codigo);
            }
        }
        /// <summary>
        /// Box labels are offered only when the platform's IdImprimirVolume flag is set, and even
        /// then the user has to confirm.
        /// </summary>
        private async Task ImprimirCaixas()
        {
            //Verifica se a plataforma deve imprimir as etiquetas dos volumes
            if (PlataformaAtual.IdImprimirVolume)
            {                
                bool result = await DisplayConfirm("Deseja imprimir as etiquetas dos volumes?");
                if (result)
                {
                    // Impressão de Etiqueta
                    await PaleteService.ImprimirCaixas(
                        cdEmpresa: PaleteBipado.CdEmpresa, 
                        cdFilial: PaleteBipado.CdFilial,
                        cdPalete: PaleteBipado.Codigo,
                        cdPlataforma: PlataformaAtual.Codigo
                        );
                }
            }
        }

        /// <summary>
        /// The barcode service first turns the scanned text into the sequential pallet code for the
        /// logged branch, and the parser then reads it. ObterPalete looks up the parsed TextValue,
        /// not the raw scan, and includes the items.
        /// </summary>
        public async Task ConsultaPalete()
        {
            BarCodeParser b = CB;
            string novoCodigoBarras = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo, TipoCodigoBarraEnum.PALETE, CodigoBarras);
            b.Text = novoCodigoBarras;

            // Rejects a converted code that the parser does not recognize as a pallet.
            if (!CB.IsPalete)
            {
                throw new JALBEREXException("Código de barras inválido.");
            }

            PaleteBipado = await PaleteService.ObterPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue, buscarItens: true);
            if (PaleteBipado == null)
            {
                // The scanned code is cleared only in the not-found case; a barcode rejected above
                // keeps its text.
                CodigoBarras = string.Empty;
                throw new JALBEREXException("Palete não encontrado.");
            }

            // This final check by the pallet service runs after PaleteBipado has already been
            // assigned.
            PaleteService.ValidarPalete(PaleteBipado);
        }
    }
}
