/*
 * Runs dynamic palletizing for the logged branch and current platform. A scanned barcode is sent
 * to the palletizing service. The returned result chooses what happens next. On success the screen
 * may offer a label print. On a question it asks the user, and on confirmation it reverses
 * addressing, completes the pallet, creates a physical pallet or records production for the box.
 * Any other outcome is raised and shown as an error. OnShow loads the platform's pallet list and
 * the reversal motive that EstornarEnderecamento needs. Most paths end by reloading that list.
 */
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7409_PaletizacaoViewModel : BaseViewModel, IBarCodeReader
    {
        #region Variáveis locais

        private string _codigoBarras;
        private PaleteDinamico _paleteBipado;
        private List<PaleteDinamico> _listaPaleteDinamico;
        /// <summary>
        /// Services are resolved once per instance from the dependency container.
        /// </summary>
        IPaleteDinamicoService PaleteDinamicoService = DependencyContainer.Get<IPaleteDinamicoService>();
        IProducaoService ProducaoService = DependencyContainer.Get<IProducaoService>();
        IItemService ItemService = DependencyContainer.Get<IItemService>();
        IMotivoMovimentoService MotivoService = DependencyContainer.Get<IMotivoMovimentoService>();
        IEnderecoService EnderecoService = DependencyContainer.Get<IEnderecoService>();

        /// <summary>
        /// Set only by ObterMotivoEstornoEnderecamentoPaletizacao during OnShow;
        /// EstornarEnderecamento refuses to run while it is null.
        /// </summary>
        MotivoMovimento _motivoEstornoEnderecamento;
        #endregion
        #region Propriedades
        public string CodigoBarras
        {
            get => _codigoBarras;
            set
            {
                if (string.Equals(_codigoBarras, value, StringComparison.Ordinal)) return;

                _codigoBarras = value;
                RaisePropertyChanged();
            }
        }
        public PaleteDinamico PaleteBipado
        {
            get => _paleteBipado;
            set
            {
                if (Equals(_paleteBipado, value)) return;

                _paleteBipado = value;
                RaisePropertyChanged();
            }
        }
        public List<PaleteDinamico> ListaPaleteDinamico
        {
            get => _listaPaleteDinamico;
            set
            {
                if (Equals(ListaPaleteDinamico, value)) return;

                _listaPaleteDinamico = value;
                // TemPaleteDinamico is computed from the list, so its change must be announced
                // whenever the list is replaced.
                RaisePropertyChanged(nameof(TemPaleteDinamico));
                RaisePropertyChanged();
            }
        }

        public bool TemPaleteDinamico => ListaPaleteDinamico != null && ListaPaleteDinamico.Count > 0;

        private MotivoMovimento MotivoEstornoEnderecamento
        {
            get => _motivoEstornoEnderecamento;
            set
            {
                if (Equals(_motivoEstornoEnderecamento, value)) return;
                
                _motivoEstornoEnderecamento = value;
                RaisePropertyChanged();
            }
        }


        #endregion
        #region Comandos
        public ICommand LerCBCommand => GetCommand(LerCB);
        /// <summary>
        /// The command parameter is cast to PaleteDinamico, so it must be a pallet item; its
        /// barcode opens the lookup screen for that pallet.
        /// </summary>
        public ICommand SelecionarPaleteCommand => GetCommand(Palete => ConsultasPaleteDinamico(((PaleteDinamico)Palete).CdBarraPalete));
        #endregion


        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                // The list loads first; if it throws, the motive is not loaded and later
                // addressing reversals fail with the missing-motive message.
                await ListarPaletesDinamicos();
                await ObterMotivoEstornoEnderecamentoPaletizacao();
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

        public static async Task Open()
        {
            JALBEREX7409_PaletizacaoViewModel viewModel = NavigationService.GetViewModel<JALBEREX7409_PaletizacaoViewModel>();

            await NavigationService.PushModalAsync(viewModel);
        }


        private async Task LerCB()
        {
            await ApontarPaletizacaoDinamica(CodigoBarras);
        }

        /// <summary>
        /// Handles one service result. PaleteBipado is set before Success is checked, so a failed
        /// result can still show its data. Confirmation flows may run further service calls inside
        /// this same try. Failures from them are shown by the catch below.
        /// </summary>
        private async Task ApontarPaletizacaoDinamica(string cdBarra)
        {
            // Resolved on each call rather than kept as a field like the other services.
            IImpressaoService ImpressaoService = DependencyContainer.Get<IImpressaoService>();
                
            try
            {
                IsProcessing = true;

                var result = await PaleteDinamicoService.ProcessarPaleteDinamico(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdBarra, PlataformaAtual.Codigo, UsuarioAtual.CdUsuario, CdProgramaAtual, FilialLogada.NrSIF);
                PaleteBipado = result.Data;


                if (result.Success)
                {
                    // A successful result without data leaves the list and messages untouched.
                    if (result.Data != null)
                    {
                        switch (result.Action)
                        {
                            case AcaoRetornoEnum.Nenhuma:
                                break;
                            case AcaoRetornoEnum.FecharPalete:
                                break;
                            // Only a complete pallet prompts for a label; Nenhuma and FecharPalete
                            // fall straight through to the list refresh.
                            case AcaoRetornoEnum.PaleteCompleto:
                                if (await DisplayConfirm("Palete Completo \nDeseja imprimir a etiqueta?"))
                                {
                                    await ImpressaoService.ImprimirEtiqueta(result.Data.CdBarraPalete, PlataformaAtual.Codigo);
                                }
                                break;
                        }

                        await ListarPaletesDinamicos();
                        DisplayMessageSuccess(result.Message);
                    }
                }
                else
                {
                    // Only Question results are handled interactively; any other failure type is
                    // thrown with the service message and ends in DisplayError.
                    switch(result.Type)
                    {
                        case ResultTypeEnum.Question:
                            {
                                // Creates an empty pallet when the service sent none, so the
                                // platform and user can be stamped for the follow-up calls.
                                if (result.Data == null) { result.Data = new PaleteDinamico(); }

                                result.Data.CdPlataforma = PlataformaAtual.Codigo;
                                result.Data.CdUsuario = UsuarioAtual.CdUsuario;

                                // Declining clears the barcode and pallet for three of the
                                // actions. Declining ApontarProdução leaves the screen as it is.
                                switch (result.Action)
                                {
                                    case AcaoRetornoEnum.EstornarEnderecamento:
                                        if (await DisplayConfirm(result.Message))
                                        {
                                            await EstornarEnderecamento(result.Data);
                                        }
                                        else
                                        {
                                            LimparTela();
                                        }
                                        break;
                                    case AcaoRetornoEnum.CompletarPalete:
                                        if (await DisplayConfirm(result.Message))
                                        {
                                            await CompletarPalete(result.Data);
                                        }
                                        else
                                        {
                                            LimparTela();
                                        }
                                        break;
                                    case AcaoRetornoEnum.CriarPaleteFisico:
                                        if (await DisplayConfirm(result.Message))
                                        {
                                            await CriarPaleteFisico(result.Data);
                                        }
                                        else
                                        {
                                            LimparTela();
                                        }
                                        break;
                                    case AcaoRetornoEnum.ApontarProdução:
                                        if (await DisplayConfirm(result.Message))
                                        {
                                            await ApontarProducao(result.Data);
                                        }
                                        break;
                                    case AcaoRetornoEnum.Nenhuma:
                                        break;
                                }

                                // Runs after any branch that did not throw; if a follow-up call
                                // throws, the catch skips this refresh.
                                await ListarPaletesDinamicos();

                                break;
                            }
                        default:
                            {
                                throw new JALBEREXException(result.Message);
                            }
                    }
                }

            }
            catch(Exception ex)
            {
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }

            
        }

        /// <summary>
        /// Uses the logged branch for company and branch but the pallet barcode and item from the
        /// service data. The addressing is sent through EnderecarPalete with the reversal motive
        /// code.
        /// </summary>
        private async Task EstornarEnderecamento(PaleteDinamico data)
        {
            if (MotivoEstornoEnderecamento == null)
            {
                throw new JALBEREXException("Motivo de estorno de endereçamento não encontrado.");
            }

            var enderecamento = new Enderecamento
            {
                CdEmpresa = FilialLogada.CdEmpresa,
                CdFilial = FilialLogada.Codigo,
                CdBarraPalete = data.CdBarraPalete,
                CdItem = data.CdItem,
                CdMotivo = MotivoEstornoEnderecamento.Codigo,
                CdPrograma = CdProgramaAtual,
                CdUsuario = UsuarioAtual.CdUsuario
            };

            await EnderecoService.EnderecarPalete(enderecamento);
        }

        /// <summary>
        /// Loads the program's movement motives, keeps those whose IdTipoMovimentacao is "X", and
        /// takes the first with IdTipoMovimento 27. The motive stays null when none match.
        /// </summary>
        private async Task ObterMotivoEstornoEnderecamentoPaletizacao()
        {
            var lstMotivo = await MotivoService.ListarPorPrograma(FilialLogada.CdEmpresa, FilialLogada.Codigo, CdProgramaAtual)
                as System.Collections.Generic.List<MotivoMovimento>;

            lstMotivo = lstMotivo.Where(x => x.IdTipoMovimentacao == "X").ToList();

            MotivoEstornoEnderecamento = lstMotivo.FirstOrDefault(x => x.IdTipoMovimento == 27);
        }

        /// <summary>
        /// Records production of the box using the platform and user stamped on the data. It then
        /// re-enters ApontarPaletizacaoDinamica with the produced box's barcode, so the new box is
        /// palletized in the same flow.
        /// </summary>
        private async Task ApontarProducao(PaleteDinamico data)
        {
            var caixa = await ProducaoService.ProduzirUnitario(
                data.CdEmpresa, 
                data.CdFilial, 
                data.CdBarraVolume, 
                null, 
                null, 
                null, 
                data.CdUsuario, 
                data.CdPrograma, 
                null, 
                data.CdPlataforma, 
                FilialLogada.NrSIF);

            await ApontarPaletizacaoDinamica(caixa.CdBarraVolume);
        }

        private async Task CompletarPalete(PaleteDinamico data)
        {
            Result<PaleteDinamico> result = await PaleteDinamicoService.CompletarPaleteDinamico(data);

            // Throwing here lets the caller's catch show the message; only success refreshes the
            // list.
            if (!result.Success)
            {
                throw new JALBEREXException(result.Message);
            }
            else
            {
                await ListarPaletesDinamicos();
            }
        }

        private void LimparTela()
        {
            CodigoBarras = null;
            PaleteBipado = null;
        }

        /// <summary>
        /// Unlike CompletarPalete, a failure is shown directly instead of thrown, so the caller
        /// still goes on to refresh the list.
        /// </summary>
        private async Task CriarPaleteFisico(PaleteDinamico data)
        {
            Result<PaleteDinamico> result = await PaleteDinamicoService.CriarPaleteFisico(FilialLogada.CdEmpresa, FilialLogada.Codigo, PlataformaAtual.Codigo, UsuarioAtual.CdUsuario, CdProgramaAtual, data.CdBarraVolume, data.CdBarraPalete);
            if(result.Success)
            {
                DisplayMessageSuccess(result.Message);
                await ListarPaletesDinamicos();
            }
            else
            {
                DisplayError(result.Message);
            }
        }

        /// <summary>
        /// The caller's IsProcessing is held while the lookup screen opens and cleared afterwards,
        /// even on error.
        /// </summary>
        private async Task ConsultasPaleteDinamico(string cdBarraPalete)
        {
            try
            {
                IsProcessing = true;

                await JALBEREX7409_ConsultaViewModel.Open(cdBarraPalete);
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
        /// Stores the scanned data and then runs the read command, which palletizes that barcode.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            CodigoBarras = data;
            LerCBCommand.Execute(null);
        }

        /// <summary>
        /// Lists dynamic pallets for the current platform only; the setter also updates
        /// TemPaleteDinamico.
        /// </summary>
        private async Task ListarPaletesDinamicos()
        {
            ListaPaleteDinamico = await PaleteDinamicoService.Listar(FilialLogada.CdEmpresa, FilialLogada.Codigo, PlataformaAtual.Codigo);
        }

    }
}
