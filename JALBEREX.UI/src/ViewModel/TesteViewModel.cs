/*
 * Turns a scanned or typed barcode into a loaded pallet or box for the logged-in branch, and also
 * runs a test insert and prints a label. `OnReadBarCode` stores the raw code and runs
 * `LerCBCommand`, which leads to `ProcessarCodigoBarras`. That method asks the barcode service for
 * the sequential text, hands it to a single shared parser and, depending on what the parser
 * reports, fetches a `Palete` or a `ControleEstoque`. `ImprimirEtiqueta` reads that same parser
 * later, so a label can only be printed after a code has been parsed. Every async action sets
 * `IsProcessing` on entry and clears it in `finally`, and sends exceptions to `DisplayError`.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Implementing `IBarCodeReader` lets scanner input arrive through `OnReadBarCode` rather than
    /// only through the bound `CodigoBarras` field.
    /// </summary>
    public class TesteViewModel : BaseViewModel, IBarCodeReader
    {
        /// <summary>
        /// Services are resolved once from `DependencyContainer` when the view model is
        /// constructed, not on each call.
        /// </summary>
        private IModeloService ModeloService = DependencyContainer.Get<IModeloService>();

        private ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();

        private IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();

        private IEstoqueService EstoqueService = DependencyContainer.Get<IEstoqueService>();

        private IImpressaoService ImpressaoService = DependencyContainer.Get<IImpressaoService>();

        private string _mensagem;

        public string Mensagem
        {
            get => _mensagem;

            set
            {
                if (_mensagem == value)
                {
                    return;
                }

                _mensagem = value;
                RaisePropertyChanged(nameof(Mensagem));
            }
        }

        private string _CodigoBarras;

        public string CodigoBarras
        {
            get => _CodigoBarras;

            set
            {
                if (_CodigoBarras == value)
                {
                    return;
                }

                _CodigoBarras = value;
                RaisePropertyChanged(nameof(CodigoBarras));
            }
        }

        /// <summary>
        /// A single parser instance is reused: each read overwrites its `Text`, and label printing
        /// uses whatever it holds from the last read.
        /// </summary>
        private BarCodeParser _BarCodeParser = new BarCodeParser();
        private BarCodeParser BarCodeParser
        {
            get => _BarCodeParser;

            set
            {
                if (Equals(_BarCodeParser, value))
                {
                    return;
                }

                _BarCodeParser = value;
                RaisePropertyChanged(nameof(BarCodeParser));
            }
        }        

        private Palete _Palete;

        public Palete Palete
        {
            get => _Palete;

            set
            {
                if (Equals(_Palete, value))
                {
                    return;
                }

                _Palete = value;
                RaisePropertyChanged(nameof(Palete));
            }
        }

        private ControleEstoque _Caixa;

        public ControleEstoque Caixa
        {
            get => _Caixa;

            set
            {
                if (Equals(_Caixa, value))
                {
                    return;
                }

                _Caixa = value;
                RaisePropertyChanged(nameof(Caixa));
            }
        }

        public ICommand ExecutarCommand => GetCommand(Executar);

        public ICommand LerCBCommand => GetCommand(ProcessarCodigoBarras);

        public ICommand ImprimirCBCommand => GetCommand(ImprimirEtiqueta);

        /// <summary>
        /// Stores the data first because `ProcessarCodigoBarras` reads `CodigoBarras` rather than
        /// taking a parameter.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            CodigoBarras = data;
            LerCBCommand.Execute(null);
        }

        public async Task ProcessarCodigoBarras()
        {
            // Empty or null input returns before `IsProcessing` is touched, so no busy state is
            // shown.
            if (string.IsNullOrEmpty(CodigoBarras))
            { return; }

            try
            {
                IsProcessing = true;

                // Earlier results are cleared so that a failed lookup leaves null, which the
                // checks below test.
                Palete = null;
                Caixa = null;

                var barCode = BarCodeParser;

                // The service, scoped by `FilialLogada`'s company and branch codes, returns the
                // text that the parser then classifies.
                var textCb = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo, TipoCodigoBarraEnum.Leitura, CodigoBarras);

                barCode.Text = textCb;

                // The type checks and `TextValue` are read from the same instance whose `Text` was
                // just set.
                if (BarCodeParser.IsPalete)
                {
                    await CarregaPalete(BarCodeParser.TextValue);

                    // A missing pallet throws, so the catch reports it through `DisplayError`. A
                    // missing box or an unknown code only shows an alert and returns; `finally`
                    // still clears `IsProcessing` in both cases.
                    if (Palete == null)
                    { throw new JALBEREXException("Palete não encontrado"); }
                }
                else if (BarCodeParser.IsCaixa)
                {
                    await CarregaCaixa(BarCodeParser.TextValue);

                    if (Caixa == null)
                    {
                        DisplayMessageAlert("Caixa não encontrada");
                        return;
                    }
                }
                else
                {
                    DisplayMessageAlert("Código de barras inválido");
                    return;
                }

                DisplayMessageSuccess($"Operação realizada com sucesso 1{Environment.NewLine}Operação realizada com sucesso 2{Environment.NewLine}Operação realizada com sucesso 3{Environment.NewLine}Operação realizada com sucesso 4{Environment.NewLine}Operação realizada com sucesso 5");

                // The input is cleared only on success; the alert and error paths leave the code
                // in place for correction.
                CodigoBarras = string.Empty;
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

        private async Task CarregaPalete(String cdBarra)
        { Palete = await PaleteService.ObterPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdBarra, true); }

        private async Task CarregaCaixa(String cdBarra)
        { Caixa = await EstoqueService.ObterEstoqueCaixa(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdBarra); }

        /// <summary>
        /// Runs an insert with fixed arguments. `Mensagem` moves from "Início." to "Fim." only if
        /// the insert completes.
        /// </summary>
        public async Task Executar()
        {
            try
            {
                IsProcessing = true;

                Mensagem = "Início.";

                await ModeloService.InserirComTransacao("JALBEREXTest", "USRTESTE1");

                Mensagem = "Fim.";

                DisplayMessage("Operação realizada com sucesso");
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

        public async Task ImprimirEtiqueta()
        {
            try
            {
                IsProcessing = true;

                Mensagem = "Início.";


                // `HasValue` is checked on the shared parser, so this passes only after
                // `ProcessarCodigoBarras` has given it text.
                if (!BarCodeParser.HasValue)
                {
                    DisplayMessageAlert("Informe o código de barras.");
                    return;
                }

                // Printing needs a platform on the current profile; its `Codigo` selects where the
                // label goes.
                if (JALBEREXContext.Perfil.Plataforma == null)
                {
                    DisplayMessageAlert("Selecione a plataforma.");
                    return;
                }

                // Declining throws rather than returning, so the cancellation is shown through
                // `DisplayError` and `Mensagem` stays at "Início.".
                if (!await DisplayConfirm("Confirma a impressão da etiqueta?"))
                {
                    throw new JALBEREXException("Operação cancelada.");
                }

                await ImpressaoService.ImprimirEtiqueta(BarCodeParser.TextValue, JALBEREXContext.Perfil.Plataforma.Codigo);

                Mensagem = "Fim.";

                DisplayMessageSuccess("Operação realizada com sucesso.");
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
