/*
 * Gathers volumes of one item into ListaItem and sends them in one call to the production service,
 * which enters them in stock under the chosen reason; the pallet it returns is then opened in the
 * close screen with the position given. OnShow loads the reasons, the Estocagem list and the
 * permission to generate boxes once, and choosing another reason or item resets the list. The
 * address comes from a scanned position label or from typed Rua, Box and position abbreviations,
 * where each lookup needs the one before it. Volumes reach the list from scanned box labels
 * through LerCB or, with GerarCaixa on, from typed fields through AdicionarVolume. All list
 * changes assign a new list so the bound view refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Stock entry of an item for a movement reason: the volumes are gathered in ListaItem, either
    /// by reading existing box labels or, for users allowed to, by typing volumes whose boxes are
    /// generated, and then enter stock together as one pallet at the address given.
    /// </summary>
    public class JALBEREX7164ViewModel : BusinessViewModel, IBarCodeReader
    {
        private IProducaoService ProducaoService = DependencyContainer.Get<IProducaoService>();
        private IItemService ItemService = DependencyContainer.Get<IItemService>();
        private IEnderecoService EnderecoService = DependencyContainer.Get<IEnderecoService>();
        private IMotivoMovimentoService MotivoMovimentoService = DependencyContainer.Get<IMotivoMovimentoService>();
        private ICadastroService CadastroService = DependencyContainer.Get<ICadastroService>();

        /// <summary>
        /// Filled once in OnShow, ordered by Codigo.
        /// </summary>
        private List<MotivoMovimento> motivosTransferencia;
        private MotivoMovimento motivoSelecionado;
        private string dsLocalDestino;
        private int? cdItemPesquisa;
        private Item item;
        private string cdBarraPosicao;
        /// <summary>
        /// True only while a reason is selected.
        /// </summary>
        private bool habilitaCamposEndereco;
        private List<EstocagemFisica> estocagens;
        private EstocagemFisica estocagem;
        private string siglaRua;
        private string siglaBox;
        private string siglaPosicao;
        private Posicao posicao;
        private bool habilitaGerarCaixa;
        private bool gerarCaixa;
        private string codigoBarras;
        private int? nrSif;
        private string dsSif;
        private string nrMartelo;
        private bool habilitaDtAbate;
        private DateTime? dtAbate;
        private DateTime? dtProducao;
        private int? cdTurno;
        private int? nrLoteProducao;
        /// <summary>
        /// Starts enabled; nothing in this class turns it off.
        /// </summary>
        private bool habilitaVolume = true;
        private int? qtVolumes;
        private bool habilitaPeso = true;
        private decimal? qtPeso;
        private bool habilitaEmbSecundaria;
        private int? qtVolEmbSecundaria;
        /// <summary>
        /// Starts empty and every assignment in this class gives a new list, so LerCB and
        /// FecharPalete call Any and Count on it without a null check.
        /// </summary>
        private List<ControleEstoque> listaItem = new List<ControleEstoque>();

        public List<MotivoMovimento> MotivosTransferencia { get => motivosTransferencia; set { if (Equals(motivosTransferencia, value)) return; motivosTransferencia = value; RaisePropertyChanged(); } }
        public MotivoMovimento MotivoSelecionado { get => motivoSelecionado; set { if (Equals(motivoSelecionado, value)) return; motivoSelecionado = value; RaisePropertyChanged(); } }
        public string DsLocalDestino { get => dsLocalDestino; set { if (string.Equals(dsLocalDestino, value, StringComparison.Ordinal)) return; dsLocalDestino = value; RaisePropertyChanged(); } }
        public int? CdItemPesquisa { get => cdItemPesquisa; set { if (cdItemPesquisa == value) return; cdItemPesquisa = value; RaisePropertyChanged(); } }
        public Item Item { get => item; set { if (Equals(item, value)) return; item = value; RaisePropertyChanged(); } }
        public string CdBarraPosicao { get => cdBarraPosicao; set { if (string.Equals(cdBarraPosicao, value, StringComparison.Ordinal)) return; cdBarraPosicao = value; RaisePropertyChanged(); } }
        public bool HabilitaCamposEndereco { get => habilitaCamposEndereco; set { if (habilitaCamposEndereco == value) return; habilitaCamposEndereco = value; RaisePropertyChanged(); } }
        public List<EstocagemFisica> Estocagens { get => estocagens; set { if (Equals(estocagens, value)) return; estocagens = value; RaisePropertyChanged(); } }
        public EstocagemFisica Estocagem { get => estocagem; set { if (Equals(estocagem, value)) return; estocagem = value; RaisePropertyChanged(); } }
        public string SiglaRua { get => siglaRua; set { if (string.Equals(siglaRua, value, StringComparison.Ordinal)) return; siglaRua = value; RaisePropertyChanged(); } }
        public string SiglaBox { get => siglaBox; set { if (string.Equals(siglaBox, value, StringComparison.Ordinal)) return; siglaBox = value; RaisePropertyChanged(); } }
        public string SiglaPosicao { get => siglaPosicao; set { if (string.Equals(siglaPosicao, value, StringComparison.Ordinal)) return; siglaPosicao = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Set without change notification; they hold the records the Box and position lookups
        /// chain from, while the Sigla properties hold the typed text.
        /// </summary>
        public Rua Rua { get; private set; }
        public Box Box { get; private set; }
        public Posicao Posicao { get => posicao; set { if (Equals(posicao, value)) return; posicao = value; RaisePropertyChanged(); } }
        public bool HabilitaGerarCaixa { get => habilitaGerarCaixa; set { if (habilitaGerarCaixa == value) return; habilitaGerarCaixa = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Typing volumes (boxes generated) and reading box labels exclude each other; switching
        /// empties the list gathered so far.
        /// </summary>
        public bool GerarCaixa
        {
            get => gerarCaixa;
            set
            {
                if (gerarCaixa == value) return;
                gerarCaixa = value;
                // The list is emptied because FecharPalete sends one GerarCaixa value for the
                // whole list, so it must hold entries of one mode only.
                ListaItem = new List<ControleEstoque>();
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(HabilitaCbCaixa));
                RaisePropertyChanged(nameof(HabilitaFrmVolume));
            }
        }

        /// <summary>
        /// Derived from GerarCaixa, whose setter raises both.
        /// </summary>
        public bool HabilitaCbCaixa => !GerarCaixa;
        public bool HabilitaFrmVolume => GerarCaixa;
        public string CodigoBarras { get => codigoBarras; set { if (string.Equals(codigoBarras, value, StringComparison.Ordinal)) return; codigoBarras = value; RaisePropertyChanged(); } }
        public int? NrSif { get => nrSif; set { if (nrSif == value) return; nrSif = value; RaisePropertyChanged(); } }
        public string DsSif { get => dsSif; set { if (string.Equals(dsSif, value, StringComparison.Ordinal)) return; dsSif = value; RaisePropertyChanged(); } }
        public string NrMartelo { get => nrMartelo; set { if (string.Equals(nrMartelo, value, StringComparison.Ordinal)) return; nrMartelo = value; RaisePropertyChanged(); } }
        public bool HabilitaDtAbate { get => habilitaDtAbate; set { if (habilitaDtAbate == value) return; habilitaDtAbate = value; RaisePropertyChanged(); } }
        public DateTime? DtAbate { get => dtAbate; set { if (dtAbate == value) return; dtAbate = value; RaisePropertyChanged(); } }
        public DateTime? DtProducao { get => dtProducao; set { if (dtProducao == value) return; dtProducao = value; RaisePropertyChanged(); } }
        public int? CdTurno { get => cdTurno; set { if (cdTurno == value) return; cdTurno = value; RaisePropertyChanged(); } }
        public int? NrLoteProducao { get => nrLoteProducao; set { if (nrLoteProducao == value) return; nrLoteProducao = value; RaisePropertyChanged(); } }
        public bool HabilitaVolume { get => habilitaVolume; set { if (habilitaVolume == value) return; habilitaVolume = value; RaisePropertyChanged(); } }
        public int? QtVolumes { get => qtVolumes; set { if (qtVolumes == value) return; qtVolumes = value; RaisePropertyChanged(); } }
        public bool HabilitaPeso { get => habilitaPeso; set { if (habilitaPeso == value) return; habilitaPeso = value; RaisePropertyChanged(); } }
        public decimal? QtPeso { get => qtPeso; set { if (qtPeso == value) return; qtPeso = value; RaisePropertyChanged(); } }
        public bool HabilitaEmbSecundaria { get => habilitaEmbSecundaria; set { if (habilitaEmbSecundaria == value) return; habilitaEmbSecundaria = value; RaisePropertyChanged(); } }
        public int? QtVolEmbSecundaria { get => qtVolEmbSecundaria; set { if (qtVolEmbSecundaria == value) return; qtVolEmbSecundaria = value; RaisePropertyChanged(); } }

        /// <summary>
        /// The page shows the close button only while this list has items.
        /// </summary>
        public List<ControleEstoque> ListaItem { get => listaItem; set { if (Equals(listaItem, value)) return; listaItem = value; RaisePropertyChanged(); } }

        public ICommand SelecionarMotivoCommand => GetCommand(SelecionarMotivo);
        public ICommand ValidarItemCommand => GetCommand(ValidarItem);
        public ICommand LerCBPosicaoCommand => GetCommand(LerCBPosicao);
        public ICommand ValidarRuaCommand => GetCommand(ValidarRua);
        public ICommand ValidarBoxCommand => GetCommand(ValidarBox);
        public ICommand ValidarPosicaoCommand => GetCommand(ValidarPosicao);
        public ICommand LerCBCommand => GetCommand(LerCB);
        public ICommand ValidarSifCommand => GetCommand(ValidarSif);
        public ICommand ValidarMarteloCommand => GetCommand(ValidarMartelo);
        public ICommand ValidarDtAbateCommand => GetCommand(ValidarDtAbate);
        public ICommand ValidarDtProducaoCommand => GetCommand(ValidarDtProducao);
        public ICommand ValidarTurnoCommand => GetCommand(ValidarTurno);
        public ICommand ValidarLoteProdCommand => GetCommand(ValidarLoteProd);
        public ICommand ValidaVolumeCommand => GetCommand(ValidaVolume);
        public ICommand ValidaPesoCommand => GetCommand(ValidaPeso);
        public ICommand ValidaEmbSecundariaCommand => GetCommand(ValidaEmbSecundaria);
        public ICommand LimparListaCommand => GetCommand(LimparLista);
        public ICommand FecharPaleteCommand => GetCommand(FecharPalete);

        /// <summary>
        /// Every scan is a box label.
        /// </summary>
        public void OnReadBarCode(string data)
        {
            CodigoBarras = data;
            LerCBCommand.Execute(null);
        }

        /// <summary>
        /// The reasons, rooms and the permission to generate boxes are loaded on the first show.
        /// </summary>
        public override async Task OnShow()
        {
            // The base show runs before the first-show check.
            await base.OnShow();
            try
            {
                IsProcessing = true;
                if (IsFirstShow)
                {
                    // If the service result is not a List<MotivoMovimento>, the as cast yields
                    // null and the reasons stay null instead of throwing.
                    MotivosTransferencia = (await MotivoMovimentoService.ListarPorPrograma(CdProgramaAtual, UsuarioAtual.CdUsuario) as List<MotivoMovimento>)?.OrderBy(o => o.Codigo).ToList();
                    Estocagens = await PopularLocalEstocagem();
                    // Only the permission flag is set here; GerarCaixa starts false, so reading
                    // box labels is the default mode.
                    HabilitaGerarCaixa = await DependencyContainer.Get<IUsuarioService>().VerificarPermissaoAcao(FilialLogada.CdEmpresa, FilialLogada.Codigo, JALBEREXContext.ProcessoGerencial, CdProgramaAtual, UsuarioAtual.CdUsuario, Acoes.JALBEREX7164_Gerar_CB_Caixa.ToString());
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
        /// Another reason starts a new entry: the destination shown follows it and the list is
        /// emptied.
        /// </summary>
        private async Task SelecionarMotivo()
        {
            DsLocalDestino = MotivoSelecionado?.DsLocalEstoqueDestino;
            HabilitaCamposEndereco = MotivoSelecionado != null;
            ListaItem = new List<ControleEstoque>();
            await Task.CompletedTask;
        }

        /// <summary>
        /// The item decides which fields are typed; another item empties the list, because a
        /// pallet holds one item only.
        /// </summary>
        private async Task ValidarItem()
        {
            try
            {
                IsProcessing = true;
                // The list is kept here, but the next item loaded empties it, because Item is then
                // null.
                if (CdItemPesquisa == null)
                {
                    Item = null;
                    return;
                }

                var itemTemp = await ItemService.Obter(FilialLogada.CdEmpresa, FilialLogada.Codigo, CdItemPesquisa.Value);
                if (itemTemp == null)
                {
                    throw new JALBEREXException("Item não encontrado.");
                }

                // Loading the same item again keeps the volumes already gathered.
                if (Item == null || Item.Codigo != itemTemp.Codigo)
                {
                    ListaItem = new List<ControleEstoque>();
                }

                Item = itemTemp;
                HabilitaDtAbate = Item.IdDataAbate == (int)Simnao.Sim;
                HabilitaPeso = Item.TipoPeso != TipoPesoEnum.Fixo;
                // This flag decides whether the weight or the secondary-packaging quantity is the
                // field that adds the volume.
                HabilitaEmbSecundaria = Item.IdQtItemEmbSecundaria == (int)Simnao.Sim;
            }
            catch (Exception ex)
            {
                // The list is not touched; a later valid item empties it because Item is null.
                Item = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Throws so the calling lookup ends in its catch, which clears that lookup's result.
        /// </summary>
        private void ValidarEstocagemSelecionada()
        {
            if (Estocagem == null)
            {
                throw new JALBEREXException("Local de estocagem não informado.");
            }
        }

        /// <summary>
        /// The scanned position must exist; its room and abbreviations are shown in the address
        /// fields.
        /// </summary>
        private async Task LerCBPosicao()
        {
            try
            {
                IsProcessing = true;
                if (string.IsNullOrEmpty(CdBarraPosicao))
                {
                    return;
                }

                var posicaoCB = await EnderecoService.ObterPosicaoCB(FilialLogada.CdEmpresa, FilialLogada.Codigo, CdBarraPosicao);
                if (posicaoCB == null)
                {
                    throw new JALBEREXException("Posição não encontrada.");
                }

                Posicao = posicaoCB;
                // If the position's Estocagem is not among those loaded, or none were loaded, the
                // current Estocagem is kept.
                Estocagem = Estocagens?.FirstOrDefault(e => e.Codigo == posicaoCB.CdLocalEstocagem) ?? Estocagem;
                // Rua and Box are rebuilt from the position so a Box or position typed afterwards
                // can chain from them without another lookup.
                Rua = new Rua { Codigo = posicaoCB.CdEstocagemRua, DsSigla = posicaoCB.DsSiglaRua };
                Box = new Box { Codigo = posicaoCB.CdEstocagemBox, DsSigla = posicaoCB.DsSiglaBox };
                SiglaRua = posicaoCB.DsSiglaRua;
                SiglaBox = posicaoCB.DsSiglaBox;
                SiglaPosicao = posicaoCB.DsSigla;
            }
            catch (Exception ex)
            {
                Posicao = null;
                DisplayError(ex);
            }
            finally
            {
                // Cleared in every outcome so the field is empty for the next scan.
                CdBarraPosicao = null;
                IsProcessing = false;
            }
        }

        private async Task ValidarRua()
        {
            try
            {
                IsProcessing = true;
                // An empty abbreviation clears Rua only; Box and Posicao keep their values.
                if (string.IsNullOrEmpty(SiglaRua))
                {
                    Rua = null;
                    return;
                }

                ValidarEstocagemSelecionada();
                Rua = await EnderecoService.ConsultarRuaSigla(FilialLogada.CdEmpresa, FilialLogada.Codigo, Estocagem.Codigo, SiglaRua);
            }
            catch (Exception ex)
            {
                Rua = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task ValidarBox()
        {
            try
            {
                IsProcessing = true;
                if (string.IsNullOrEmpty(SiglaBox))
                {
                    Box = null;
                    return;
                }

                ValidarEstocagemSelecionada();
                // Without a Rua only an alert is shown and Box keeps its earlier value.
                if (Rua == null)
                {
                    DisplayMessageAlert("Rua não informada.");
                    return;
                }

                Box = await EnderecoService.ConsultarBoxSigla(FilialLogada.CdEmpresa, FilialLogada.Codigo, Estocagem.Codigo, Rua.Codigo, SiglaBox);
            }
            catch (Exception ex)
            {
                Box = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        private async Task ValidarPosicao()
        {
            try
            {
                IsProcessing = true;
                if (string.IsNullOrEmpty(SiglaPosicao))
                {
                    Posicao = null;
                    return;
                }

                ValidarEstocagemSelecionada();
                if (Box == null)
                {
                    DisplayMessageAlert("Box não informado.");
                    return;
                }

                // The position is looked up within the Estocagem, Rua and Box already found.
                Posicao = await EnderecoService.ConsultarPosicaoSigla(FilialLogada.CdEmpresa, FilialLogada.Codigo, Estocagem.Codigo, Rua.Codigo, Box.Codigo, SiglaPosicao);
            }
            catch (Exception ex)
            {
                Posicao = null;
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// A box label is validated by the service for the item and added once.
        /// </summary>
        private async Task LerCB()
        {
            try
            {
                IsProcessing = true;
                if (string.IsNullOrEmpty(CodigoBarras))
                {
                    return;
                }

                // The label is checked against the item, so one must be loaded first.
                if (Item == null)
                {
                    throw new JALBEREXException("Item não informado.");
                }

                // Duplicates are refused by exact, case-sensitive comparison of the label before
                // the service is called.
                if (ListaItem.Any(c => c.CdBarraVolume == CodigoBarras))
                {
                    throw new JALBEREXException("Caixa já informada.");
                }

                // The service returns the stock entry for the box; if it throws, the list stays
                // unchanged.
                var caixa = await ProducaoService.ValidarEntradaEstoque(FilialLogada.CdEmpresa, FilialLogada.Codigo, Item, CodigoBarras);
                AdicionarLista(caixa);
                DisplayMessageSuccess();
            }
            catch (Exception ex)
            {
                await DisplayErrorBlock(ex);
            }
            finally
            {
                CodigoBarras = null;
                IsProcessing = false;
            }
        }

        private async Task ValidarSif()
        {
            try
            {
                // An empty or null name from the service counts as not found; an empty number
                // clears the name.
                if (NrSif != null)
                {
                    DsSif = await CadastroService.RetornarNomeFornecedor(NrSif.Value);
                    if (string.IsNullOrEmpty(DsSif))
                        throw new JALBEREXException("SIF não encontrado.");
                }
                else
                    DsSif = string.Empty;
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
        }

        /// <summary>
        /// A known hammer fixes the slaughter date and locks it.
        /// </summary>
        private async Task ValidarMartelo()
        {
            try
            {
                if (string.IsNullOrEmpty(NrMartelo))
                {
                    // With no hammer the date is typed again only for items that use a slaughter
                    // date; with no item Item?.IdDataAbate is null, so the comparison gives false
                    // and the date stays locked.
                    HabilitaDtAbate = Item?.IdDataAbate == (int)Simnao.Sim;
                    return;
                }

                var data = await ProducaoService.ObterDataAbateMartelo(FilialLogada.CdEmpresa, FilialLogada.Codigo, NrMartelo);
                if (data == null)
                {
                    throw new JALBEREXException("Martelo não encontrado.");
                }

                // The service date replaces any typed date and is locked; clearing the hammer
                // later unlocks it but keeps this date.
                DtAbate = data;
                HabilitaDtAbate = false;
            }
            catch (Exception ex)
            {
                // An unknown hammer is cleared; the date and its lock stay as they were.
                NrMartelo = null;
                DisplayError(ex);
            }
        }

        private async Task ValidarDtAbate()
        {
            try
            {
                // An empty date skips the check; a rejected one is cleared.
                if (DtAbate.HasValue)
                {
                    await ProducaoService.ValidarDataAbate(FilialLogada.CdEmpresa, FilialLogada.Codigo, DtAbate.Value);
                }
            }
            catch (Exception ex)
            {
                DtAbate = null;
                DisplayError(ex);
            }
        }

        private async Task ValidarDtProducao()
        {
            try
            {
                if (DtProducao.HasValue)
                {
                    await ProducaoService.ValidarDataProducao(FilialLogada.CdEmpresa, FilialLogada.Codigo, DtProducao.Value);
                }
            }
            catch (Exception ex)
            {
                // A rejected production date is cleared so AdicionarVolume asks for it again.
                DtProducao = null;
                DisplayError(ex);
            }
        }

        private async Task ValidarTurno()
        {
            try
            {
                if (!CdTurno.HasValue)
                {
                    return;
                }

                // The shift is checked against the production date, so the date must be typed
                // first; a rejected shift is cleared.
                if (!DtProducao.HasValue)
                {
                    throw new JALBEREXException("Informe a data de produção.");
                }

                await ProducaoService.ValidarTurno(FilialLogada.CdEmpresa, FilialLogada.Codigo, DtProducao.Value, CdTurno.Value);
            }
            catch (Exception ex)
            {
                CdTurno = null;
                DisplayError(ex);
            }
        }

        private async Task ValidarLoteProd()
        {
            try
            {
                // Empty is allowed; otherwise only 1 to 99 passes, so 0 or 100 is rejected and
                // cleared.
                if (NrLoteProducao != null && (NrLoteProducao <= 0 || NrLoteProducao > 99))
                    throw new JALBEREXException("Lote de produção inválido.");
            }
            catch (Exception ex)
            {
                NrLoteProducao = null;
                DisplayError(ex);
            }
            await Task.CompletedTask;
        }

        /// <summary>
        /// Fixed-weight items get the minimum weight per box times the volumes typed.
        /// </summary>
        private async Task ValidaVolume()
        {
            try
            {
                // An empty quantity skips the check; zero or less is rejected and cleared.
                if (QtVolumes == null)
                    return;

                if (QtVolumes <= 0)
                    throw new JALBEREXException("Quantidade inválida.");

                // For a fixed-weight item with a QtMinimo of 2.5 and 4 volumes the weight becomes
                // 10; a weight typed for other items is left alone, and nothing is computed
                // without an item.
                if (Item != null && !HabilitaPeso)
                    QtPeso = Item.QtMinimo * QtVolumes.Value;
            }
            catch (Exception ex)
            {
                QtVolumes = null;
                DisplayError(ex);
            }
            await Task.CompletedTask;
        }

        /// <summary>
        /// The weight is the last field typed unless the item has a secondary packaging; then the
        /// volume is added after that one.
        /// </summary>
        private async Task ValidaPeso()
        {
            // An empty weight adds nothing, and with secondary packaging the volume waits for
            // ValidaEmbSecundaria.
            if (QtPeso == null || HabilitaEmbSecundaria)
                return;

            await AdicionarVolume();
        }

        private async Task ValidaEmbSecundaria()
        {
            // An empty secondary quantity adds nothing.
            if (QtVolEmbSecundaria == null)
                return;

            await AdicionarVolume();
        }

        /// <summary>
        /// Every check runs before the volume is added, so a rejected entry leaves the list
        /// unchanged. Items without a slaughter date use the production date as validity start.
        /// </summary>
        private async Task AdicionarVolume()
        {
            try
            {
                IsProcessing = true;
                if (Item == null) throw new JALBEREXException("Item não informado.");
                // IdDataAbate is read directly instead of HabilitaDtAbate, which is also false
                // once a hammer has locked the date.
                if (Item.IdDataAbate == (int)Simnao.Sim && DtAbate == null) throw new JALBEREXException("Informe a data de abate.");
                if (DtProducao == null) throw new JALBEREXException("Informe a data de produção.");
                if (CdTurno == null) throw new JALBEREXException("Informe o turno.");
                if (QtVolumes == null || QtVolumes <= 0) throw new JALBEREXException("Quantidade inválida.");
                // The weight must be above zero; for fixed-weight items it comes from
                // ValidaVolume.
                if (QtPeso == null || QtPeso <= decimal.Zero) throw new JALBEREXException("Peso Liquido inválido.");

                // Dates, shift, lot, SIF and hammer are not cleared afterwards, so several volumes
                // of the same production can be added in a row; a secondary quantity not typed is
                // sent as 0.
                AdicionarLista(new ControleEstoque
                {
                    CdEmpresa = FilialLogada.CdEmpresa,
                    CdFilial = FilialLogada.Codigo,
                    CdItem = Item.Codigo,
                    DtInicioValidade = DtAbate ?? DtProducao.Value,
                    DtProducao = DtProducao.Value,
                    CdTurno = CdTurno.Value,
                    NrLoteProducao = NrLoteProducao,
                    NrSIF = NrSif,
                    NrMarteloAbate = NrMartelo,
                    QtPecasVolume = QtVolumes.Value,
                    QtPesoLiquido = QtPeso.Value,
                    QtPecasVolumeEmbSecundaria = QtVolEmbSecundaria ?? 0,
                });

                // The inputs are cleared so the same entry cannot be added twice.
                QtVolumes = null;
                QtPeso = null;
                QtVolEmbSecundaria = null;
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
        /// A new list instance is assigned so the list view and the close button follow.
        /// </summary>
        private void AdicionarLista(ControleEstoque ce)
        {
            // Adding to the current list would keep the same reference, and the setter's Equals
            // check would then skip the notification.
            var lista = ListaItem.ToList();
            lista.Add(ce);
            ListaItem = lista;
        }

        private void LimparLista()
        {
            ListaItem = new List<ControleEstoque>();
        }

        /// <summary>
        /// The volumes enter stock as one pallet, which is then closed at the position given.
        /// </summary>
        private async Task FecharPalete()
        {
            try
            {
                IsProcessing = true;
                // A position is optional; without one each entry gets a null position code.
                if (MotivoSelecionado == null) throw new JALBEREXException("Motivo não informado.");
                if (Item == null) throw new JALBEREXException("Item não informado.");
                if (ListaItem.Count == 0) throw new JALBEREXException("Nenhum volume informado.");

                // The position is written onto every entry just before sending, so a position
                // changed after the volumes were gathered still applies to all of them.
                foreach (var ce in ListaItem)
                {
                    ce.CdEstocagemPosicao = Posicao?.Codigo;
                }

                // GerarCaixa goes with the whole list, which holds entries of one mode only
                // because switching it empties the list.
                var result = await ProducaoService.GerarEntradaEstoque(FilialLogada.CdEmpresa, FilialLogada.Codigo, PlataformaAtual.Codigo, MotivoSelecionado.Codigo, Item.Codigo,
                    ListaItem, UsuarioAtual.CdUsuario, CdProgramaAtual, GerarCaixa);
                // On failure the service message becomes the error and the list is kept so the
                // entry can be sent again.
                if (!result.Success)
                {
                    throw new JALBEREXException(result.Message);
                }

                // The list is emptied only after success; reason, item and address stay for the
                // next pallet.
                LimparLista();
                DisplayMessageSuccess(result.Message);

                // When the service returns a record, its Codigo opens the close screen with the
                // position code; that screen's result is not used here.
                if (result.Data != null)
                {
                    await FecharPaleteViewModel.Open(result.Data.Codigo, CdProgramaAtual, Posicao?.Codigo);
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
    }
}
