/*
 * Runs a modal screen that gathers scanned boxes of a loading order into a destination palette and
 * then receives them. A scan goes from OnReadBarCode or LerCBCommand into LerCB, which classifies
 * it and sends palette codes to CarregarPaleteDestino and box codes to CarregarCaixa. Those
 * methods check a candidate against the order's boxes (CaixasOrdemCgt), the resolved item
 * (ItemSelecionado) and the boxes already listed (Caixas). CriarPalete then has the user confirm
 * the palette, calls the receiving service chosen by entry type, moves the palette to a physical
 * position and optionally closes it. Open must set the order and item list before OnShow runs,
 * because OnShow and every validator read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using JALBEREX.Common;

using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;

namespace JALBEREX.UI.ViewModel;

/// <summary>
/// Takes scanner input through IBarCodeReader and uses BaseViewModel members such as IsProcessing,
/// the FilialLogada branch and the display helpers.
/// </summary>
public class JALBEREX7426_PaletizarCaixaViewModel : BaseViewModel, IBarCodeReader
{
    /// <summary>
    /// Each service is resolved from DependencyContainer when the view model is built and kept for
    /// its whole life.
    /// </summary>
    private readonly IRecebimentoService RecebimentoService = DependencyContainer.Get<IRecebimentoService>();
    private readonly ICodigoBarraService CbService = DependencyContainer.Get<ICodigoBarraService>();
    private readonly IEstoqueService EstoqueService = DependencyContainer.Get<IEstoqueService>();
    private readonly IItemService ItemService = DependencyContainer.Get<IItemService>();
    private readonly IPaleteService PaleteService = DependencyContainer.Get<IPaleteService>();
    private readonly IEnderecoService EnderecoService = DependencyContainer.Get<IEnderecoService>();

    /// <summary>
    /// Every private auto-property paired with a public one works as a backing store; its public
    /// setter returns early on an equal value, so change notification fires only on a real change.
    /// </summary>
    private OrdemCarregamento ordemSelecionada { get; set; }
    public OrdemCarregamento OrdemSelecionada
    {
        get => ordemSelecionada;
        set
        {
            if (Equals(ordemSelecionada, value)) return;
            ordemSelecionada = value;
            RaisePropertyChanged(nameof(OrdemSelecionada));
        }
    }

    private ItemOrdemCarregamento itemSelecionado { get; set; }
    public ItemOrdemCarregamento ItemSelecionado
    {
        get => itemSelecionado;
        set
        {
            if (Equals(itemSelecionado, value)) return;
            itemSelecionado = value;
            RaisePropertyChanged(nameof(ItemSelecionado));
        }
    }

    /// <summary>
    /// Order items passed in by Open; CarregarCaixa searches it when it has to resolve which item a
    /// scanned box belongs to.
    /// </summary>
    private List<ItemOrdemCarregamento> itensOrdemCgt { get; set; }
    private List<ItemOrdemCarregamento> ItensOrdemCgt
    {
        get => itensOrdemCgt;
        set
        {
            if (Equals(ItensOrdemCgt, value)) return;
            itensOrdemCgt = value;
            RaisePropertyChanged(nameof(ItensOrdemCgt));
        }
    }

    /// <summary>
    /// Boxes of the order, loaded once on first show. Entries with IdStatus "C" mark a box as
    /// planned for the order, and entries with "R" make a scan fail as already received.
    /// </summary>
    private List<CaixaOrdemCarregamento> caixasOrdemCgt { get; set; }
    private List<CaixaOrdemCarregamento> CaixasOrdemCgt
    {
        get => caixasOrdemCgt;
        set
        {
            if (Equals(CaixasOrdemCgt, value)) return;
            caixasOrdemCgt = value;
            RaisePropertyChanged(nameof(CaixasOrdemCgt));
        }
    }

    /// <summary>
    /// Boxes accepted for the current palette; starts empty so Count and Any can be used before the
    /// first read.
    /// </summary>
    private List<CaixaOrdemCarregamento> caixas { get; set; } = new List<CaixaOrdemCarregamento>();
    public List<CaixaOrdemCarregamento> Caixas
    {
        get => caixas;
        set
        {
            if (Equals(Caixas, value)) return;
            caixas = value;
            // The totals are derived from this list, so they are notified together with it;
            // because the setter ignores the same reference, code that only adds to the list must
            // assign a different value to trigger these events.
            RaisePropertyChanged(nameof(TotalPecas));
            RaisePropertyChanged(nameof(TotalPeso));
            RaisePropertyChanged(nameof(Caixas));
        }
    }

    public string TotalPecas
    {
        get
        {
            if (Caixas?.Count > 0)
            {
                // Sums the pieces of all listed boxes, e.g. boxes of 10 and 12 pieces give "Total
                // Peças: 22"; an empty or null list gives an empty label.
                return "Total Peças: " + Caixas?.Sum(a => a.QtVolume);
            }

            return "";
        }
    }

    public string TotalPeso
    {
        get
        {
            if (Caixas?.Count > 0)
            {
                // Net weight summed and formatted with two decimals, e.g. 12.5 and 3 give 15.50
                // with the current culture's separators.
                return "Total Peso: " + Caixas?.Sum(a => a.QtPesoLiquido).ToString("N2");
            }

            return "";
        }
    }

    /// <summary>
    /// Raw text typed or scanned; LerCB clears it only after a read succeeds, so a rejected code
    /// stays visible.
    /// </summary>
    private string codigoBarras { get; set; }
    public string CodigoBarras
    {
        get => codigoBarras;
        set
        {
            if (string.Equals(codigoBarras, value, StringComparison.Ordinal)) return;
            codigoBarras = value;
            RaisePropertyChanged(nameof(CodigoBarras));
        }
    }

    /// <summary>
    /// Grouping barcode received from Open; CriarPalete copies it onto the palette and passes it to
    /// the receiving services.
    /// </summary>
    private string paleteAgrupador { get; set; }
    public string PaleteAgrupador
    {
        get => paleteAgrupador;
        set
        {
            if (string.Equals(paleteAgrupador, value, StringComparison.Ordinal)) return;
            paleteAgrupador = value;
            RaisePropertyChanged(nameof(PaleteAgrupador));
        }
    }

    /// <summary>
    /// Optional storage chamber from Open; only its Codigo is sent on receiving, and null is sent
    /// when none was given.
    /// </summary>
    private EstocagemFisica camara { get; set; }
    public EstocagemFisica Camara
    {
        get => camara;
        set
        {
            if (Equals(camara, value)) return;
            camara = value;
            RaisePropertyChanged(nameof(Camara));
        }
    }

    private string paleteSelecionado { get; set; }
    public string PaleteSelecionado
    {
        get => paleteSelecionado;
        set
        {
            if (string.Equals(paleteSelecionado, value, StringComparison.Ordinal)) return;
            paleteSelecionado = value;
            RaisePropertyChanged(nameof(PaleteSelecionado));
        }
    }

    /// <summary>
    /// One parser instance is reused; LerCB overwrites its Text on every read, so CB always
    /// describes the latest accepted scan.
    /// </summary>
    private BarCodeParser barCodeParser { get; set; } = new BarCodeParser();
    private BarCodeParser CB
    {
        get => barCodeParser;
        set
        {
            if (Equals(barCodeParser, value)) return;
            barCodeParser = value;
            RaisePropertyChanged(nameof(CB));
        }
    }

    /// <summary>
    /// Null means no palette has been chosen yet; CriarPalete then offers to create a new one.
    /// </summary>
    private Palete paleteDestino { get; set; }
    public Palete PaleteDestino
    {
        get => paleteDestino;
        set
        {
            if (Equals(paleteDestino, value)) return;
            paleteDestino = value;
            // The label is derived from this property, so it is notified whenever the palette
            // changes.
            RaisePropertyChanged(nameof(lblPaleteDestino));
            RaisePropertyChanged(nameof(PaleteDestino));
        }
    }

    /// <summary>
    /// Product record loaded by CarregarCaixa for the resolved item; CriarPalete reads its
    /// temperatures and NrSIF and CarregarCaixa reads its IdPaletizaSequestro flag.
    /// </summary>
    private Item sku { get; set; }
    public Item SKU
    {
        get => sku;
        set
        {
            if (Equals(sku, value)) return;
            sku = value;
            RaisePropertyChanged(nameof(SKU));
        }
    }

    public string lblPaleteDestino
    {
        get
        {
            // With no destination palette the screen shows "Novo Palete" instead of a code.
            if (PaleteDestino == null) return "Novo Palete";

            return PaleteDestino.Codigo;
        }
    }

    /// <summary>
    /// Turned off by CriarPalete from the moment a palette is being created until it has been
    /// placed at its physical position, and back on if the user cancels the check.
    /// </summary>
    private bool habilitaBotaoFloat = true;
    public bool HabilitaBotaoFloat
    {
        get => habilitaBotaoFloat;
        set
        {
            if (habilitaBotaoFloat == value)
            {
                return;
            }

            habilitaBotaoFloat = value;
            RaisePropertyChanged(nameof(HabilitaBotaoFloat));
        }
    }

    /// <summary>
    /// The same command runs for a manual entry and, through OnReadBarCode, for a hardware scan.
    /// </summary>
    public ICommand LerCBCommand => GetCommand(LerCB);
    public ICommand CriarPaleteCommand => GetCommand(CriarPalete);
    public ICommand LimparPaleteCommand => GetCommand(LimparPaleteDestino);

    /// <summary>
    /// Stores the scanned text first, because LerCB reads it from CodigoBarras rather than from a
    /// parameter.
    /// </summary>
    public void OnReadBarCode(string data)
    {
        CodigoBarras = data;
        LerCBCommand.Execute(null);
    }

    /// <summary>
    /// The base OnShow runs first; the loading below happens only on the first show, so returning
    /// from the check or close screens does not reload the order's boxes or repeat a read.
    /// </summary>
    public override async Task OnShow()
    {
        await base.OnShow();
        try
        {
            IsProcessing = true;

            // CaixasOrdemCgt must be filled before any read, since both the box and the palette
            // validators query it.
            if (IsFirstShow)
            {
                // Carregar e validar caixas da Ordem de Carregamento
                CaixasOrdemCgt = await RecebimentoService.ListarCaixa(OrdemSelecionada.CdOrdemCgt);
            }

            // Verificar se leu algum CB na tela anterior
            if (IsFirstShow && (!string.IsNullOrEmpty(CodigoBarras)))
            {
                // Replays a box code handed over by Open. LerCB reports its own errors, so the
                // check below only sees whether a read resolved an item, and if not it reports
                // "Item não informado." through DisplayError.
                await LerCB();

                // Validar se item foi informado na outra tela
                if (ItemSelecionado == null)
                {
                    throw new JALBEREXException("Item não informado.");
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

    /// <summary>
    /// Abrir a tela
    /// </summary>
    /// <param name="cdOrdemCgt"></param>
    /// <param name="itensOrdemCgt"></param>
    /// <param name="cdBarraVolume">Caso o primeiro CB seja uma caixa, passar aqui para fazer ao trocar e tela</param>
    /// <param name="cdBarraPaleteAgrupador">Caso o primeiro CB seja um palete, passar aqui</param>
    /// <returns></returns>
    public static async Task<Palete?> Open(OrdemCarregamento cdOrdemCgt, List<ItemOrdemCarregamento> itensOrdemCgt, string cdBarraVolume = null, string cdBarraPaleteAgrupador = null, EstocagemFisica camara = null)
    {
        // Fills the inputs before the screen is pushed so OnShow sees them on first show. The
        // awaited modal result is returned as a Palete, or null when it is anything else.
        var vm = NavigationService.GetViewModel<JALBEREX7426_PaletizarCaixaViewModel>();
        vm.OrdemSelecionada = cdOrdemCgt;
        vm.ItensOrdemCgt = itensOrdemCgt;
        vm.CodigoBarras = cdBarraVolume;
        vm.PaleteAgrupador = cdBarraPaleteAgrupador;
        vm.Camara = camara;

        return await NavigationService.PushModalAsync(vm) as Palete;
    }

    /// <summary>
    /// Turns the scanned text into the parser's value and sends it to the palette or the box path;
    /// any exception from either path ends here and is shown as a blocking error.
    /// </summary>
    private async Task LerCB()
    {
        try
        {
            // Checked before IsProcessing is set, so an empty entry is reported without showing
            // the busy state.
            if (string.IsNullOrEmpty(CodigoBarras))
            {
                throw new JALBEREXException("Informe um código de barras");
            }

            IsProcessing = true;

            var cbParser = CB;
            // The service maps the entered text to the sequential OPT barcode for the logged
            // branch, and the parser then decides whether it is a palette, a box or neither.
            var cb = await CbService.RetornarCbSequencial(FilialLogada.CdEmpresa, FilialLogada.Codigo, Common.Enum.TipoCodigoBarraEnum.OPT, CodigoBarras);
            cbParser.Text = cb;

            if (CB.IsPalete)
            {
                // CarregarPaleteDestino assigns PaleteDestino before it runs its checks, so the
                // previous palette is put back when any check fails; otherwise a rejected palette
                // would stay selected as destination.
                var paleteAnterior = PaleteDestino;
                try
                {
                    await CarregarPaleteDestino();
                }
                catch
                {
                    PaleteDestino = paleteAnterior;
                    throw;
                }
            }
            else if (CB.IsCaixa)
            {
                await CarregarCaixa();
            }
            else
            {
                throw new JALBEREXException("Código de barras inválido.");
            }

            // Reached only after a successful read, or after the user declines the confirmation at
            // the end of CarregarCaixa, which returns without an exception.
            CodigoBarras = null;
        }
        catch (Exception ex)
        {
            await DisplayErrorBlock(ex);
        }
        finally
        {
            IsProcessing = false;
        }
    }

    /// <summary>
    /// Precondition: an item must already be resolved, either from a box read or from the calling
    /// screen, because the palette is compared with that item's product and origin.
    /// </summary>
    private async Task CarregarPaleteDestino()
    {
        ValidaCodigoBarra();

        // Carregar e validar palete
        if (ItemSelecionado == null)
        {
            throw new JALBEREXException("Atenção item não informado.");
        }

        // The service returns the palette for the scanned code, and it becomes the destination at
        // once so the loop below can inspect its items.
        PaleteDestino = await RecebimentoService.ValidarPaletizacaoCaixa(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue);

        int cdEmpresa = 0, cdFilial = 0;
        // Orders of loose-box receiving are checked against the item's destination company and
        // branch; all others use its origin.
        if (OrdemSelecionada.StatusCgt == Core.Domain.Enum.StatusCarregamentoEnum.Recebimento_Caixas_Avulsas)
        {
            cdEmpresa = ItemSelecionado.CdEmpresaDestino;
            cdFilial = ItemSelecionado.CdFilialDestino;
        }
        else
        {
            cdEmpresa = ItemSelecionado.CdEmpresaOrigem;
            cdFilial = ItemSelecionado.CdFilialOrigem;
        }

        // For each box already on the palette, flags whether the order planned it and refuses a
        // palette whose boxes differ in that flag from the boxes listed on screen; with no listed
        // boxes this check never fails.
        foreach (var itens in PaleteDestino.Itens)
        {
            if (OrdemSelecionada.TipoEntrada == Core.Domain.Enum.TipoEntradaPortariaEnum.TransferenciaArmazem && PaleteDestino.CdLocalEstoque != 10001)
            {
                // ARM-EXP
                PaleteService.ValidarTransferenciaRemessaArmExp(cdEmpresa, cdFilial, ItemSelecionado.IdRemessaArmExp, ItemSelecionado.CdNotaFiscal, ItemSelecionado.CdSerieNota,
                  itens.CdEmpresaOrigem, itens.CdFilialOrigem, itens.IdRemessaArmExp, itens.NrNFOrigem, itens.NrSerieOrigem);
            }

            // Validando se a camara é a mesma das caixas selecionadas que está largando no palete
            var caixaOC = CaixasOrdemCgt.Where(w => w.IdStatus == "C" && w.CdBarraCaixa == itens.CdBarraVolume).ToList();
            // The flag is set from a "C" entry of the order with the same barcode, the same test
            // that CarregarCaixa applies to newly read boxes.
            itens.IsCaixaPrevistaOC = caixaOC.Count > 0;

            if (Caixas.Any(a => a.IsCaixaPrevistaOC != itens.IsCaixaPrevistaOC))
            {
                if (itens.IsCaixaPrevistaOC)
                {
                    throw new JALBEREXException("Palete permite apenas caixas previstas na OC ");
                }

                throw new JALBEREXException("Palete permite apenas caixas não previstas na OC ");
            }
        }

        // The palette must hold the same product as the selected order item.
        if (PaleteDestino.CdItem != ItemSelecionado.CdItem)
        {
            throw new JALBEREXException("Produto do item diferente do palete.");
        }

        // For warehouse transfers the palette is refused unless its stock location is 10001, as
        // the message states.
        if (OrdemSelecionada.TipoEntrada == Core.Domain.Enum.TipoEntradaPortariaEnum.TransferenciaArmazem && PaleteDestino.CdLocalEstoque != 10001)
        {
            throw new JALBEREXException("Palete deve estar no local de estoque 10.001");
        }

        // Asks the receiving service whether the palette and the listed boxes mix sequestration
        // motives, and refuses the palette when the call returns true.
        if (await RecebimentoService.ValidarTransferenciaPaleteSequestro(null, PaleteDestino, Caixas, null))
        {
            throw new JALBEREXException($"Não é possível misturar paletes com motivos diferentes!");
        }
    }

    /// <summary>
    /// Receives the listed boxes onto the destination palette. Order: validate, create or reuse the
    /// palette, mark expiry, let the user check it, receive through the service, place it
    /// physically, then optionally close it and reset the screen.
    /// </summary>
    private async Task CriarPalete()
    {
        try
        {
            IsProcessing = true;

            // Validar se item foi informado na outra tela
            if (ItemSelecionado == null)
            {
                throw new JALBEREXException("Item da ordem não informado.");
            }

            // A palette cannot be created or received from an empty box list.
            if (!Caixas.Any())
            {
                throw new JALBEREXException("Informe ao menos uma caixa para recebimento.");
            }

            // Remembered so a cancelled check can drop a palette created only for this attempt,
            // while an existing palette stays selected.
            var novoPalete = PaleteDestino == null;
            if (PaleteDestino == null)
            {
                if (!await DisplayConfirm("Palete de destino não informado. Deseja criar?"))
                    return;
                PaleteDestino = new Palete();
            }

            HabilitaBotaoFloat = false;

            // Copied from the value given by Open; it is null when Open received none.
            PaleteDestino.CdBarraPaleteAgrupador = PaleteAgrupador;

            // Informando Temperaturas
            PaleteDestino.QtTemperaturaMinima = SKU.QtTemperaturaMinima;
            // SKU is set by CarregarCaixa, so it is loaded whenever a box has been read on this
            // screen.
            PaleteDestino.QtTemperaturaMaxima = SKU.QtTemperaturaMaxima;

            // Iniciando motivo sequestro
            PaleteDestino.CdMotivoSequestro = null;

            // The motive is reset first so a reused palette gets code 564 only when this time at
            // least one listed box has a validity date earlier than the date returned by GetDate.
            var dtAtual = await GetDate();
            if (Caixas.Any(a => a.DtValidade < dtAtual))
            {
                //Criando novo palete, adicionando o motivo de sequestro
                PaleteDestino.CdMotivoSequestro = 564;
            }

            // Conferir os dados do palete
            var paleteConferido = await JALBEREX7426_ConferirPaleteRcbViewModel.Open(OrdemSelecionada, PaleteDestino);

            // A null result means the check screen was closed without confirming; nothing has been
            // received yet, so the float button is re-enabled and the list is kept.
            if (paleteConferido == null)
            {
                // Usuario cancelou a tela de conferencia
                if (novoPalete)
                    PaleteDestino = null;
                HabilitaBotaoFloat = true;
                return;
            }

            // The checked palette replaces the draft, so any edits made in the check screen are
            // what gets received.
            PaleteDestino = paleteConferido;

            // Set again before the server calls, because the check screen was awaited while the
            // busy state was on.
            IsProcessing = true;

            // Validar se essa CB já foi recebida
            await ValidarCsnRecebimento();

            // Transfers and pouch entries use the loose-box service and customer returns use the
            // return service, which also gets the sequestration motive; any other entry type calls
            // neither. In both calls the stock location of the first listed box is sent for the
            // whole palette.
            if (OrdemSelecionada.TipoEntrada == Core.Domain.Enum.TipoEntradaPortariaEnum.TransferenciaArmazem || OrdemSelecionada.TipoEntrada == Core.Domain.Enum.TipoEntradaPortariaEnum.EntradaMalote)
                PaleteDestino = await RecebimentoService.ReceberTransfCaixasAvulsas(FilialLogada.CdEmpresa, FilialLogada.Codigo, ItemSelecionado.CdItem, SKU.NrSIF.GetValueOrDefault(), OrdemSelecionada.NrRegistroPortaria, OrdemSelecionada.CdOrdemCgt, Caixas, UsuarioAtual.CdUsuario, Caixas[0].CdLocalEstoque, PaleteDestino, CdProgramaAtual, PlataformaAtual.Codigo, Camara?.Codigo, PaleteAgrupador);
            else if (OrdemSelecionada.TipoEntrada == Core.Domain.Enum.TipoEntradaPortariaEnum.DevolucaoClientes)
                PaleteDestino = await RecebimentoService.ReceberDevolucao(FilialLogada.CdEmpresa, FilialLogada.Codigo, ItemSelecionado.CdItem, SKU.NrSIF.GetValueOrDefault(), OrdemSelecionada.NrRegistroPortaria, OrdemSelecionada.CdOrdemCgt, Caixas, UsuarioAtual.CdUsuario, Caixas[0].CdLocalEstoque, PaleteDestino, CdProgramaAtual, PlataformaAtual.Codigo, Camara?.Codigo, PaleteAgrupador, PaleteDestino.CdMotivoSequestro);

            // Shown once the receiving service returns, before the palette is given a physical
            // position.
            DisplayMessageSuccess();

            // Colocar palete na posicao de Float (Pallet fisico)
            var posicao = await EnderecoService.RetornarPosicaoPorTipo(FilialLogada.CdEmpresa, FilialLogada.Codigo, 21);

            // When the service finds no position of type 21, the branch's picking position is used
            // instead.
            if (posicao == null)
                posicao = await EnderecoService.RetornaPosicaoPicking(FilialLogada.CdEmpresa, FilialLogada.Codigo);
            // Moves the received palette, by the code the service returned, to the chosen position
            // for the current user.
            await PaleteService.AtualizarPosicaoFisica(FilialLogada.CdEmpresa, FilialLogada.Codigo, PaleteDestino.Codigo, null, posicao.Codigo, null, 0, UsuarioAtual.CdUsuario);

            // Re-enabled once the palette has a physical position, before the user is asked about
            // closing it.
            HabilitaBotaoFloat = true;

            // Perguntar se deseja fechar o palete
            if (!await DisplayConfirm("Deseja fechar o palete?"))
                return;

            // Only when the user chooses to close the palette are the box list and the destination
            // reset; declining keeps both so more boxes can be added to the same palette.
            await FecharPaleteViewModel.Open(PaleteDestino.Codigo, CdProgramaAtual);

            // A new list is assigned, so the totals and the list are notified through the Caixas
            // setter.
            Caixas = new List<CaixaOrdemCarregamento>(); // Limpando o listview de caixas
            PaleteDestino = null;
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
    /// Drops the chosen destination, so the label shows "Novo Palete" and the next CriarPalete
    /// offers to create one; the listed boxes are kept.
    /// </summary>
    private async Task LimparPaleteDestino()
    {
        try
        {
            IsProcessing = true;
            PaleteDestino = null;

            // Awaited only so the method can stay async like the other command handlers.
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
    /// Any exception from the service reaches CriarPalete's catch and stops receiving before either
    /// receiving call.
    /// </summary>
    private async Task ValidarCsnRecebimento()
    {
        await RecebimentoService.ValidarCsnRecebimento(OrdemSelecionada.CdOrdemCgt);
    }

    /// <summary>
    /// Validates the scanned box, resolves which order item it belongs to, and adds it to Caixas;
    /// every rule is enforced by throwing, and LerCB shows the message.
    /// </summary>
    private async Task CarregarCaixa()
    {
        ValidaCodigoBarra();

        // Validando se a caixa já foi recebida na tela de PaleteCaixa ou no RotuloRecebimento
        Core.Domain.Business.Result<CaixaOrdemCarregamento> result = null;
        // A box counts as already received when the order's boxes have an "R" entry for this
        // barcode.
        var lstCaixasRecebidas = CaixasOrdemCgt.Where(w => w.IdStatus == "R" && w.CdBarraCaixa == CB.TextValue).ToList();


        // Only when the local list has no match is the service asked, and its answer counts only
        // if the returned box carries a palette barcode.
        if(lstCaixasRecebidas.Count == 0)
        {
            result = await RecebimentoService.RetornaCaixaOrdemPorCB(OrdemSelecionada.CdOrdemCgt, CB.TextValue, "R", 2);
            if(result.Data != null && !string.IsNullOrEmpty(result.Data.CdBarraPalete))
            {
                lstCaixasRecebidas.Add(result.Data);
            }
        }
        if(lstCaixasRecebidas.Count > 0)
        {
            // The message names the palette that already holds the box.
            throw new JALBEREXException($"Caixa já recebida no palete {lstCaixasRecebidas.FirstOrDefault().CdBarraPalete}.");
        }

        if (CB.IsCaixa == false)
            throw new JALBEREXException($"Caixa inválida.");


        // Carregar e validar caixa
        var caixaCE = await EstoqueService.ObterEstoqueCaixa(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue);

        // Se não encontrar a caixa na base local, então irá na matriz
        if (OrdemSelecionada.TipoEntrada == Core.Domain.Enum.TipoEntradaPortariaEnum.DevolucaoClientes)
        {
            // For customer returns a box missing from local stock is copied from the order's
            // origin company and branch, then read again; a box still missing is refused.
            if (caixaCE == null)
            {
                await RecebimentoService.RecuperarEstoqueMatriz(OrdemSelecionada.CdEmpresaOrg, OrdemSelecionada.CdFilialOrg, CB.TextValue, FilialLogada.CdEmpresa, FilialLogada.Codigo);
                caixaCE = await EstoqueService.ObterEstoqueCaixa(FilialLogada.CdEmpresa, FilialLogada.Codigo, CB.TextValue);

                if (caixaCE == null)
                {
                    throw new JALBEREXException("Caixa não encontrada.");
                }
            }

            // Every return box, whether found locally or copied from the origin, must pass the
            // service's return check for this order.
            await RecebimentoService.ValidarDevolucaoCaixa(caixaCE, OrdemSelecionada.CdOrdemCgt);
        }
        else if (OrdemSelecionada.TipoEntrada == Core.Domain.Enum.TipoEntradaPortariaEnum.TransferenciaArmazem)
        {
            // For warehouse transfers a missing or reserved local box is read from the origin
            // company and branch and then set to the logged branch, so later steps treat it as
            // local.
            if (caixaCE == null || caixaCE.StatusVolume == Core.Domain.Enum.StatusEstoque.RESERVADO)
            {
                caixaCE = await EstoqueService.ObterEstoqueCaixaMatriz(OrdemSelecionada.CdEmpresaOrg, OrdemSelecionada.CdFilialOrg, CB.TextValue);
                caixaCE.CdEmpresa = FilialLogada.CdEmpresa;
                caixaCE.CdFilial = FilialLogada.Codigo;
            }
        }
        else if (OrdemSelecionada.TipoEntrada == Core.Domain.Enum.TipoEntradaPortariaEnum.EntradaMalote)
        {
            // For pouch entries only boxes found locally with more than zero pieces are accepted.
            if (caixaCE == null || caixaCE.QtPecasVolume == 0)
            {
                throw new JALBEREXException("Caixa não encontrada ou cancelada.");
            }
        }

        // Once an item is resolved it is kept for later reads and is never cleared on this screen,
        // so each following box must be of the same product.
        if (ItemSelecionado == null)
        {
            // First match: the item whose order and order-item codes match the box's own and whose
            // receiving or item status is one of the listed open states.
            ItemSelecionado = ItensOrdemCgt.Find(f => f.CdOrdemCgt == caixaCE.CdOrdemCgt && f.CdItemOrdemCgt == caixaCE.CdItemOrdemCgt
              && (f.IdStatusRcbOC == (int)Core.Domain.Enum.StatusCarregamentoEnum.Recebimento_Iniciado || f.IdStatusRcbOC == (int)Core.Domain.Enum.StatusCarregamentoEnum.Recebimento_Parcial_Caixa
              || f.IdStatusRcbOC == (int)Core.Domain.Enum.StatusCarregamentoEnum.Paletizar_Iniciado || f.IdStatusRcbOC == (int)Core.Domain.Enum.StatusCarregamentoEnum.Parcial_Recebimento_Etiqueta || f.IdStatusRcbOC == (int)Core.Domain.Enum.StatusCarregamentoEnum.Parcial_Paletizar_Etiqueta
              || f.IdStatusItemCgt == (int)Core.Domain.Enum.StatusCarregamentoEnum.Aguardando_Picking));
        }

        if (ItemSelecionado == null)
        {
            // Second match, same product with enough remaining volume: a box of 20 pieces skips an
            // item whose QtVolumeDiferenca is 10 and takes one whose QtVolumeDiferenca is 30.
            ItemSelecionado = ItensOrdemCgt.Find(f => f.CdItem == caixaCE.CdItem && f.QtVolumeDiferenca >= caixaCE.QtPecasVolume
              && (f.IdStatusRcbOC == (int)Core.Domain.Enum.StatusCarregamentoEnum.Recebimento_Iniciado || f.IdStatusRcbOC == (int)Core.Domain.Enum.StatusCarregamentoEnum.Recebimento_Parcial_Caixa
              || f.IdStatusRcbOC == (int)Core.Domain.Enum.StatusCarregamentoEnum.Paletizar_Iniciado || f.IdStatusRcbOC == (int)Core.Domain.Enum.StatusCarregamentoEnum.Parcial_Recebimento_Etiqueta || f.IdStatusRcbOC == (int)Core.Domain.Enum.StatusCarregamentoEnum.Parcial_Paletizar_Etiqueta
              || f.IdStatusItemCgt == (int)Core.Domain.Enum.StatusCarregamentoEnum.Aguardando_Picking));
        }
        if (ItemSelecionado == null)
        {
            // Third match: any open item of the same product, whatever its remaining volume.
            ItemSelecionado = ItensOrdemCgt.Find(f => f.CdItem == caixaCE.CdItem
              && (f.IdStatusRcbOC == (int)Core.Domain.Enum.StatusCarregamentoEnum.Recebimento_Iniciado || f.IdStatusRcbOC == (int)Core.Domain.Enum.StatusCarregamentoEnum.Recebimento_Parcial_Caixa
              || f.IdStatusRcbOC == (int)Core.Domain.Enum.StatusCarregamentoEnum.Paletizar_Iniciado || f.IdStatusRcbOC == (int)Core.Domain.Enum.StatusCarregamentoEnum.Parcial_Recebimento_Etiqueta || f.IdStatusRcbOC == (int)Core.Domain.Enum.StatusCarregamentoEnum.Parcial_Paletizar_Etiqueta
              || f.IdStatusItemCgt == (int)Core.Domain.Enum.StatusCarregamentoEnum.Aguardando_Picking));
        }

        // Last match: the service's item list for the order's gate registration number, searched
        // by product.
        if (ItemSelecionado == null)
        {
            // Caso não achar o item na ordem, então usuario esteja bipando o item errado
            var itensOpen = await RecebimentoService.ListarItem(null, 2, null, OrdemSelecionada.NrRegistroPortaria, true); // Lista todos os itens da OC aberta 
            ItemSelecionado = itensOpen.Find(f => f.CdItem == caixaCE?.CdItem);
        }

        if (ItemSelecionado == null)
        {
            throw new JALBEREXException("Item da ordem não encontrado para essa caixa.");
        }

        // The box takes the resolved item's order codes, which may differ from the ones it had in
        // stock.
        caixaCE.CdOrdemCgt = ItemSelecionado.CdOrdemCgt;
        caixaCE.CdItemOrdemCgt = ItemSelecionado.CdItemOrdemCgt;

        // A barcode can appear only once in the list.
        if (Caixas.Any(w => w.CdBarraCaixa == CB.TextValue))
        {
            throw new JALBEREXException("Caixa já informada.");
        }

        // Matters when ItemSelecionado came from the calling screen or an earlier box, as the
        // lookups above only match on product.
        if (ItemSelecionado.CdItem != caixaCE.CdItem)
        {
            throw new JALBEREXException("Item do volume diferente do item informado.");
        }

        if (PaleteDestino != null)
        {
            // The palette is full when the negated QtParaCompletar equals the list size, e.g.
            // QtParaCompletar -3 with three boxes listed refuses a fourth.
            if (PaleteDestino.QtParaCompletar * (-1) == Caixas.Count)
            {
                throw new JALBEREXException("Palete atingiu sua capacidade máxima.");
            }
        }

        // A box is marked as planned when the order has a "C" entry for its barcode; that entry is
        // also kept as caixaNandOC.
        var caixaOC = CaixasOrdemCgt.Where(w => w.IdStatus == "C" && w.CdBarraCaixa == CB.TextValue).ToList();
        var caixaNandOC = caixaOC.FirstOrDefault();
        if (caixaNandOC != null)
        {
            caixaCE.IsCaixaPrevistaOC = true;
        }

        // Validando produtos e start lote de todas caixas
        var sku = await ItemService.Obter(FilialLogada.CdEmpresa, FilialLogada.Codigo, ItemSelecionado.CdItem);

        // Loaded on every accepted read, so SKU always matches the current item when CriarPalete
        // runs.
        SKU = sku;

        // The service checks the new box against the palette and the listed boxes, and the box is
        // refused when the call returns false.
        if (!await RecebimentoService.ValidarTransferenciaPaleteSequestro(null, PaleteDestino, Caixas, caixaCE))
        {
            throw new JALBEREXException($"Não é possível misturar paletes com motivos diferentes!");
        }

        // The following rules compare the new box with those already listed, so the first box
        // always passes them.
        if (Caixas.Count > 0)
        {
            // Validando se o item da caixa é igual ao item da primeira caixa lá na lista
            if (caixaCE.CdItem != Caixas.FirstOrDefault().CdItem)
            {
                throw new JALBEREXException("Item da caixa diferente da lista de caixas selecionadas.");
            }


            // Also enforces one origin across the list.
            ValidarEmpresaFilialOrg(Caixas, caixaCE);

            // Validando caixa com motivo de sequestro no palete
            if (caixaCE.CdGrupoTipoMotivoSequestro == 1 || caixaCE.CdGrupoTipoMotivoSequestro == 2)
            {
                // Sequestration groups 1 and 2 cannot join a list that holds redirected boxes, and
                // group 3 needs every listed box to be redirected.
                if (Caixas.Any(a => a.CdMotivoRedirecionamentoCgt != null))
                {
                    throw new JALBEREXException("Apenas caixas Bloqueadas ou Em Análise.");
                }
            }
            else if (caixaCE.CdGrupoTipoMotivoSequestro == 3)
            {
                if (Caixas.Any(a => a.CdMotivoRedirecionamentoCgt == null))
                {
                    throw new JALBEREXException("Apenas caixas Redirecionadas.");
                }
            }

            // All listed boxes must share the same planned flag as the new box.
            if (Caixas.Any(a => a.IsCaixaPrevistaOC != caixaCE.IsCaixaPrevistaOC))
            {
                if (caixaCE.IsCaixaPrevistaOC)
                {
                    throw new JALBEREXException("Permitido apenas caixas não previstas na OC ");
                }

                throw new JALBEREXException("Permitido apenas caixas previstas na OC ");
            }

            // Validando caixa com motivo de sequestro indo para palete com caixas em estoque
            if (SKU.IdPaletizaSequestro == 0)
            {
                // Applies when the product does not allow mixing. A box with no sequestration
                // motive cannot join a list holding blocked or redirected boxes, and a box with a
                // motive cannot join a list holding released ones.
                if (string.IsNullOrEmpty(caixaCE.CdMotivoSequestro.ToString()))
                {
                    if (Caixas.Any(a => a.CdMotivoBloqueioCgt != null || a.CdMotivoRedirecionamentoCgt != null))
                    {
                        throw new JALBEREXException("Palete de destino contém caixas bloqueadas e o item não permite misturar.");
                    }
                }
                else
                {
                    if (Caixas.Any(a => (a.CdMotivoBloqueioCgt == null && a.CdMotivoRedirecionamentoCgt == null)))
                    {
                        throw new JALBEREXException("Palete de destino contém caixas liberadas e o item não permite misturar.");
                    }
                }
            }
        }

        // Outside pouch entries a box not found as loaded on the order needs the user's consent;
        // declining returns without adding it and without an error.
        if (OrdemSelecionada.TipoEntrada != Core.Domain.Enum.TipoEntradaPortariaEnum.EntradaMalote)
        {
            var retornaCB = await RecebimentoService.RetornaCaixaOrdemPorCB(OrdemSelecionada.CdOrdemCgt, CB.TextValue, "C", 2);
            if (retornaCB.Success == false)
            {
                if (!await DisplayConfirm("Esta caixa não esta carregada na ordem. Confirma o recebimento?"))
                    return;
            }
        }

        if (caixaCE != null)
        {
            // CD_LOCAL_ESTOQUE (1 - Recebimento, 4 - Quarentena, 1800 - Bloqueado/Condenado)
            if (caixaCE.CdMotivoSequestro != null)
            {
                if (caixaCE.CdGrupoTipoMotivoSequestro == 2) // 4: quarentena
                {
                    caixaCE.CdLocalEstoque = 4;
                }
                else // 1800: bloqueado/condenado 
                {
                    caixaCE.CdLocalEstoque = 1800;
                }
            }
            else
            {
                caixaCE.CdLocalEstoque = 1; // 1 - Recebimento
            }

            // For group 3 the previous motive becomes the blocking motive and the current one the
            // redirect motive; other groups keep the current motive as the blocking motive and
            // have no redirect.
            Caixas.Add(new CaixaOrdemCarregamento()
            {
                CdItem = caixaCE.CdItem,
                CdBarraCaixa = caixaCE.CdBarraVolume,
                QtVolume = caixaCE.QtPecasVolume,
                QtPesoLiquido = caixaCE.QtPesoLiquido,
                CdLocalEstoque = caixaCE.CdLocalEstoque,
                CdMotivoBloqueioCgt = caixaCE.CdGrupoTipoMotivoSequestro == 3 ? caixaCE.CdMotivoSequestroAnt : caixaCE.CdMotivoSequestro,
                CdMotivoRedirecionamentoCgt = caixaCE.CdGrupoTipoMotivoSequestro == 3 ? caixaCE.CdMotivoSequestro : null,
                Turno = caixaCE.CdTurno,
                DtFabricacao = caixaCE.DtInicioValidade,
                DtValidade = caixaCE.DtValidade,
                IsCaixaPrevistaOC = caixaCE.IsCaixaPrevistaOC,
                CodigoEmpresaOrigem = caixaCE.CdEmpresaOrigem,
                CodigoFilialOrigem = caixaCE.CdFilialOrigem,
                NrSif = caixaCE.NrSIF
            });
        }
        else if (caixaNandOC != null)
        {
            // Falls back to the order's own planned entry when no stock record exists.
            Caixas.Add(caixaNandOC);
        }
        else
        {
            throw new JALBEREXException("Caixa não prevista na OC e não encontrado na base de dados.");
        }

        // Refresh na LISTA
        // Necessario desabilitar e habilitar lista para refresh na tela
        var temp = Caixas;
        // Adding to the list does not notify, so the setter is run with null and then the same
        // list, which passes its equality check and refreshes the list and the totals.
        Caixas = null;
        Caixas = temp;
    }

    /// <summary>
    /// Checks that the parser holds a value, so both read paths stop before any lookup when the
    /// code did not parse.
    /// </summary>
    private void ValidaCodigoBarra()
    {
        if (CB.HasValue == false)
        {
            throw new JALBEREXException("Informe o código de barras.");
        }
    }

    /// <summary>
    /// Requires a new box to share the origin of the listed boxes.
    /// </summary>
    private void ValidarEmpresaFilialOrg(List<CaixaOrdemCarregamento> ListaCaixa, ControleEstoque ce)
    {
        // Company and branch are compared when some listed box and the new box have nonzero
        // values, e.g. listed (1, 5) and new (1, 6) throws.
        bool validouEmpresaFilial = ListaCaixa.Any(a => a.CodigoEmpresaOrigem != 0 && a.CodigoFilialOrigem != 0) && ce.CdEmpresaOrigem != 0 && ce.CdFilialOrigem != 0;
        // SIF numbers are compared only when the company and branch test is not used and both
        // sides have a SIF; otherwise nothing is checked.
        bool validouSif = ListaCaixa.Any(a => a.NrSif != null) && ce.NrSIF != null;

        if(validouEmpresaFilial)
        {
            // Compares every listed box, including any with zero values, even though one nonzero
            // box was enough to choose this test.
            if(ListaCaixa.Any(a => a.CodigoEmpresaOrigem != ce.CdEmpresaOrigem || a.CodigoFilialOrigem != ce.CdFilialOrigem))
                throw new JALBEREXException("Empresa/Filial diferente da lista de caixas selecionadas.");
        }
        else if (validouSif) 
        {
            // Reports the same company and branch message when the SIF numbers differ.
            if (ListaCaixa.Any(a => a.NrSif != ce.NrSIF))
                throw new JALBEREXException("Empresa/Filial diferente da lista de caixas selecionadas.");
        }
    }
}
