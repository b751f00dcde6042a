/*
 * Turns temporary box barcodes into stock and moves stock in and out, keeping movements, pallets
 * and labels consistent. Production builds an entry movement from a barcode's data in
 * GerarMovimentoProducao after the item is checked; a single scanned box (ProduzirUnitario) or a
 * batch of new barcodes (ProduzirVolume) both go through ProduzirCaixa. Entries, write-offs and
 * item transformation each take a movement reason, post one MovimentoEstoque per box and update
 * the pallet through PaleteBusiness. Date, shift and weight checks throw JALBEREXException with
 * the message to show, while the entry points mostly return ErrorResult for a missing reason or
 * item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Production: producing boxes and volumes, stock entries and write-offs, weight and date checks and item transformation.
    /// </summary>
    public class ProducaoBusiness : BaseBusiness, IProducaoBusiness
    {
        private readonly IProducaoRepository ProducaoRepository;
        private readonly IItemRepository ItemRepository;
        private readonly ICodigoBarraRepository CodigoBarraRepository;
        private readonly IMovimentoEstoqueRepository MovimentoEstoqueRepository;
        private readonly IMotivoMovimentoRepository MotivoMovimentoRepository;
        private readonly IEstoqueRepository EstoqueRepository;
        private readonly IEtiquetaRepository EtiquetaRepository;
        private readonly ICodigoBarraBusiness CodigoBarraBusiness;
        private readonly IPaleteBusiness PaleteBusiness;
        private readonly IImpressaoBusiness ImpressaoBusiness;
        private readonly IItemBusiness ItemBusiness;

        public ProducaoBusiness(IProducaoRepository producaoRepository, IItemRepository itemRepository, ICodigoBarraRepository codigoBarraRepository, IMovimentoEstoqueRepository movimentoEstoqueRepository, IMotivoMovimentoRepository motivoMovimentoRepository, IEstoqueRepository estoqueRepository, IEtiquetaRepository etiquetaRepository, ICodigoBarraBusiness codigoBarraBusiness, IPaleteBusiness paleteBusiness, IImpressaoBusiness impressaoBusiness, IItemBusiness itemBusiness)
        {
            this.ProducaoRepository = producaoRepository;
            this.ItemRepository = itemRepository;
            this.CodigoBarraRepository = codigoBarraRepository;
            this.MovimentoEstoqueRepository = movimentoEstoqueRepository;
            this.MotivoMovimentoRepository = motivoMovimentoRepository;
            this.EstoqueRepository = estoqueRepository;
            this.EtiquetaRepository = etiquetaRepository;
            this.CodigoBarraBusiness = codigoBarraBusiness;
            this.PaleteBusiness = paleteBusiness;
            this.ImpressaoBusiness = impressaoBusiness;
            this.ItemBusiness = itemBusiness;
        }

        public async Task<DateTime?> ObterDataAbateMartelo(int cdEmpresa, int cdFilial, string nrMartelo)
        {
            return await ProducaoRepository.ObterDataAbateMartelo(cdEmpresa, cdFilial, nrMartelo);
        }

        public async Task<PlanoProducaoResumo> ObterResumoPlanoProducao(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao)
        {
            return await ProducaoRepository.ObterResumoPlanoProducao(cdEmpresa, cdFilial, cdItem, dtProducao);
        }

        /// <summary>
        /// Posts the production entry of one box. The first reason listed for the barcode's program
        /// and item whose movement kind is "P" supplies the destination stock location, movement
        /// type and operation. All stock data (dates, shift, hammer, lot, pieces and weights) comes
        /// from the barcode, and the terminal's own date and shift are stored beside them in
        /// DtTerminal and CdTurnoTerminal. With no such reason, nothing is posted and the call
        /// throws.
        /// </summary>
        public async Task GerarMovimentoProducao(CodigoBarra cbTemp)
        {
            var motivo = (await MotivoMovimentoRepository.ListarPorPrograma(cbTemp.CdEmpresa, cbTemp.CdFilial, cbTemp.CdPrograma, cbTemp.CdItem)).FirstOrDefault(x => x.IdTipoMovimentacao == "P");
            if (motivo == null)
            {
                throw new JALBEREXException("Motivo de produção não parametrizado para o programa " + cbTemp.CdPrograma + ".");
            }
            await MovimentoEstoqueRepository.InserirMovimento(new MovimentoEstoque()
            {
                ControleEstoque = new ControleEstoque()
                {
                    CdEmpresa = cbTemp.CdEmpresa,
                    CdFilial = cbTemp.CdFilial,
                    CdItem = cbTemp.CdItem,
                    CdBarraVolume = cbTemp.CdBarraVolume,
                    CdLocalEstoque = motivo.CdLocalEstoqueDestino,
                    DtProducao = cbTemp.DtProducao,
                    DtInicioValidade = cbTemp.DtInicioValidade,
                    DtValidade = cbTemp.DtValidade,
                    CdTurno = cbTemp.CdTurno,
                    NrMarteloAbate = cbTemp.IdMartelo,
                    CdOrdemProducao = cbTemp.CdOrdemProducao,
                    QtPecasVolume = cbTemp.QtPecasVolume,
                    QtPesoLiquido = cbTemp.QtPesoLiquido,
                    QtPesoBruto = cbTemp.QtPesoBruto,
                    QtPesoProducao = cbTemp.QtPesoProducao,
                    NrLoteInterno = cbTemp.NrLoteInterno,
                    CdMotivoMovimento = motivo.Codigo,
                    CdUsuario = cbTemp.CdUsuario
                },
                IdTipoMovimentacao = motivo.IdTipoMovimentacao,
                IdTipoMovimento = motivo.IdTipoMovimento,
                CdOperacao = motivo.CdOperacaoEstoque,
                DtEntrada = DateTime.Now,
                CdPlataforma = cbTemp.CdPlataforma,
                CdPrograma = cbTemp.CdPrograma,
                DtTerminal = cbTemp.DtProducaoTerminal,
                CdTurnoTerminal = cbTemp.CdTurnoTerminal
            });
        }

        public async Task<string> GerarLoteInterno(int cdEmpresa, int cdFilial, DateTime dtInicioValidade, DateTime dtProducao, int cdItem, int cdTurno, string nrMartelo, long? cdOrdemProducao, int? nrSif, int? nrLoteProducao)
        {
            return await ProducaoRepository.GerarLoteInterno(cdEmpresa, cdFilial, dtInicioValidade, dtProducao, cdItem, cdTurno, nrMartelo, cdOrdemProducao, nrSif, nrLoteProducao);
        }

        /// <summary>
        /// Order matters: the item is checked before any movement is posted, and the stock row is
        /// read back only afterwards, so the caller gets the volume as the repository holds it.
        /// cbTemp.Item must already be loaded, since ValidarProducaoCaixa throws on null.
        /// </summary>
        public async Task<ControleEstoque> ProduzirCaixa(CodigoBarra cbTemp)
        {
            ValidarProducaoCaixa(cbTemp.Item);
            await GerarMovimentoProducao(cbTemp);
            return await EstoqueRepository.ObterEstoqueCaixa(cbTemp.CdEmpresa, cbTemp.CdFilial, cbTemp.CdBarraVolume);
        }

        public async Task<CodigoBarra> ProduzirUnitario(int cdEmpresa, int cdFilial, string cdProduto, DateTime? dtAbateTerminal, DateTime? dtProducaoTerminal, int? cdTurnoTerminal, string cdUsuario, string cdPrograma, string nrMarteloTerminal, int cdPlataforma, int nrSIF)
        {
            // cdProduto is the temporary barcode of the box; the terminal's dates, shift and hammer, when
            // given, go with it.
            var cb = await CodigoBarraRepository.ObterCBTemporario(cdEmpresa, cdFilial, cdProduto);
            if (cb == null)
            {
                throw new JALBEREXException("Código de barras não encontrado.");
            }
            // A barcode that already has a stock row is refused, so the same box can't be produced
            // twice.
            if (await EstoqueRepository.ObterEstoqueCaixa(cdEmpresa, cdFilial, cdProduto) != null)
            {
                throw new JALBEREXException("Caixa já produzida.");
            }
            // Date and shift are checked only when the terminal sends a date; a shift without a
            // date is stored but not validated.
            if (dtProducaoTerminal.HasValue)
            {
                await ValidarDataProducao(cdEmpresa, cdFilial, dtProducaoTerminal.Value);
                if (cdTurnoTerminal.HasValue)
                {
                    await ValidarTurno(cdEmpresa, cdFilial, dtProducaoTerminal.Value, cdTurnoTerminal.Value);
                }
            }
            // These values are set on the barcode before ProduzirCaixa because
            // GerarMovimentoProducao reads user, program, platform, terminal date and terminal
            // shift from it.
            cb.DtAbateTerminal = dtAbateTerminal;
            cb.DtProducaoTerminal = dtProducaoTerminal;
            cb.CdTurnoTerminal = cdTurnoTerminal;
            cb.IdMarteloTerminal = nrMarteloTerminal;
            cb.NrSifTerminal = nrSIF;
            cb.CdPlataforma = cdPlataforma;
            cb.CdUsuario = cdUsuario;
            cb.CdPrograma = cdPrograma;
            // The item is looked up for the platform; if none is found, ProduzirCaixa stops with
            // "Item não encontrado." before posting.
            cb.Item = await ItemRepository.Obter(cdEmpresa, cdFilial, cb.CdItem, cdPlataforma);
            await ProduzirCaixa(cb);
            // Returns the enriched barcode, not the stock row that ProduzirCaixa read back.
            return cb;
        }

        /// <summary>
        /// Each barcode made by GerarCodigoBarra is produced in turn with no rollback here, so if
        /// one fails, the boxes before it stay produced and the rest are not. Unlike
        /// ProduzirUnitario, this path does no date or shift check, and each barcode must come with
        /// its Item set for ProduzirCaixa to accept it.
        /// </summary>
        public async Task ProduzirVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao, int cdTurno, int qtVolume, decimal qtPeso, string nrMartelo, string cdUsuario, string cdPrograma, int cdPlataforma, int? cdOrdemProducao, int nrSIF)
        {
            foreach (var cb in await CodigoBarraBusiness.GerarCodigoBarra(cdEmpresa, cdFilial, cdItem, dtAbate, dtProducao, cdTurno, qtVolume, qtPeso, nrMartelo, cdUsuario, cdPrograma, cdPlataforma, cdOrdemProducao, nrSIF, null))
            {
                await ProduzirCaixa(cb);
            }
        }

        /// <summary>
        /// Brings a list of volumes into stock under one reason and puts them all on one pallet
        /// chain. The first box goes to PaletizarCaixa with a null pallet, and each later box gets
        /// the pallet returned for the one before. An empty list posts nothing and succeeds with a
        /// null pallet. When ValidarMovimento throws on a bad volume, the loop ends and earlier
        /// volumes stay posted and palletized.
        /// </summary>
        public async Task<Result<Palete>> GerarEntradaEstoque(int cdEmpresa, int cdFilial, int cdPlataforma, int cdMotivo, int cdItem , List<ControleEstoque> listaCE, string cdUsuario, string cdPrograma, bool gerarCbCaixa)
        {
            var motivo = await MotivoMovimentoRepository.Obter(cdMotivo, cdEmpresa, cdFilial, cdItem);
            if (motivo == null)
            {
                return new ErrorResult<Palete>("Motivo de movimento não encontrado.");
            }
            var item = await ItemBusiness.Obter(cdEmpresa, cdFilial, cdItem, cdPlataforma);
            Palete palete = null;
            foreach (var ce in listaCE)
            {
                // A temporary barcode is made only when requested and the volume has none; a
                // volume with its own barcode keeps it.
                if (gerarCbCaixa && string.IsNullOrEmpty(ce.CdBarraVolume))
                {
                    ce.CdBarraVolume = await CodigoBarraRepository.GerarCBTemporario(cdEmpresa, cdFilial, (int)TipoCodigoBarraEnum.Caixa, cdItem, 0, ce.NrSIF);
                }
                // Item, user, reason and stock location are always overwritten on the caller's
                // objects, so any values already in listaCE for them are ignored.
                ce.CdItem = cdItem;
                ce.CdUsuario = cdUsuario;
                ce.CdMotivoMovimento = motivo.Codigo;
                ce.CdLocalEstoque = motivo.CdLocalEstoqueDestino;
                var movimento = new MovimentoEstoque()
                {
                    ControleEstoque = ce,
                    IdTipoMovimentacao = motivo.IdTipoMovimentacao,
                    IdTipoMovimento = motivo.IdTipoMovimento,
                    CdOperacao = motivo.CdOperacaoEstoque,
                    DtEntrada = DateTime.Now,
                    CdPlataforma = cdPlataforma,
                    CdPrograma = cdPrograma
                };
                await ValidarMovimento(movimento, item);
                await MovimentoEstoqueRepository.InserirMovimento(movimento);
                palete = await PaleteBusiness.PaletizarCaixa(palete, ce, item, cdPlataforma, cdPrograma, cdUsuario);
            }
            return new SuccessResult<Palete>("Entrada de estoque realizada com sucesso.", AcaoRetornoEnum.Nenhuma, palete);
        }

        /// <summary>
        /// Writes off every box of the pallet returned by ValidarPalete, looking up the reason for
        /// the pallet's item and posting one movement per box with the observation. Boxes keep
        /// their own stock location, and only user and reason are stamped on them. The pallet is
        /// marked Baixado and saved only after all movements are posted.
        /// </summary>
        public async Task<Result<Palete>> GerarBaixaEstoque(int cdEmpresa, int cdFilial, int cdPlataforma, int cdMotivo, string cbPalete , string cdUsuario, string cdPrograma, string observacao)
        {
            var palete = await PaleteBusiness.ValidarPalete(cdEmpresa, cdFilial, cbPalete, true);
            var motivo = await MotivoMovimentoRepository.Obter(cdMotivo, cdEmpresa, cdFilial, palete.CdItem);
            if (motivo == null)
            {
                return new ErrorResult<Palete>("Motivo de movimento não encontrado.");
            }
            foreach (var ce in palete.Itens)
            {
                ce.CdUsuario = cdUsuario;
                ce.CdMotivoMovimento = motivo.Codigo;
                await MovimentoEstoqueRepository.InserirMovimento(new MovimentoEstoque()
                {
                    ControleEstoque = ce,
                    IdTipoMovimentacao = motivo.IdTipoMovimentacao,
                    IdTipoMovimento = motivo.IdTipoMovimento,
                    CdOperacao = motivo.CdOperacaoEstoque,
                    DtEntrada = DateTime.Now,
                    CdPlataforma = cdPlataforma,
                    CdPrograma = cdPrograma,
                    DsObservacao = observacao
                });
            }
            palete.IdStatus = (int)StatusPaleteEnum.Baixado;
            await PaleteBusiness.Alterar(palete);
            return new SuccessResult<Palete>("Baixa de estoque realizada com sucesso.", AcaoRetornoEnum.Nenhuma, palete);
        }

        /// <summary>
        /// Checks one movement's volume against the item: the volume must exist, belong to the item
        /// and have positive pieces and net weight. The average-weight range is checked only when
        /// item.QtMaximo is above 0, so with QtMaximo 0 a net weight of 0.5 passes because it is
        /// positive. Nothing real is awaited, so the method completes synchronously.
        /// </summary>
        public async Task ValidarMovimento(MovimentoEstoque movimento, Item item)
        {
            var ce = movimento.ControleEstoque;
            if (ce == null)
            {
                throw new JALBEREXException("Movimento sem volume.");
            }
            if (ce.CdItem != item.Codigo)
            {
                throw new JALBEREXException("Item do volume diferente do item do movimento.");
            }
            if (ce.QtPecasVolume <= 0)
            {
                throw new JALBEREXException("Quantidade de peças do volume não informada.");
            }
            if (ce.QtPesoLiquido <= 0)
            {
                throw new JALBEREXException("Peso líquido do volume não informado.");
            }
            if (item.QtMaximo > 0 && !ItemBusiness.ValidarPesoMedio(item, ce.QtPesoLiquido))
            {
                throw new JALBEREXException("Peso líquido fora da faixa do item.");
            }
            await Task.CompletedTask;
        }

        /// <summary>
        /// Has three outcomes. A box already in stock with status Liberado is refused. A box in
        /// stock with another status is returned as is, provided its item matches. A box not in
        /// stock is built from its temporary barcode with the given company and branch, and that
        /// ControleEstoque is only returned, not saved.
        /// </summary>
        public async Task<ControleEstoque> ValidarEntradaEstoque(int cdEmpresa, int cdFilial, Item item, string cdBarra)
        {
            var estoque = await EstoqueRepository.ObterEstoqueCaixa(cdEmpresa, cdFilial, cdBarra);
            if (estoque != null && estoque.IdStatusVolume == (int)StatusEstoque.Liberado)
            {
                throw new JALBEREXException("Caixa já está em estoque.");
            }
            if (estoque != null)
            {
                if (estoque.CdItem != item.Codigo)
                {
                    throw new JALBEREXException("Item da caixa diferente do item informado.");
                }
                return estoque;
            }
            var cb = await CodigoBarraRepository.ObterCBTemporario(cdEmpresa, cdFilial, cdBarra);
            if (cb == null)
            {
                throw new JALBEREXException("Código de barras não encontrado.");
            }
            if (cb.CdItem != item.Codigo)
            {
                throw new JALBEREXException("Item do código de barras diferente do item informado.");
            }
            return new ControleEstoque()
            {
                CdEmpresa = cdEmpresa,
                CdFilial = cdFilial,
                CdItem = cb.CdItem,
                CdBarraVolume = cb.CdBarraVolume,
                DtProducao = cb.DtProducao,
                DtInicioValidade = cb.DtInicioValidade,
                DtValidade = cb.DtValidade,
                CdTurno = cb.CdTurno,
                QtPecasVolume = cb.QtPecasVolume,
                QtPesoLiquido = cb.QtPesoLiquido,
                QtPesoBruto = cb.QtPesoBruto,
                NrLoteInterno = cb.NrLoteInterno
            };
        }

        public async Task ValidarDataAbate(int cdEmpresa, int cdFilial, DateTime dtAbate)
        {
            var msg = await ProducaoRepository.ValidarDataAbate(cdEmpresa, cdFilial, dtAbate);
            // The database function answers the reason for refusing, or nothing when it is valid.
            if (!string.IsNullOrEmpty(msg))
            {
                throw new JALBEREXException(msg);
            }
        }

        public async Task ValidarDataProducao(int cdEmpresa, int cdFilial, DateTime dtProducao, int? cdPlantaFabril = null)
        {
            var msg = await ProducaoRepository.ValidarDataProducao(cdEmpresa, cdFilial, dtProducao, cdPlantaFabril);
            // The database function answers the reason for refusing, or nothing when it is valid.
            if (!string.IsNullOrEmpty(msg))
            {
                throw new JALBEREXException(msg);
            }
        }

        public async Task ValidarTurno(int cdEmpresa, int cdFilial, DateTime dtProducao, int cdTurno)
        {
            var msg = await ProducaoRepository.ValidarTurno(cdEmpresa, cdFilial, dtProducao, cdTurno);
            // The database function answers the reason for refusing, or nothing when it is valid.
            if (!string.IsNullOrEmpty(msg))
            {
                throw new JALBEREXException(msg);
            }
        }

        /// <summary>
        /// Overload that checks a shift code alone, without a production date.
        /// </summary>
        public async Task ValidarTurno(int cdTurno)
        {
            var msg = await ProducaoRepository.ValidarTurno(cdTurno);
            // The database function answers the reason for refusing, or nothing when it is valid.
            if (!string.IsNullOrEmpty(msg))
            {
                throw new JALBEREXException(msg);
            }
        }

        /// <summary>
        /// Synchronous guard that ProduzirCaixa runs before anything is posted; an IdControleCB of
        /// 0 marks an item whose boxes can't be produced by barcode.
        /// </summary>
        public void ValidarProducaoCaixa(Item item)
        {
            if (item == null)
            {
                throw new JALBEREXException("Item não encontrado.");
            }
            if (item.IdControleCB == 0)
            {
                throw new JALBEREXException("Item não é controlado por código de barras.");
            }
        }

        /// <summary>
        /// Same as the full overload with the standard-weight check switched on.
        /// </summary>
        public async Task<ItemFaixa> ValidarPeso(int cdEmpresa, int cdFilial, Item item, decimal qtPesoMedio, ItemFaixa itemFaixa)
        {
            return await ValidarPeso(cdEmpresa, cdFilial, item, qtPesoMedio, itemFaixa, true);
        }

        public async Task<ItemFaixa> ValidarPeso(int cdEmpresa, int cdFilial, Item item, decimal qtPesoMedio , ItemFaixa itemFaixa, bool validarPesoPadrao)
        {
            // The band given is kept when the weight fits it; otherwise the item's band for the weight is used.
            var faixa = itemFaixa;
            // Bounds are inclusive on both ends, and if bands overlap, Find returns the first in
            // the repository's order. Example: with band 10–12 given and weight 12.5, the given
            // band is dropped and the list is searched. If it finds band 12–14 with standard
            // weight 13, then 12.5 is below 13 and the call throws unless validarPesoPadrao is
            // false. A standard weight of 0 skips that check.
            if (faixa == null || qtPesoMedio < faixa.QtPesoMinimo || qtPesoMedio > faixa.QtPesoMaximo)
            {
                faixa = (await ItemRepository.ListarFaixaItem(cdEmpresa, cdFilial, item.Codigo)).Find(x => qtPesoMedio >= x.QtPesoMinimo && qtPesoMedio <= x.QtPesoMaximo);
            }
            if (faixa == null)
            {
                throw new JALBEREXException("Peso médio " + qtPesoMedio + " fora das faixas do item.");
            }
            if (validarPesoPadrao && faixa.QtPesoPadrao > 0 && qtPesoMedio < faixa.QtPesoPadrao)
            {
                throw new JALBEREXException("Peso médio abaixo do peso padrão da faixa.");
            }
            return faixa;
        }

        /// <summary>
        /// The band is looked up by id among the item's bands, and when a reference band is given,
        /// the id must also match it. For example, idFaixa 3 with an itemFaixa of id 2 throws even
        /// if band 3 exists; with itemFaixa null, any existing band passes.
        /// </summary>
        public async Task<ItemFaixa> ValidarFaixa(int cdEmpresa, int cdFilial, int cdItem, int idFaixa, ItemFaixa itemFaixa)
        {
            var faixa = (await ItemRepository.ListarFaixaItem(cdEmpresa, cdFilial, cdItem)).Find(x => x.IdFaixa == idFaixa);
            if (faixa == null)
            {
                throw new JALBEREXException("Faixa " + idFaixa + " não encontrada para o item.");
            }
            // A band given is the one the box must be in (e.g. the pallet's).
            if (itemFaixa != null && itemFaixa.IdFaixa != idFaixa)
            {
                throw new JALBEREXException("Faixa de peso " + idFaixa + " diferente da faixa " + itemFaixa.IdFaixa + ".");
            }
            return faixa;
        }

        /// <summary>
        /// Wraps ValidarTransferenciaOrigem: its JALBEREXException becomes an ErrorResult carrying
        /// the message, while other exceptions still propagate.
        /// </summary>
        public async Task<Result<Palete>> ValidarOrigemTransformacaoItem(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            try
            {
                return new SuccessResult<Palete>(null, AcaoRetornoEnum.Nenhuma, await PaleteBusiness.ValidarTransferenciaOrigem(cdEmpresa, cdFilial, cdBarraPalete));
            }
            catch (JALBEREXException ex)
            {
                return new ErrorResult<Palete>(ex.Message);
            }
        }

        /// <summary>
        /// Refuses a destination item that equals the origin or can't be found. For each label kind
        /// requested, it requires at least one label of the destination item on the platform, and
        /// the first missing kind ends the check. On success, the result bundles both items and the
        /// labels found.
        /// </summary>
        public async Task<Result<ItemTransformadorDTC>> ValidarDestinoTransformacaoItem(int cdEmpresa, int cdFilial, int plataforma, string cdPaleteOrigem , int cdItemOrigem, int cdItemDestino, bool imprimirVolume, bool imprimirPalete, bool imprimirTransformacao)
        {
            if (cdItemOrigem == cdItemDestino)
            {
                return new ErrorResult<ItemTransformadorDTC>("Item de destino igual ao item de origem.");
            }
            var destino = await ItemRepository.Obter(cdEmpresa, cdFilial, cdItemDestino, plataforma);
            if (destino == null)
            {
                return new ErrorResult<ItemTransformadorDTC>("Item de destino não encontrado.");
            }
            var etiquetas = new List<Etiqueta>();
            // Type 2 is the box label, type 1 the pallet label.
            if (imprimirVolume)
            {
                var eti = await EtiquetaRepository.Listar(cdEmpresa, cdFilial, plataforma, cdItemDestino, 2, true, null);
                if (eti.Count == 0)
                {
                    return new ErrorResult<ItemTransformadorDTC>("Etiqueta de volume não encontrada para o item de destino.");
                }
                etiquetas.AddRange(eti);
            }
            if (imprimirPalete)
            {
                var eti = await EtiquetaRepository.Listar(cdEmpresa, cdFilial, plataforma, cdItemDestino, 1, true, null);
                if (eti.Count == 0)
                {
                    return new ErrorResult<ItemTransformadorDTC>("Etiqueta de palete não encontrada para o item de destino.");
                }
                etiquetas.AddRange(eti);
            }
            return new SuccessResult<ItemTransformadorDTC>(null, AcaoRetornoEnum.Nenhuma, new ItemTransformadorDTC()
            {
                ItemOrigem = await ItemRepository.Obter(cdEmpresa, cdFilial, cdItemOrigem, plataforma),
                ItemDestino = destino,
                ListaEtiquetas = etiquetas
            });
        }

        /// <summary>
        /// Transforms a whole pallet into another item in four steps: origin pallet check,
        /// destination check, reason lookup, then one movement per box carrying CdItemDestino.
        /// Unlike production, the first reason for the program and origin item is taken whatever
        /// its movement kind. Box labels print inside the loop right after each movement, and
        /// pallet and transformation labels print after all boxes. The pallet is read again at the
        /// end, after the movements.
        /// </summary>
        public async Task<Result<Palete>> TransformarItem(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdItemDestino , int cdPlataforma, string programa, string usuario, bool imprimirVolume, bool imprimirPalete, bool imprimirTransformacao)
        {
            var origem = await ValidarOrigemTransformacaoItem(cdEmpresa, cdFilial, cdBarraPalete);
            if (!origem.Success)
            {
                // Already a Result<Palete>, so it is returned unchanged.
                return origem;
            }
            var palete = origem.Data;
            var destino = await ValidarDestinoTransformacaoItem(cdEmpresa, cdFilial, cdPlataforma, cdBarraPalete, palete.CdItem, cdItemDestino, imprimirVolume, imprimirPalete, imprimirTransformacao);
            if (!destino.Success)
            {
                // The destination result has another data type, so only its message is carried
                // over.
                return new ErrorResult<Palete>(destino.Message);
            }
            var motivo = (await MotivoMovimentoRepository.ListarPorPrograma(cdEmpresa, cdFilial, programa, palete.CdItem)).FirstOrDefault();
            if (motivo == null)
            {
                return new ErrorResult<Palete>("Motivo de transformação não parametrizado para o programa " + programa + ".");
            }
            foreach (var ce in palete.Itens)
            {
                ce.CdUsuario = usuario;
                ce.CdMotivoMovimento = motivo.Codigo;
                await MovimentoEstoqueRepository.InserirMovimento(new MovimentoEstoque()
                {
                    ControleEstoque = ce,
                    IdTipoMovimentacao = motivo.IdTipoMovimentacao,
                    IdTipoMovimento = motivo.IdTipoMovimento,
                    CdOperacao = motivo.CdOperacaoEstoque,
                    DtEntrada = DateTime.Now,
                    CdPlataforma = cdPlataforma,
                    CdPrograma = programa,
                    CdItemDestino = cdItemDestino
                });
                if (imprimirVolume)
                {
                    await ImpressaoBusiness.ImprimirEtiqueta(ce.CdBarraVolume, cdPlataforma, (Etiqueta)null);
                }
            }
            if (imprimirPalete)
            {
                await ImpressaoBusiness.ImprimirEtiqueta(cdBarraPalete, cdPlataforma, (Etiqueta)null);
            }
            if (imprimirTransformacao)
            {
                await ImpressaoBusiness.ImprimirEtiquetaTransformacao(cdEmpresa, cdFilial, cdBarraPalete, motivo.Codigo, cdPlataforma, null);
            }
            return new SuccessResult<Palete>("Transformação realizada com sucesso.", AcaoRetornoEnum.Nenhuma, await PaleteBusiness.ObterPalete(cdEmpresa, cdFilial, cdBarraPalete));
        }
    }
}
