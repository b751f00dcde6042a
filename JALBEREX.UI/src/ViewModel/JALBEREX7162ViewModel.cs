/*
 * Drives a screen that changes the item on a pallet in three steps: a scanned barcode identifies
 * the origin pallet, a typed destination item code is checked by the production service, and a
 * confirmed transformation is then sent to that service. Scanner input arrives through
 * OnReadBarCode, which runs the scan command; that command fills PaleteOrigem, LocalEstoque and
 * ItemOrigem. The validation command needs PaleteOrigem and CdItemDestinoPesquisa, then sets
 * ItemDestino and HabilitaFinaliza. Finalizing needs PaleteOrigem and ItemDestino, stores the
 * returned pallet in PaleteDestino and clears the inputs. Every command reports errors through
 * DisplayError.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Implements IBarCodeReader so that scanner data reaches the view model through OnReadBarCode
    /// instead of through a bound text field.
    /// </summary>
    public class JALBEREX7162ViewModel : BaseViewModel, IBarCodeReader
    {
        #region Fields

        /// <summary>
        /// Resolved from DependencyContainer when the instance is created, so IProducaoService must
        /// be registered before this view model is built; all three commands call it.
        /// </summary>
        private readonly IProducaoService ProducaoService = DependencyContainer.Get<IProducaoService>();
        private BarCodeParser cb = new BarCodeParser();

        #endregion Fields

        #region Properties

        /// <summary>
        /// Holds the raw scan; ProcessarCodigoBarras trims it before sending, and after
        /// LimparCampos it is null, so running the scan command then makes Trim throw, which the
        /// catch block clears and displays.
        /// </summary>
        private string codigoBarras;

        /// <summary>
        /// Código de barras
        /// </summary>
        public string CodigoBarras
        {
            get => codigoBarras;
            set
            {
                // Ordinal comparison means only an exact change raises the notification; "abc" to
                // "ABC" counts as a change, while setting the same string again does nothing.
                if (string.Equals(codigoBarras, value, StringComparison.Ordinal))
                {
                    return;
                }

                codigoBarras = value;

                RaisePropertyChanged(nameof(CodigoBarras));
            }
        }

        /// <summary>
        /// Leitor de código de barras
        /// </summary>
        private BarCodeParser CB
        {
            get => cb;
            set
            {
                if (Equals(cb, value))
                {
                    return;
                }

                cb = value;

                RaisePropertyChanged(nameof(CB));
            }
        }

        /// <summary>
        /// Built locally by ProcessarCodigoBarras from the origin pallet's item code, name and
        /// abbreviated name instead of being fetched separately.
        /// </summary>
        private Item itemOrigem;

        /// <summary>
        /// Item Origem
        /// </summary>
        public Item ItemOrigem
        {
            get => itemOrigem;
            set
            {
                if (Equals(itemOrigem, value))
                {
                    return;
                }

                itemOrigem = value;

                RaisePropertyChanged(nameof(ItemOrigem));
            }
        }

        /// <summary>
        /// Set only from the validation response; FinalizarTroca refuses to run while it is null.
        /// </summary>
        private Item itemDestino;

        /// <summary>
        /// Item Destino
        /// </summary>
        public Item ItemDestino
        {
            get => itemDestino;
            set
            {
                if (Equals(itemDestino, value))
                {
                    return;
                }

                itemDestino = value;

                RaisePropertyChanged(nameof(ItemDestino));
            }
        }

        private string localEstoque;

        /// <summary>
        /// Local de Estoque
        /// </summary>
        public string LocalEstoque
        {
            get => localEstoque;
            set
            {
                if (string.Equals(localEstoque, value, StringComparison.Ordinal))
                {
                    return;
                }

                localEstoque = value;

                RaisePropertyChanged(nameof(LocalEstoque));
            }
        }

        /// <summary>
        /// Set by a successful scan and required by both validation and finalization; LimparCampos
        /// resets it to null.
        /// </summary>
        private Palete paleteOrigem;

        /// <summary>
        /// Palete Origem
        /// </summary>
        public Palete PaleteOrigem
        {
            get => paleteOrigem;
            set
            {
                if (Equals(paleteOrigem, value))
                {
                    return;
                }

                paleteOrigem = value;

                RaisePropertyChanged(nameof(PaleteOrigem));
            }
        }

        /// <summary>
        /// Cleared at the start of every scan and set to the pallet returned by TransformarItem;
        /// LimparCampos leaves it alone, so the result stays bound after a successful
        /// transformation until the next scan.
        /// </summary>
        private Palete paleteDestino;

        /// <summary>
        /// Palete Destino
        /// </summary>
        public Palete PaleteDestino
        {
            get => paleteDestino;
            set
            {
                if (Equals(paleteDestino, value))
                {
                    return;
                }

                paleteDestino = value;

                RaisePropertyChanged(nameof(PaleteDestino));
            }
        }

        /// <summary>
        /// Null means no destination code has been entered, and ValidarDestinoTransformacaoItem
        /// then stops with "Item destino não informado."
        /// </summary>
        private int? cdItemDestinoPesquisa;

        /// <summary>
        /// Item Destino Pesquisa
        /// </summary>
        public int? CdItemDestinoPesquisa
        {
            get => cdItemDestinoPesquisa;
            set
            {
                if (Equals(CdItemDestinoPesquisa, value))
                {
                    return;
                }

                cdItemDestinoPesquisa = value;

                RaisePropertyChanged(nameof(CdItemDestinoPesquisa));
            }
        }

        private System.Collections.Generic.List<MotivoSequestro> motivosSequestro;
        /// <summary>
        /// Motivos de Sequestro
        /// </summary>
        public System.Collections.Generic.List<MotivoSequestro> MotivosSequestro
        {
            get => motivosSequestro;
            set
            {
                if (Equals(MotivosSequestro, value))
                {
                    return;
                }

                motivosSequestro = value;

                RaisePropertyChanged(nameof(MotivosSequestro));
            }
        }

        private MotivoSequestro sequestroSelecionado;
        /// <summary>
        /// Motivo de sequestro selecionado
        /// </summary>
        public MotivoSequestro SequestroSelecionado
        {
            get => sequestroSelecionado;
            set
            {
                if (Equals(sequestroSelecionado, value))
                {
                    return;
                }

                sequestroSelecionado = value;

                RaisePropertyChanged(nameof(SequestroSelecionado));
            }
        }

        private string dsObservacao;
        /// <summary>
        /// Observação
        /// </summary>
        public string DsObservacao
        {
            get => dsObservacao;
            set
            {
                if (string.Equals(dsObservacao, value, StringComparison.Ordinal))
                {
                    return;
                }

                dsObservacao = value;

                RaisePropertyChanged(nameof(DsObservacao));
            }
        }

        private string dsItem;

        /// <summary>
        /// Dados do item
        /// </summary>
        public string DsItem
        {
            get => dsItem;
            set
            {
                if (string.Equals(dsItem, value, StringComparison.Ordinal))
                {
                    return;
                }

                dsItem = value;

                RaisePropertyChanged(nameof(DsItem));
            }
        }

        private string dsLocalOrigem;
        /// <summary>
        /// Descrição do Local de origem
        /// </summary>
        public string DsLocalOrigem
        {
            get => dsLocalOrigem;
            set
            {
                if (string.Equals(dsLocalOrigem, value, StringComparison.Ordinal))
                {
                    return;
                }

                dsLocalOrigem = value;

                RaisePropertyChanged(nameof(DsLocalOrigem));
            }
        }

        private string dsLocalDestino;
        /// <summary>
        /// Descrição do Local de destino
        /// </summary>
        public string DsLocalDestino
        {
            get => dsLocalDestino;
            set
            {
                if (string.Equals(dsLocalDestino, value, StringComparison.Ordinal))
                {
                    return;
                }

                dsLocalDestino = value;

                RaisePropertyChanged(nameof(DsLocalDestino));
            }
        }

        /// <summary>
        /// The three print flags are passed in the same order (volume, pallet, transformation) to
        /// both the validation and the transformation calls, and LimparCampos does not reset them,
        /// so they carry over between operations.
        /// </summary>
        private bool imprimirVolume;
        /// <summary>
        /// Flag Imprimir Volume
        /// </summary>
        public bool ImprimirVolume
        {
            get => imprimirVolume;
            set
            {
                if (imprimirVolume == value)
                {
                    return;
                }

                imprimirVolume = value;

                RaisePropertyChanged(nameof(ImprimirVolume));
            }
        }

        private bool imprimirPalete;
        /// <summary>
        /// Flag Imprimir Etiqueta
        /// </summary>
        public bool ImprimirPalete
        {
            get => imprimirPalete;
            set
            {
                if (imprimirPalete == value)
                {
                    return;
                }

                imprimirPalete = value;

                RaisePropertyChanged(nameof(ImprimirPalete));
            }
        }

        private bool imprimirTransformacao;
        /// <summary>
        /// Flag Imprimir Transformação
        /// </summary>
        public bool ImprimirTransformacao
        {
            get => imprimirTransformacao;
            set
            {
                if (imprimirTransformacao == value)
                {
                    return;
                }

                imprimirTransformacao = value;

                RaisePropertyChanged(nameof(ImprimirTransformacao));
            }
        }

        /// <summary>
        /// Becomes true after a successful validation and false after a successful transformation;
        /// a failed validation and LimparCampos both leave it unchanged.
        /// </summary>
        private bool habilitaFinaliza;

        /// <summary>
        /// Flag que habilita o botão finalizar
        /// </summary>
        public bool HabilitaFinaliza
        {
            get => habilitaFinaliza;
            set
            {
                if (habilitaFinaliza == value)
                {
                    return;
                }

                habilitaFinaliza = value;

                RaisePropertyChanged(nameof(HabilitaFinaliza));
            }
        }
        #endregion Properties

        #region Commands
        /// <summary>
        /// Comando Ler Código de Barras
        /// </summary>
        public ICommand LerCBCommand => GetCommand(ProcessarCodigoBarras);

        /// <summary>
        /// Comando Validar Destino
        /// </summary>
        public ICommand ValidarDestinoTransfItemCommand => GetCommand(ValidarDestinoTransformacaoItem);

        /// <summary>
        /// Comando Finalizar Troca
        /// </summary>
        public ICommand FinalizarTrocaCommand => GetCommand(FinalizarTroca);
        #endregion Commands

        #region Methods
        /// <summary>
        /// Evento Implementado da interface IBarCodeReader para receber o evento do código de barras
        /// </summary>
        /// <param name="data"></param>
        public void OnReadBarCode(string data)
        {
            // Stored before the command runs so that ProcessarCodigoBarras reads the new scan; if
            // the same code is scanned twice the setter raises no notification, but the command
            // still runs.
            CodigoBarras = data;

            // Runs the same path as the bound scan command, passing no parameter.
            LerCBCommand.Execute(null);
        }

        /// <summary>
        /// Limpar Campos
        /// </summary>
        public void LimparCampos()
        {
            // Resets the scan, origin and destination state only; PaleteDestino, the print flags,
            // HabilitaFinaliza and the description fields keep their values. It is called after a
            // failed scan and after a successful transformation.
            CdItemDestinoPesquisa = null;
            CodigoBarras = null;
            PaleteOrigem = null;
            ItemOrigem = null;
            LocalEstoque = null;
            ItemDestino = null;
        }

        /// <summary>
        /// Processa o Codigo de Barras
        /// </summary>
        /// <returns></returns>
        private async Task ProcessarCodigoBarras()
        {
            try
            {
                // Set before the service call and reset in the finally block, so it returns to
                // false on success and on every failure.
                IsProcessing = true;

                // Drops the previous transformation result first, so a new scan never shows an old
                // destination pallet next to a new origin.
                PaleteDestino = null;
                // Trim strips surrounding whitespace from the scan, for example "  P001 " becomes
                // "P001", before it is sent together with the logged-in branch's company and
                // branch codes.
                var paleteValidar = await ProducaoService.ValidarOrigemTransformacaoItem(FilialLogada.CdEmpresa,
                                                                                         FilialLogada.Codigo, CodigoBarras.Trim());
                // A failed response is turned into an exception so that it goes through the same
                // catch path as any other error.
                if (!paleteValidar.Success)
                    throw new JALBEREXException(paleteValidar.Message);

                PaleteOrigem = paleteValidar.Data;
                LocalEstoque = PaleteOrigem.DsLocalEstoqueLabel;
                ItemOrigem = new Item() { Codigo = PaleteOrigem.CdItem, Nome = PaleteOrigem.NmItem, NmAbreviado = PaleteOrigem.NmItemAbreviado };
            }
            catch (Exception ex)
            {
                // Any scan failure wipes all input fields, so no origin from an earlier scan
                // remains paired with a rejected barcode.
                LimparCampos();
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Validar Destino Transformacao de Item
        /// </summary>
        /// <returns></returns>
        private async Task ValidarDestinoTransformacaoItem()
        {
            try
            {
                IsProcessing = true;

                // These checks run before the service call; both plain Exception and
                // JALBEREXException end up in DisplayError.
                if (PaleteOrigem == null)
                    throw new Exception("Palete origem não informado.");

                if (!CdItemDestinoPesquisa.HasValue)
                    throw new Exception("Item destino não informado.");

                // Sends company, branch, platform, origin pallet code, origin item, requested
                // destination item and the three print flags; the service decides whether the
                // change is allowed.
                var paleteValidar = await ProducaoService.ValidarDestinoTransformacaoItem(FilialLogada.CdEmpresa, FilialLogada.Codigo,
                                                        PlataformaAtual.Codigo, PaleteOrigem.Codigo, PaleteOrigem.CdItem, CdItemDestinoPesquisa.Value,
                                                        ImprimirVolume, ImprimirPalete, ImprimirTransformacao);
                if (paleteValidar.Success)
                {
                    // The destination item comes from the service response, not from the typed
                    // code, and it is what FinalizarTroca later sends.
                    ItemDestino = paleteValidar.Data.ItemDestino;
                    HabilitaFinaliza = true;
                    // The setter already raises this when the value changes. This call raises it
                    // again even when HabilitaFinaliza was already true.
                    RaisePropertyChanged(nameof(HabilitaFinaliza));
                }
                else
                {
                    // Clearing ItemDestino on rejection makes the FinalizarTroca guard reject the
                    // pallet until a destination is validated again.
                    ItemDestino = null;
                    throw new JALBEREXException(paleteValidar.Message);
                }
            }
            catch (Exception ex)
            {
                // Unlike a failed scan, a failed validation keeps the origin fields, so the user
                // can correct only the destination code.
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }
        /// <summary>
        /// Finalizar Transformacao de Item
        /// </summary>
        /// <returns></returns>
        private async Task FinalizarTroca()
        {
            try
            {
                // The guards run before the confirmation dialog and before IsProcessing is set, so
                // a missing origin or destination never asks the user anything.
                if (PaleteOrigem == null)
                    throw new JALBEREXException("Palete origem não informado.");

                if (ItemDestino == null)
                    throw new JALBEREXException("Item destino não informado.");

                // Declining the confirmation is reported through DisplayError with the message
                // "Operação cancelada." instead of being ignored silently.
                if (!await DisplayConfirm("Confirma transformação do item?"))
                    throw new JALBEREXException("Operação cancelada.");

                IsProcessing = true;
                // Uses ItemDestino.Codigo from the validation response rather than
                // CdItemDestinoPesquisa, so a code typed after validation has no effect until it
                // is validated again; it also sends the current program and user.
                var paleteTransf = await ProducaoService.TransformarItem(FilialLogada.CdEmpresa, FilialLogada.Codigo,
                                                                         PaleteOrigem.Codigo, ItemDestino.Codigo,
                                                                         PlataformaAtual.Codigo, CdProgramaAtual,
                                                                         UsuarioAtual.CdUsuario,
                                                                         ImprimirVolume, ImprimirPalete, ImprimirTransformacao);
                if (paleteTransf.Success)
                {
                    // The returned pallet is kept for display; LimparCampos further down does not
                    // clear it.
                    PaleteDestino = paleteTransf.Data;
                    HabilitaFinaliza = false;
                    // Notifies bindings about ItemDestino without changing its value.
                    RaisePropertyChanged(nameof(ItemDestino));

                    DisplayMessageSuccess();

                    // Runs after the success message, leaving the screen ready for the next scan.
                    LimparCampos();
                }
                else
                {
                    // A failed transformation clears the destination, so another attempt needs a
                    // new validation first.
                    ItemDestino = null;
                    throw new JALBEREXException(paleteTransf.Message);
                }
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
            finally
            {
                // Also runs when the user cancels or a guard fails, even though IsProcessing was
                // never set on those paths.
                IsProcessing = false;
            }
        }
        #endregion Methods
    }
}
