/*
 * Drives the shipping screen for a loading order. The operator scans a palette or a box, and each
 * scan is checked and shipped through the shipping services. Opening the screen reloads the order
 * lines and asks which conference type to work on. It then loads the order's requirement and shows
 * it if there is one. A scanned palette passes a chain of checks covering permission, balance,
 * weight and limit, position, reservation or picking, box validation, mini-palette completeness
 * and volume splitting. The palette then ships whole through the dynamic path, or through the
 * split-volume dialog when the checks set FracionarPaleteVolume. After every successful shipment
 * AtualizarOrdem refreshes the lines, the summary products, the totals and the shipped palette
 * count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using Xamarin.Forms;

namespace JALBEREX.UI.ViewModel
{
    public class JALBEREX7452_EmbarqueViewModel : BaseViewModel, IBarCodeReader
    {
        /// <summary>
        /// Each service is resolved from DependencyContainer when the view model is built, so all
        /// methods share these instances.
        /// </summary>
        private readonly ICarregamentoService CgtService = DependencyContainer.Get<ICarregamentoService>();
        private readonly IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
        private readonly IEstoqueService EstoqueService = DependencyContainer.Get<IEstoqueService>();
        private readonly IEnderecoService EnderecoService = DependencyContainer.Get<IEnderecoService>();
        private readonly IItemService ItemService = DependencyContainer.Get<IItemService>();
        private readonly IPainelOperacaoService PainelOpService = DependencyContainer.Get<IPainelOperacaoService>();
        private readonly ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();

        // Objetos

        private BarCodeParser cb = new BarCodeParser();
        /// <summary>
        /// Parser for the scanned code. ProcessarCodigoBarras sets its Text, then reads IsPalete,
        /// IsCaixa and TextValue to choose the path.
        /// </summary>
        private BarCodeParser CB { get => cb; set { if (Equals(cb, value)) return; cb = value; RaisePropertyChanged(nameof(CB)); } }

        private string ultimoCbEmbarcado;
        /// <summary>
        /// Code of the last palette shipped, passed to AbrirDadosPalete. A box shipment sets it
        /// back to null, so that dialog gets no palette after a box.
        /// </summary>
        private string UltimoCbEmbarcado { get => ultimoCbEmbarcado; set { if (string.Equals(ultimoCbEmbarcado, value, StringComparison.Ordinal)) return; ultimoCbEmbarcado = value; RaisePropertyChanged(nameof(UltimoCbEmbarcado)); } }

        // Propriedades - Gerais

        private OrdemCarregamento ordem;
        public OrdemCarregamento Ordem { get => ordem; set { if (Equals(ordem, value)) return; ordem = value; RaisePropertyChanged(nameof(Ordem)); } }

        private List<ItemOrdemCarregamento> itens;
        /// <summary>
        /// Order lines kept after the conference type filter. The pending check, the palette checks
        /// and SelecionarItem all search this list.
        /// </summary>
        public List<ItemOrdemCarregamento> Itens { get => itens; set { if (Equals(itens, value)) return; itens = value; RaisePropertyChanged(nameof(Itens)); } }

        private List<ItemOrdemCarregamento> produtos = new List<ItemOrdemCarregamento>();
        public List<ItemOrdemCarregamento> Produtos { get => produtos; set { if (Equals(produtos, value)) return; produtos = value; RaisePropertyChanged(nameof(Produtos)); } }

        private ItemOrdemCarregamento total = new ItemOrdemCarregamento();
        public ItemOrdemCarregamento Total { get => total; set { if (Equals(total, value)) return; total = value; RaisePropertyChanged(nameof(Total)); } }

        private List<ItemOrdemCarregamento> tipoConferencia = new List<ItemOrdemCarregamento>();
        /// <summary>
        /// Lines chosen in the conference type dialog. AtualizarOrdem keeps only the order lines
        /// whose CdItemOrdemCgt appears here.
        /// </summary>
        public List<ItemOrdemCarregamento> TipoConferencia { get => tipoConferencia; set { if (Equals(TipoConferencia, value)) return; tipoConferencia = value; RaisePropertyChanged(nameof(TipoConferencia)); } }

        private ExigenciaCgt exigencia;
        public ExigenciaCgt Exigencia { get => exigencia; set { if (Equals(exigencia, value)) return; exigencia = value; RaisePropertyChanged(nameof(Exigencia)); } }

        private string codigoBarras;
        public string CodigoBarras { get => codigoBarras; set { if (string.Equals(codigoBarras, value, StringComparison.Ordinal)) return; codigoBarras = value; RaisePropertyChanged(nameof(CodigoBarras)); } }

        // Flags

        private bool fracionarPaleteVolume;
        /// <summary>
        /// Set by VerificarFracionamentoVolume when a palette holds more than the order still
        /// needs. It is read by VerificarEmbarqueVolumeFracionado and cleared only after a
        /// successful split shipment.
        /// </summary>
        public bool FracionarPaleteVolume { get => fracionarPaleteVolume; set { if (fracionarPaleteVolume == value) return; fracionarPaleteVolume = value; RaisePropertyChanged(nameof(FracionarPaleteVolume)); } }

        private int qtPaleteEmbarcado;
        public int QtPaleteEmbarcado { get => qtPaleteEmbarcado; set { if (qtPaleteEmbarcado == value) return; qtPaleteEmbarcado = value; RaisePropertyChanged(nameof(QtPaleteEmbarcado)); } }

        private long? filtroTipoConferencia;
        /// <summary>
        /// Value of the current conference type, taken from the first filtered line and sent with
        /// every dynamic shipment of a palette or box.
        /// </summary>
        public long? FiltroTipoConferencia { get => filtroTipoConferencia; set { if (Equals(FiltroTipoConferencia, value)) return; filtroTipoConferencia = value; RaisePropertyChanged(nameof(FiltroTipoConferencia)); } }

        // Commands

        public ICommand AbrirTipoConferenciaCommand => GetCommand(AbrirTipoConferencia);
        public ICommand AbrirPendenciaCommand => GetCommand(AbrirPendencia);
        public ICommand AbrirExigenciaCommand => GetCommand(AbrirExigencia);
        public ICommand AbrirConsultaCommand => GetCommand(AbrirConsulta);
        public ICommand AbrirDadosPaleteCommand => GetCommand(AbrirDadosPalete);
        public ICommand FinalizarConferenciaCommand => GetCommand(FinalizarConferencia);
        public ICommand LerCBCommand => GetCommand(ProcessarCodigoBarras);

        #region Métodos Base

        /// <summary>
        /// Loads the order only on the first show, so returning from a child dialog keeps the
        /// current selection and counts.
        /// </summary>
        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                if (IsFirstShow)
                {
                    await Carregar();
                }
            }
            catch (Exception exception)
            {
                DisplayError(exception);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Scanner callback. It stores the raw data and runs the same command as manual entry, so
        /// both go through ProcessarCodigoBarras.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            CodigoBarras = data;
            LerCBCommand.Execute(null);
        }

        #endregion Métodos Base

        #region Métodos iniciais

        public async Task AbrirTipoConferencia()
        {
            try
            {
                IsProcessing = true;
                // Passing true reopens the conference type dialog before the lines are reloaded.
                await AtualizarOrdem(true);
            }
            catch (Exception exception)
            {
                DisplayError(exception);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task AbrirConsulta()
        {
            try
            {
                IsProcessing = true;
                await PendenciaEmbarqueViewModel.Open(Ordem, Itens, false);
            }
            catch (Exception exception)
            {
                DisplayError(exception);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task AbrirPendencia()
        {
            try
            {
                IsProcessing = true;

                // A line counts as pending only when it has planned volume and a positive
                // remaining difference. Lines with zero planned volume are ignored.
                var lstPendencias = Itens.Where(w => w.QtVolume > 0 && w.QtVolumeDiferenca > 0).ToList();
                if (lstPendencias.Count == 0)
                {
                    DisplayMessageAlert("Não há pendências.");
                    // Returning inside try still runs finally, so IsProcessing is cleared.
                    return;
                }

                await PendenciaEmbarqueViewModel.Open(Ordem, Itens, true);
            }
            catch (Exception exception)
            {
                DisplayError(exception);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task AbrirExigencia()
        {
            try
            {
                IsProcessing = true;

                if (Exigencia != null)
                {
                    await ExigenciaEmbarqueViewModel.Open(Exigencia);
                }
            }
            catch (Exception exception)
            {
                DisplayError(exception);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task AbrirDadosPalete()
        {
            try
            {
                IsProcessing = true;
                await DadosPaleteEmbarqueViewModel.Open(Ordem, UltimoCbEmbarcado);
            }
            catch (Exception exception)
            {
                DisplayError(exception);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public async Task FinalizarConferencia()
        {
            try
            {
                IsProcessing = true;

                // The service returns the order, which replaces Ordem. Any exception it raises
                // skips the weight check and the dialog and is shown by the catch.
                await ValidarFinalizacao();
                if (!await ValidarPesoMaximoOrdem()) return;

                // A null result from the shipping data dialog means the operator backed out. No
                // success is reported then.
                var retorno = await DadosEmbarqueViewModel.Open(Ordem, true);
                if (retorno != null)
                {
                    DisplayMessageSuccess();
                }
                else
                {
                    DisplayMessageAlert("Operação cancelada.");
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

        public async Task ProcessarCodigoBarras()
        {
            try
            {
                IsProcessing = true;

                // An empty scan is rejected before any service call.
                if (string.IsNullOrEmpty(CodigoBarras))
                {
                    throw new JALBEREXException("Informe o código de barras.");
                }

                // cb and CB point to the same parser, so setting Text here is what the later
                // IsPalete and IsCaixa checks read.
                var cb = CB;
                // The raw scan is first turned into the sequential code by the barcode service.
                // The parser then works on that result, not on what was typed.
                var cd = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo, TipoCodigoBarraEnum.Generico, CodigoBarras);
                cb.Text = cd;

                // Embarque Por Palete
                if (CB.IsPalete)
                {
                    await EmbarcarPalete(CB.TextValue);
                }
                // Embarque Por Volume
                else if (CB.IsCaixa)
                {
                    await EmbarcarCaixa(CB.TextValue);
                }
                else
                {
                    await DisplayErrorBlock("Código de barras inválido.");
                }
            }
            catch (Exception ex)
            {
                // The field is cleared here and again in finally, so the entry is always empty for
                // the next scan, whether the scan succeeded, failed or was rejected.
                CodigoBarras = null;
                await DisplayErrorBlock(ex);
            }
            finally
            {
                CodigoBarras = null;
                IsProcessing = false;
            }
        }

        #endregion Métodos iniciais

        #region Métodos Estáticos

        /// <summary>
        /// Ordem must be set before the push, because OnShow and Carregar return without loading
        /// when it is null.
        /// </summary>
        public static async Task Open(OrdemCarregamento ordem)
        {
            var viewModel = NavigationService.GetViewModel<JALBEREX7452_EmbarqueViewModel>();
            viewModel.Ordem = ordem;
            await NavigationService.PushAsync(viewModel);
        }

        #endregion Métodos Estáticos

        #region Métodos Privados

        /// <summary>
        /// Order matters here: the lines and conference type are loaded first, then the requirement
        /// is fetched and shown at once when it exists.
        /// </summary>
        private async Task Carregar()
        {
            if (Ordem == null) return;

            await AtualizarOrdem(true);
            await CarregarExigencia();
            await AbrirExigencia();
        }

        /// <summary>
        /// Reloads the order lines and keeps only those in the chosen conference type. Summary
        /// products are rebuilt with only lines that still have weight or volume left, heaviest
        /// remainder first. FiltroTipoConferencia is taken from the first remaining line, according
        /// to the order's conference type. With no lines, the filter is left empty.
        /// </summary>
        private async Task AtualizarOrdem(bool blnSelecionarTipo = false)
        {
            var lstItens = await ListarItem();
            if (blnSelecionarTipo)
            {
                await SelecionarTipoConferencia(lstItens);
            }

            // When the type dialog was not opened, the previous TipoConferencia selection is
            // reused. So a refresh after a shipment keeps the same subset of lines.
            Itens = lstItens.FindAll(w => TipoConferencia.Any(y => y.CdItemOrdemCgt == w.CdItemOrdemCgt));

            var resumo = new OrdemCarregamentoResumo(Itens);
            // For example, lines with remaining net weight 0 and volume 0 drop out, and the rest
            // are sorted so that 120.5 comes before 80.
            Produtos = resumo.Produtos
                .Where(x => x.QtPesoLiquidoDiferenca > decimal.Zero || x.QtVolumeDiferenca > 0)
                .OrderByDescending(x => x.QtPesoLiquidoDiferenca).ToList();

            Total = resumo.Total;

             await ConsultarQuantidadePaleteEmbarcado();
            if (Ordem.TipoConfEmbarque == TipoConferenciaEmbarque.Item)
            {
                // Each branch picks the key that matches the order's conference type. For example,
                // a Pedido order whose first line has CdPedidoVenda 5012 gets filter 5012. An
                // empty Itens list gives null.
                FiltroTipoConferencia = (int?)Itens.FirstOrDefault()?.CdItem;
            }
            else if (Ordem.TipoConfEmbarque == TipoConferenciaEmbarque.Pedido)
            {
                FiltroTipoConferencia = (long?)Itens.FirstOrDefault()?.CdPedidoVenda;
            }
            else if (Ordem.TipoConfEmbarque == TipoConferenciaEmbarque.Entrega)
            {
                FiltroTipoConferencia = (int?)Itens.FirstOrDefault()?.NrSequenciaEntrega;
            }
            else if (Ordem.TipoConfEmbarque == TipoConferenciaEmbarque.Pre_embarque)
            {
                FiltroTipoConferencia = (long?)Itens.FirstOrDefault()?.NrPrioridadeCgt;
            }
        }

        private async Task<List<ItemOrdemCarregamento>> ListarItem()
        {
            return await CgtService.ListarItem(Ordem.CdOrdemCgt);
        }

        private async Task SelecionarTipoConferencia(List<ItemOrdemCarregamento> lstItens)
        {
            // A null result leaves the current selection unchanged. Only when nothing was ever
            // selected does it fall back to every line in the order.
            var result = await TipoConferenciaEmbarqueViewModel.Open(Ordem, lstItens);
            if (result != null)
            {
                TipoConferencia = result;
            }
            else if (TipoConferencia.Count == 0)
            {
                TipoConferencia = new List<ItemOrdemCarregamento>(lstItens);
            }
        }

        private async Task CarregarExigencia()
        {
            if (Ordem != null)
            {
                Exigencia = await CgtService.ObterExigenciaCgt(Ordem.CdOrdemCgt);
            }
        }

        private async Task ValidarFinalizacao()
        {
            Ordem = await CgtService.ValidarFinalizacaoEmbarque(FilialLogada.CdEmpresa, FilialLogada.Codigo, Ordem.CdOrdemCgt);
        }

        private async Task<bool> ValidarPesoMaximoOrdem()
        {
            // A non-empty message means the order exceeds its maximum weight. The operator may
            // still go on by confirming, and declining returns false so FinalizarConferencia stops
            // quietly.
            var msg = await CgtService.ValidarPesoMaximoOrdem(FilialLogada.CdEmpresa, FilialLogada.Codigo, Ordem.CdOrdemCgt);

            if (!string.IsNullOrEmpty(msg))
            {
                // Confirmação
                if (!await DisplayConfirm(msg))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Validation runs before the path is chosen, because ValidarEmbarquePalete can replace the
        /// palette code and can set FracionarPaleteVolume, which VerificarEmbarqueVolumeFracionado
        /// reads.
        /// </summary>
        private async Task EmbarcarPalete(string cdBarraPalete)
        {
            // Código de Barras do Palete
            var _palete = await PaleteService.ObterPalete(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdBarraPalete, true);

            // Validações de Palete
            if (_palete == null)
            {
                throw new JALBEREXException("Palete não encontrado.");
            }

            ValidarPermissaoEmbarquePalete(_palete);

            cdBarraPalete = await ValidarEmbarquePalete(_palete);

            if (VerificarEmbarqueVolumeFracionado(_palete.CdItem))
            {
                // Conferência por volume
                await EmbarquePaleteVolumeFracionado(cdBarraPalete);
            }
            else
            {
                // Conferência dinâmica
                await EmbarquePaleteDinamico(cdBarraPalete);
            }
            // Refreshes the shipped palette count on both paths, including after a cancelled split
            // dialog.
            await ConsultarQuantidadePaleteEmbarcado();
        }

        /// <summary>
        /// Only palettes of type Normal are blocked when the branch flag is 0. Other palette types
        /// pass, and boxes can still be shipped.
        /// </summary>
        private void ValidarPermissaoEmbarquePalete(Palete palete)
        {
            // Se a filial não tem permissão de embarcar por palete somente embarcar por caixa
            if (FilialLogada.IdEmbarquePalete == 0 && palete.Tipo == TipoPaleteEnum.Normal)
            {
                throw new JALBEREXException("Filial não autorizada a embarcar por palete");
            }
        }

        private bool VerificarEmbarqueVolumeFracionado(int cdItem)
        {
            var item = SelecionarItem(cdItem);
            // Splitting by volume needs all three conditions: no reservation on the order, no
            // barcode control on the line, and the flag set during validation. SelecionarItem
            // throws first if the palette item is not among the order lines.
            return !Ordem.IdPossuiReserva && item.IdControleCB == 0 && FracionarPaleteVolume;
        }

        private ItemOrdemCarregamento SelecionarItem(int cdItem)
        {
            var item = Itens.FirstOrDefault(x => x.CdItem == cdItem);

            if (item == null)
            {
                throw new JALBEREXException("Item do palete não previsto na ordem");
            }

            return item;
        }

        private async Task ConsultarQuantidadePaleteEmbarcado()
        {
            QtPaleteEmbarcado = await CgtService.RetornarQtdPaleteEmbarcado(FilialLogada.CdEmpresa, FilialLogada.Codigo, Ordem.CdOrdemCgt);
        }

        private async Task EmbarquePaleteDinamico(string cdBarraPalete)
        {
            // The conference filter goes with the shipment, so the service applies it to the
            // selected subset.
            await CgtService.EmbarqueDinamicoPalete(Ordem, cdBarraPalete, UsuarioAtual.CdUsuario, CdProgramaAtual, PlataformaAtual.Codigo, FiltroTipoConferencia);

            // The last code is stored before the refresh, so AbrirDadosPalete can show this
            // palette even if the refresh fails.
            UltimoCbEmbarcado = cdBarraPalete;

            await AtualizarOrdem();
            DisplayMessageSuccess();
        }

        /// <summary>
        /// Runs the palette checks in a fixed order and returns the code of the palette that will
        /// actually ship. This can differ from the scanned one when reservation handling replaced
        /// it through picking. Any failure throws and aborts the scan.
        /// </summary>
        private async Task<string> ValidarEmbarquePalete(Palete _palete)
        {
            if (_palete == null)
            {
                throw new JALBEREXException("Palete não encontrado.");
            }

            if (_palete.QtPecasVolume <= 0)
            {
                throw new JALBEREXException("Palete sem saldo.");
            }

            // Valida se palete está previsto para embarque
            if (!Itens.Exists(s => s.CdItem == _palete.CdItem))
            {
                throw new JALBEREXException("Item do palete não previsto para a esta ordem.");
            }

            // Only palettes with a line carrying sequestration reason 23 need confirmation.
            // Declining throws, and ProcessarCodigoBarras shows the error.
            if (_palete.Itens.Any(a => a.CdMotivoSequestro.HasValue && a.CdMotivoSequestro == 23))
            {
                if (!await DisplayConfirm("Palete Aguardando Liberação, Confirma o Embarque ?"))
                {
                    throw new Exception("Operação cancelada.");
                }
            }

            // Valida Peso
            await CgtService.ValidarPesoAberto(_palete.CdEmpresa, _palete.CdFilial, Ordem.CdOrdemCgt);

            // Valida Limite de Embarque por volume
            await CgtService.ValidarLimiteDeEmbarque(_palete.CdEmpresa, _palete.CdFilial, Ordem.CdOrdemCgt, 1);

            // Validar posição do palete
            await PainelOpService.ValidarPosicaoEmbarque(_palete.CdEmpresa, _palete.CdFilial, _palete.Codigo, Ordem.CdOrdemCgt);

            // Valida endereçamento Reserva
            var paleteResult = await ValidarReserva(Ordem, _palete);

            // A different code means reservation handling produced another palette through
            // picking. The scanned palette is moved to a loading position and the box check is
            // skipped for the new one.
            if (paleteResult.Codigo != _palete.Codigo)
            {
                await AtualizarPosicaoFisica(_palete);
                _palete = paleteResult;
            }
            else
            {
                // Box validation runs only when the palette was not replaced, and it may itself
                // return a picked palette.
                _palete = await ValidarCaixasPalete(Ordem, Itens, _palete);
            }

            // Se os dados forem abortados o palete é limpo
            CodigoBarras = _palete.Codigo;

            // The item master data supplies QtItemPalete and IdControleCB for the last two checks.
            var item = await ItemService.Obter(_palete.CdEmpresa, _palete.CdFilial, _palete.CdItem);

            ValidarMiniPaleteIncompleto(_palete, item);

            await VerificarFracionamentoVolume(_palete, item);

            return _palete.Codigo;
        }

        private async Task<Palete> ValidarReserva(OrdemCarregamento ordem, Palete palete)
        {
            // The service result has three outcomes besides success: run picking, ask for
            // confirmation, or fail with its message.
            var ret = await CgtService.ValidarReserva(palete, ordem.CdOrdemCgt, null, null, ordem.IdPossuiReserva, true);
            if (!ret.Success)
            {
                if (ret.Action == AcaoRetornoEnum.PickingPorOrdemCarregamento)
                {
                    palete = await ExecutarPicking(ordem, palete);
                }
                else if (ret.Action == AcaoRetornoEnum.ConfirmacaoOrdemCarregamento)
                {
                    if (!await DisplayConfirm(ret.Message))
                    {
                        throw new JALBEREXException("Operação cancelada.");
                    }
                }
                else
                {
                    throw new JALBEREXException(ret.Message);
                }
            }

            return palete;
        }

        private async Task<Palete> ExecutarPicking(OrdemCarregamento ordem, Palete palete)
        {
            // The picking dialog returns the palette to ship. Null means the operator cancelled,
            // and that aborts the scan.
            var result = await PickingViewModel.Open(ordem.CdOrdemCgt, palete.Codigo, true, CdProgramaAtual);
            if (result == null)
            {
                throw new JALBEREXException("Operação cancelada.");
            }
            else
            {
                palete = result;
            }

            return palete;
        }

        /// <summary>
        /// Only reason 23 triggers the prompt. Boxes with any other reason pass this check.
        /// </summary>
        public async Task ValidarEmbarqueCaixa(ControleEstoque caixa)
        {
            if (caixa.CdMotivoSequestro == 23)
            {
                if (!await DisplayConfirm("Caixa Aguardando Liberação, Confirma o Embarque ?"))
                {
                    throw new Exception("Operação cancelada.");
                }
            }
        }

        private async Task<Palete> ValidarCaixasPalete(OrdemCarregamento ordem, List<ItemOrdemCarregamento> listaItemCgt, Palete palete)
        {
            // Status, local and item checks apply only to orders without a reservation. Orders
            // with a reservation go straight to the consistency check.
            if (!ordem.IdPossuiReserva)
            {
                // Valida Status do Palete
                if (palete.Status != StatusPaleteEnum.ARMAZENADO && palete.Status != StatusPaleteEnum.IMPORTADO)
                {
                    throw new JALBEREXException($"Palete está {palete.Status.ToString()}. Operação não permitida.");
                }

                // For LCAT and CCME orders, palettes in local 4 are checked by the service.
                // Otherwise the palette must be in local 1 or 1800, or in an origin local of some
                // order line.
                if ((ordem.CdProcessoGerencial == "LCAT" || ordem.CdProcessoGerencial == "CCME") && palete.CdLocalEstoque == 4) // Local Análise
                {
                    await CgtService.ValidarEmbarqueLocalAnalise(palete.Itens);
                }
                else if (palete.CdLocalEstoque != 1 && palete.CdLocalEstoque != 1800 && !listaItemCgt.Any(x => x.CdLocalEstoqueOrigem == palete.CdLocalEstoque))
                {
                    throw new JALBEREXException($"Palete está no local {palete.CdLocalEstoque}. Operação não permitida.");
                }

                // Valida se item do palete é previsto para carregamento
                if (!listaItemCgt.Any(x => x.CdItem == palete.CdItem))
                {
                    throw new JALBEREXException("Item do palete não está previsto nessa ordem.");
                }
            }

            var confereCaixas = true;
            var consitencia = await CgtService.ObterConsistencia(FilialLogada.CdEmpresa, FilialLogada.Codigo, Ordem.CdOrdemCgt, palete.CdItem, 1);

            // Consistency matters only when it names a market. With IdSituacao 1 its quantity
            // overrides the palette's box count, and a null quantity becomes 0.
            if (consitencia.CdMercado != null)
            {
                //SE A CONSISTENCIA FOR SIM, SOBREPÕE O PALETE
                if (consitencia.IdSituacao == 1)
                {
                    palete.QtCaixaConsisteEmbarque = consitencia.QtConsiste != null ? (int)consitencia.QtConsiste : 0;

                    if (palete.CdUnidadeMedidaTransporte != null && palete.CdUnidadeMedidaTransporte.Equals("MPLT"))
                    {
                        //SE FOR MPLT NAO USA CB POIS EH APENAS 1 COMO NO PALETE COMPLETO
                        confereCaixas = false;
                    }
                    else if (palete.IdControleCB == 0)
                    {
                        // gera volumes e passa para controle CB
                        confereCaixas = false;
                    }
                }
            }

            // When box checking is still needed, the validation dialog decides. Success either
            // hands off to picking or returns the validated palette, and failure throws with the
            // dialog's message.
            if (confereCaixas)
            {
                var ret = await ValidacaoCaixaPaleteViewModel.Open(Ordem, TipoOrdemEnum.Carregamento, palete, CdProgramaAtual);
                if (ret.Success)
                {
                    if (ret.Action == AcaoRetornoEnum.PickingPorOrdemCarregamento)
                    {
                        // Voltar para continuar a validação
                        palete = await ExecutarPicking(ordem, palete);
                    }
                    else
                    {
                        palete = ret.Data;
                    }
                }
                else
                {
                    throw new JALBEREXException(ret.Message);
                }
            }

            return palete;
        }

        private async Task AtualizarPosicaoFisica(Palete palete)
        {
            // Uses the position of type 21 when the branch has one, or the picking position when
            // it does not.
            var posCarregamento = await EnderecoService.RetornarPosicaoPorTipo(palete.CdEmpresa, palete.CdFilial, 21);
            if (posCarregamento == null)
            {
                posCarregamento = await EnderecoService.RetornaPosicaoPicking(palete.CdEmpresa, palete.CdFilial);
            }

            await PaleteService.AtualizarPosicaoFisica(palete.CdEmpresa, palete.CdFilial, palete.Codigo, null, posCarregamento.Codigo, null, 0, UsuarioAtual.CdUsuario);
        }

        private void ValidarMiniPaleteIncompleto(Palete palete, Item item)
        {
            // A mini-palette ships only when full. For example, an item with QtItemPalete 48 and a
            // palette of 40 pieces is rejected.
            if (palete.CdUnidadeMedidaTransporte != null && palete.CdUnidadeMedidaTransporte.Equals("MPLT") && item.QtItemPalete != palete.QtPecasVolume)
            {
                throw new JALBEREXException("Atenção Minipalete não pode ser embarcado Incompleto!");
            }
        }

        private async Task VerificarFracionamentoVolume(Palete palete, Item item)
        {
            // Applies only to items without barcode control that are not mini-palettes. The lines
            // for the item are copied, so the allocation below changes the copies and not Itens.
            if (item.IdControleCB == 0 && !"MPLT".Equals(palete.CdUnidadeMedidaTransporte))
            {
                List<ItemOrdemCarregamento> itensOrdemCarregamento = Itens.Where(w => w.CdItem == palete.CdItem).Select(x => new ItemOrdemCarregamento()
                {
                    DtValidadeInicio = x.DtValidadeInicio,
                    DtValidadeFim = x.DtValidadeFim,
                    QtVolume = x.QtVolume,
                    QtVolumeRealizado = x.QtVolumeRealizado
                }).ToList();

                // Item está totalizado na ordem de carregamento
                if (itensOrdemCarregamento.Sum(s => s.QtVolumeDiferenca) <= 0)
                {
                    throw new JALBEREXException("Item totalmente carregado na OC.");
                }

                // Keeps only the lines whose validity window holds at least one palette lot date,
                // so lots outside every window are never allocated.
                itensOrdemCarregamento = itensOrdemCarregamento.Where(w => palete.Itens.Any(a => a.DtValidade >= w.DtValidadeInicio && a.DtValidade <= w.DtValidadeFim))?.ToList();

                if (itensOrdemCarregamento?.Count == 0)
                {
                    throw new JALBEREXException("Não há datas no Palete compatíveis com o item na ordem");
                }

                // Quantidade de unidades do palete maior que a quantidade de unidades restante a embarcar para aquele item.
                var qtdRestanteOc = itensOrdemCarregamento.Sum(s => s.QtVolumeDiferenca);

                // Splitting is needed only when the palette holds more than the matching lines
                // still need.
                if (palete.QtPecasVolume > qtdRestanteOc)
                {
                    var paleteEmbarqueFracionado = new Palete()
                    {
                        CdItem = palete.CdItem,
                        NmItem = palete.NmItem
                    };

                    // Separar qtd de itens na ordem da qtd de itens no palete
                    var listaOrdenada = itensOrdemCarregamento.OrderBy(o => o.DtValidadeInicio);

                    // Lines are filled in order of window start, and lots in order of validity
                    // start. A lot that fits is taken whole. A larger lot is cut, and that line is
                    // closed. For example, remaining 40 and one lot of 60 leaves 20 on the lot and
                    // puts 40 in the split palette.
                    foreach (var itemRestante in listaOrdenada)
                    {
                        var listaValidade = palete.Itens.Where(w => w.DtValidade >= itemRestante.DtValidadeInicio && w.DtValidade <= itemRestante.DtValidadeFim && w.QtPecasVolume > 0).OrderBy(o => o.DtInicioValidade);

                        foreach (var item1 in listaValidade)
                        {
                            if (item1.QtPecasVolume <= itemRestante.QtVolumeDiferenca)
                            {
                                paleteEmbarqueFracionado.Itens.Add(new ControleEstoque()
                                {
                                    DtInicioValidade = item1.DtInicioValidade,
                                    DtProducao = item1.DtProducao,
                                    CdTurno = item1.CdTurno,
                                    DtValidade = item1.DtValidade,
                                    QtPecasVolume = item1.QtPecasVolume
                                });
                                itemRestante.QtVolumeRealizado += item1.QtPecasVolume;
                                // Lot quantities are changed in place on the palette passed in, so
                                // a lot taken by one line is not offered to the next.
                                item1.QtPecasVolume = 0;
                            }
                            else
                            {
                                item1.QtPecasVolume = item1.QtPecasVolume - itemRestante.QtVolumeDiferenca;
                                paleteEmbarqueFracionado.Itens.Add(new ControleEstoque()
                                {
                                    DtInicioValidade = item1.DtInicioValidade,
                                    DtProducao = item1.DtProducao,
                                    CdTurno = item1.CdTurno,
                                    DtValidade = item1.DtValidade,
                                    QtPecasVolume = itemRestante.QtVolumeDiferenca
                                });
                                itemRestante.QtVolumeRealizado = itemRestante.QtVolume;
                                break;
                            }
                        }
                    }

                    if (paleteEmbarqueFracionado?.Itens?.Count > 0)
                    {
                        // Only a warning and a flag. The actual split happens later in
                        // EmbarquePaleteVolumeFracionado, which EmbarcarPalete picks because of
                        // this flag.
                        DisplayAlert($"Palete possui {paleteEmbarqueFracionado?.Itens?.Sum(s => s.QtPecasVolume)} volumes que completam o período previsto no embarque. Palete deve ser fracionado");
                        FracionarPaleteVolume = true;
                    }
                }
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Only a false result from the message dialog cancels, by throwing.
        /// </summary>
        private async Task ConfirmarQuantidadeEmbarque(Palete palete, string dsMensagem)
        {
            // Confirmação
            var ret = await MensagemEmbarqueViewModel.Open(palete, dsMensagem);
            if (ret == false)
            {
                throw new JALBEREXException("Operação cancelada.");
            }
        }

        private async Task EmbarquePaleteVolumeFracionado(string cdBarraPalete)
        {
            // Código de Barras do Palete
            var palete = await PaleteService.ValidarTransferenciaOrigem(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdBarraPalete);
            var itemOrdemCgt = SelecionarItem(palete.CdItem);
            // Only the first palette line is checked against the order line for this item.
            await CgtService.ValidarEmbarqueRemessaArmExp(palete.Itens[0], itemOrdemCgt);
            palete = await ValidarReserva(Ordem, palete);

            // The line's remaining volume is passed so the dialog knows how much may be shipped
            // from this palette.
            var result = await EmbarqueVolumeFracionadoViewModel.Open(Ordem, palete, CdProgramaAtual, FiltroTipoConferencia, itemOrdemCgt.QtVolumeDiferenca);

            if (result != null)
            {
                // A non-null result is the shipped code. Clearing the flag here means the next
                // palette scan goes back to the dynamic path unless validation sets it again.
                UltimoCbEmbarcado = result.ToString();
                FracionarPaleteVolume = false;
                await AtualizarOrdem();
                DisplayMessageSuccess();
            }
            else
            {
                DisplayMessageAlert("Operação cancelada.");
            }
        }

        private async Task EmbarcarCaixa(string cdBarraVolume)
        {
            // Código de Barras do Volume
            var caixa = await EstoqueService.ObterEstoqueCaixa(FilialLogada.CdEmpresa, FilialLogada.Codigo, cdBarraVolume);

            // Informativo de caixa sequestrada
            await ValidarEmbarqueCaixa(caixa);

            // Embarca o Volume (caixa)
            await CgtService.EmbarqueDinamicoCaixa(Ordem, cdBarraVolume, UsuarioAtual.CdUsuario, CdProgramaAtual, PlataformaAtual.Codigo, FiltroTipoConferencia);

            // Recarrega a ordem
            await AtualizarOrdem();

            // Cleared after the refresh, so AbrirDadosPalete gets no palette code once a box was
            // the last thing shipped.
            UltimoCbEmbarcado = null;

            DisplayMessageSuccess();
        }

        #endregion Métodos Privados
    }
}
