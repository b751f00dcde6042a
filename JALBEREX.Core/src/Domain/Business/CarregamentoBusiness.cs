/*
 * Drives the branch's loading orders: it lists orders, lines, sub-items and boxes; loads whole
 * pallets, single boxes or chosen volumes of a pallet; cancels loads, with or without putting the
 * boxes on a pallet again; and runs the checks made before a load. Most members forward to the
 * loading repository, and the rest combine it with the pallet business and the reservation, stock,
 * position and item repositories. Loading by pallet and by box both use ItemDaOrdem to choose the
 * order line for the product. A failed check throws JALBEREXException with a Portuguese message,
 * except ValidarReserva, which answers an error result that carries an action for the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Loading orders: listing, loading by pallet or box, cancelling and the checks made before loading.
    /// </summary>
    public class CarregamentoBusiness : BaseBusiness, ICarregamentoBusiness
    {
        /// <summary>
        /// All six collaborators are injected and never replaced, and the class keeps no other
        /// state; EmbarqueDinamicoPalete and EmbarqueDinamicoCaixa also read the logged branch from
        /// JALBEREXContext.
        /// </summary>
        private readonly ICarregamentoRepository CarregamentoRepository;
        private readonly IPaleteBusiness PaleteBusiness;
        private readonly IReservaRepository ReservaRepository;
        private readonly IEstoqueRepository EstoqueRepository;
        private readonly IEnderecoRepository EnderecoRepository;
        private readonly IItemRepository ItemRepository;

        public CarregamentoBusiness(ICarregamentoRepository carregamentoRepository, IPaleteBusiness paleteBusiness, IReservaRepository reservaRepository, IEstoqueRepository estoqueRepository, IEnderecoRepository enderecoRepository, IItemRepository itemRepository)
        {
            this.CarregamentoRepository = carregamentoRepository;
            this.PaleteBusiness = paleteBusiness;
            this.ReservaRepository = reservaRepository;
            this.EstoqueRepository = estoqueRepository;
            this.EnderecoRepository = enderecoRepository;
            this.ItemRepository = itemRepository;
        }

        public async Task<List<OrdemCarregamento>> ListarOrdemAberta(int cdEmpresa, int cdFilial, int? cdOrdem, int? cdDestino, int cdDoca)
        {
            return await CarregamentoRepository.ListarOrdemAberta(cdEmpresa, cdFilial, cdOrdem, cdDestino, cdDoca);
        }

        public async Task<OrdemCarregamento> ObterOrdem(int cdEmpresa, int cdFilial, int cdOrdem)
        {
            return await CarregamentoRepository.ObterOrdem(cdEmpresa, cdFilial, cdOrdem);
        }

        public async Task<List<ItemOrdemCarregamento>> ListarItem(int? cdOrdemCgt, int idTipo, int? cdItemOrdemCgt, int? nrRegistroPortaria, bool idSomenteDisponivel)
        {
            return await CarregamentoRepository.ListarItem(cdOrdemCgt, idTipo, cdItemOrdemCgt, nrRegistroPortaria, idSomenteDisponivel);
        }

        public async Task<ItemOrdemCarregamento> ObterItem(int cdOrdemCgt, int idTipo, int cdItemOrdemCgt)
        {
            // Lists with nrRegistroPortaria null and idSomenteDisponivel false, so a line with no
            // volume left is still found.
            var item = (await CarregamentoRepository.ListarItem(cdOrdemCgt, idTipo, cdItemOrdemCgt, null, false)).FirstOrDefault();
            // A missing line throws instead of answering null.
            if (item == null)
            {
                throw new JALBEREXException("Item " + cdItemOrdemCgt + " não encontrado na ordem " + cdOrdemCgt + ".");
            }
            return item;
        }

        public async Task<SubItemOrdemCarregamento> ObterSubItemPorCB(int cdOrdemCgt, string cdBarraPalete, string idTipoMvt, int idTipo)
        {
            // Item 0 lists the sub-items of every item of the order.
            var subItem = (await CarregamentoRepository.ListarSubItem(cdOrdemCgt, 0, idTipoMvt, idTipo)).Find(x => x.CdBarraPalete == cdBarraPalete);
            // The barcode must match exactly, case included; a pallet not on the order throws
            // instead of answering null, unlike ObterCaixaPorCB.
            if (subItem == null)
            {
                throw new JALBEREXException("Palete " + cdBarraPalete + " não encontrado na ordem " + cdOrdemCgt + ".");
            }
            return subItem;
        }

        public async Task<Palete> ObterPalete(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdBarraPalete)
        {
            // Only a pallet loaded on this order is answered.
            var palete = await PaleteBusiness.ObterPalete(cdEmpresa, cdFilial, cdBarraPalete, true);
            // The pallet lookup runs first, and the box listing is queried only when a pallet
            // exists, because || stops at the null; item and sub-item go as 0 with this pallet's
            // barcode as the filter.
            if (palete == null || (await CarregamentoRepository.ListarCaixa(cdOrdemCgt, 0, 0, null, null, cdBarraPalete)).Count == 0)
            {
                return null;
            }
            return palete;
        }

        public async Task<List<CaixaOrdemCarregamento>> ListarCaixa(int cdOrdemCgt, int cdItemOrdemCgt, int cdSubItemOrdemCgt, string idStatus, string cdBarraCaixa, string cdBarraPalete)
        {
            return await CarregamentoRepository.ListarCaixa(cdOrdemCgt, cdItemOrdemCgt, cdSubItemOrdemCgt, idStatus, cdBarraCaixa, cdBarraPalete);
        }

        public async Task<CaixaOrdemCarregamento> ObterCaixaPorCB(int cdOrdemCgt, string cdBarraVolume, string idTipoMvt)
        {
            // Item and sub-item go as 0 and idTipoMvt fills the status filter; a barcode with no
            // box answers null.
            return (await CarregamentoRepository.ListarCaixa(cdOrdemCgt, 0, 0, idTipoMvt, cdBarraVolume, null)).FirstOrDefault();
        }

        public async Task AtualizarDadosEmbarque(OrdemCarregamento ordem)
        {
            await CarregamentoRepository.AtualizarDadosEmbarque(ordem);
        }

        public async Task<OrdemCarregamento> ValidarFinalizacaoEmbarque(int cdEmpresa, int cdFilial, int cdOrdemCgt)
        {
            var ordem = await CarregamentoRepository.ObterOrdem(cdEmpresa, cdFilial, cdOrdemCgt);
            // Existence is checked first, so a missing order fails with its own message and the
            // repository's weight check never runs for it.
            if (ordem == null)
            {
                throw new JALBEREXException("Ordem " + cdOrdemCgt + " não encontrada.");
            }
            await CarregamentoRepository.ValidarPesoAberto(cdEmpresa, cdFilial, cdOrdemCgt);
            return ordem;
        }

        public async Task FinalizarConferenciaEmbarque(int cdOrdemCgt, string cdUsuario)
        {
            await CarregamentoRepository.FinalizarConferenciaEmbarque(cdOrdemCgt, cdUsuario);
        }

        public async Task<ExigenciaCgt> ObterExigenciaCgt(long cdOrdemCgt)
        {
            return await CarregamentoRepository.ObterExigenciaCgt(cdOrdemCgt);
        }

        public async Task AtualizarExigenciaCgt(ExigenciaCgt exigencia)
        {
            await CarregamentoRepository.AtualizarExigenciaCgt(exigencia);
        }

        public async Task<List<LocalEstoque>> ListarLocalEstoqueCgt(int cdEmpresa, int cdFilial)
        {
            return await CarregamentoRepository.ListarLocalEstoqueCgt(cdEmpresa, cdFilial);
        }

        public async Task<List<TipoPaleteFisico>> ListarTiposPaletesFisicos(int cdEmpresa, int cdFilial)
        {
            return await CarregamentoRepository.ListarTiposPaletesFisicos(cdEmpresa, cdFilial);
        }

        public async Task AtualizarPaleteFisico(List<OrdemCarregamentoPaleteFisico> paletes, int cdOrdemCgt)
        {
            // The order's physical pallets are replaced by the list and shared out again.
            await CarregamentoRepository.ExcluirPaleteFisico(cdOrdemCgt);
            // The insert comes after the delete, so the list becomes the whole new set; the
            // share-out runs last, so it works on the pallets just inserted.
            await CarregamentoRepository.InserirPaleteFisico(paletes);
            await CarregamentoRepository.ExecutarRateioPaleteFisico(cdOrdemCgt);
        }

        public async Task<ConsistenciaCarregamentoRecebimento> ObterConsistencia(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdItem, int idTipo)
        {
            return await CarregamentoRepository.ObterConsistencia(cdEmpresa, cdFilial, cdOrdemCgt, cdItem, idTipo);
        }

        public async Task<List<EstoqueSeparacao>> ListarEstoqueSeparacao(int cdEmpresa, int cdFilial, int cdCamara, int cdDoca, int? cdOrdemCgt)
        {
            return await CarregamentoRepository.ListarEstoqueSeparacao(cdEmpresa, cdFilial, cdCamara, cdDoca, cdOrdemCgt);
        }

        public async Task<EstoqueSeparacao> ConsultarEstoqueSeparacao(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await CarregamentoRepository.ConsultarEstoqueSeparacao(cdEmpresa, cdFilial, cdBarraPalete);
        }

        public async Task EnderecarEstoqueSeparacaoDoca(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdUsuario, string cdPrograma)
        {
            // A pallet with no separation record stops here, before any position is read or
            // changed.
            var separacao = await CarregamentoRepository.ConsultarEstoqueSeparacao(cdEmpresa, cdFilial, cdBarraPalete);
            if (separacao == null)
            {
                throw new JALBEREXException("Palete não está em separação.");
            }
            // The dock position is looked up by position type for the branch; it does not come
            // from the order or from the caller.
            var cdPosicao = await EnderecoRepository.RetornarPosicaoPorTipo(cdEmpresa, cdFilial, (int)TipoPosicaoEnum.Doca);
            await PaleteBusiness.AtualizarPosicaoFisica(cdEmpresa, cdFilial, cdBarraPalete, null, cdPosicao, null, 1, cdUsuario);
        }

        public async Task<int> RetornarQtdPaleteEmbarcado(int cdEmpresa, int cdFilial, int cdOrdemCgt)
        {
            return await CarregamentoRepository.RetornarQtdPaleteEmbarcado(cdEmpresa, cdFilial, cdOrdemCgt);
        }

        public async Task ValidarLimiteDeEmbarque(int cdEmpresa, int cdFilial, int cdOrdemCgt, int qtCarregada)
        {
            // The loaded count is queried only when the limit is above 0, because && skips it
            // otherwise.
            var limite = await CarregamentoRepository.RetornarLimitePaleteEmbarque(cdOrdemCgt);
            // A limit of 0 means the order has none; qtCarregada is what is about to be loaded.
            if (limite > 0 && await CarregamentoRepository.RetornarQtdPaleteEmbarcado(cdEmpresa, cdFilial, cdOrdemCgt) + qtCarregada > limite)
            {
                // Example: limit 20 with 18 already loaded; loading 2 gives 20 and passes, loading
                // 3 gives 21 and throws.
                throw new JALBEREXException("Limite de " + limite + " paletes para embarque da ordem atingido.");
            }
        }

        public async Task<Result<List<Reserva>>> ValidarReserva(Palete palete, int cdOrdemCgt, int? cdItemOrdemCgt, int? nrSequenciaCgt, bool idOrdemComReserva, bool idValidarEnderecoReserva)
        {
            // Every reservation of the pallet is read, whatever its order; daOrdem keeps the ones
            // of this order, narrowed by item and by delivery sequence only when those are given.
            var reservas = await ReservaRepository.Listar(null, null, palete.Codigo);
            var daOrdem = reservas.FindAll(x => x.CdOrdemCgt == cdOrdemCgt && (!cdItemOrdemCgt.HasValue || x.CdItemOrdemCgt == cdItemOrdemCgt) && (!nrSequenciaCgt.HasValue || x.NrSequenciaCgt == nrSequenciaCgt));
            // The checks run in this order and the first one that matches answers. A pallet
            // reserved only for other orders is refused outright, with no action for the screen.
            if (reservas.Count > 0 && daOrdem.Count == 0)
            {
                return new ErrorResult<List<Reserva>>("Palete reservado para outra ordem.");
            }
            // Reached only when the pallet has no reservation at all; the answer carries the empty
            // daOrdem with the confirmation action.
            if (idOrdemComReserva && daOrdem.Count == 0)
            {
                // The operator may still load an unreserved pallet on an order that works with reservations.
                return new ErrorResult<List<Reserva>>("Palete sem reserva para a ordem " + cdOrdemCgt + ". Confirma o embarque?") { Action = AcaoRetornoEnum.ConfirmacaoOrdemCarregamento, Data = daOrdem };
            }
            // A pallet reserved only in part is split by picking before loading.
            var qtReservada = daOrdem.Sum(x => x.QtVolume);
            // Example: reservations of this order for 3 and 2 volumes sum to 5; a pallet with 8
            // entries in Itens gives 5 < 8, so the picking action is answered with those
            // reservations. A null Itens counts as 0 and skips this check.
            var qtPalete = palete.Itens?.Count ?? 0;
            if (daOrdem.Count > 0 && qtPalete > 0 && qtReservada < qtPalete)
            {
                return new ErrorResult<List<Reserva>>("Palete com " + qtReservada + " de " + qtPalete + " volumes reservados para a ordem.") { Action = AcaoRetornoEnum.PickingPorOrdemCarregamento, Data = daOrdem };
            }
            // The address check applies only to a reserved pallet, and only when the caller asks
            // for it.
            if (idValidarEnderecoReserva && daOrdem.Count > 0 && !palete.CdEstocagemPosicao.HasValue)
            {
                return new ErrorResult<List<Reserva>>("Palete reservado sem endereço.");
            }
            // Success carries no message and the order's reservations, an empty list for an
            // unreserved pallet on an order that works without reservations.
            return new SuccessResult<List<Reserva>>(null, AcaoRetornoEnum.Nenhuma, daOrdem);
        }

        public async Task ValidarEmbarqueControleLoteShipping(int cdEmpresa, int cdFilial, int cdItem, List<string> lstLoteInterno, List<string> lstShippingMark, int cdOrdemCgt)
        {
            // Awaited one after the other: the shipping-mark check starts only once the lot check
            // has finished.
            await CarregamentoRepository.ValidarEmbarqueControleLote(cdEmpresa, cdFilial, cdItem, lstLoteInterno, cdOrdemCgt);
            await CarregamentoRepository.ValidarEmbarqueControleShipping(cdEmpresa, cdFilial, cdItem, lstShippingMark, cdOrdemCgt);
        }

        public async Task ValidarEmbarqueRemessaArmExp(ControleEstoque ce, ItemOrdemCarregamento itemCgt)
        {
            // The validation call is synchronous; since the method is async, anything it throws
            // goes onto the returned task and does not escape the call directly.
            PaleteBusiness.ValidarTransferenciaRemessaArmExp(ce.CdEmpresaOrigem, ce.CdFilialOrigem, ce.IdRemessaArmExp, ce.NrNFOrigem, ce.NrSerieOrigem,
                itemCgt.CdEmpresaOrigem, itemCgt.CdFilialOrigem, itemCgt.IdRemessaArmExp, itemCgt.CdNotaFiscal, itemCgt.CdSerieNota);
            await Task.CompletedTask;
        }

        public async Task EmbarqueDinamicoPalete(OrdemCarregamento ordem, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma, long? filtroTipoConferencia)
        {
            // The pallet and the line are looked up in the logged branch, but the load is sent
            // with the pallet's own company and branch.
            var filial = JALBEREXContext.Perfil.FilialLogada;
            // ValidarPalete runs before the line search, so an invalid pallet fails before the
            // order's lines are read.
            var palete = await PaleteBusiness.ValidarPalete(filial.CdEmpresa, filial.Codigo, cdBarraPalete, true);
            var item = await ItemDaOrdem(ordem, palete.CdItem, filtroTipoConferencia);
            await CarregamentoRepository.EmbarcarPalete(palete.CdEmpresa, palete.CdFilial, cdBarraPalete, ordem.CdOrdemCgt, item.CdItemOrdemCgt, cdUsuario, cdPrograma);
        }

        public async Task EmbarqueDinamicoCaixa(OrdemCarregamento ordem, string cdBarraVolume, string cdUsuario, string cdPrograma, int cdPlataforma, long? filtroTipoConferencia)
        {
            var filial = JALBEREXContext.Perfil.FilialLogada;
            var caixa = await EstoqueRepository.ObterEstoqueCaixa(filial.CdEmpresa, filial.Codigo, cdBarraVolume);
            // A barcode with no stock box throws here, before any order line is searched.
            if (caixa == null)
            {
                throw new JALBEREXException("Caixa não encontrada.");
            }
            var item = await ItemDaOrdem(ordem, caixa.CdItem, filtroTipoConferencia);
            await CarregamentoRepository.EmbarcarCaixa(caixa.CdEmpresa, caixa.CdFilial, cdBarraVolume, ordem.CdOrdemCgt, item.CdItemOrdemCgt, cdUsuario, cdPrograma);
        }

        public async Task<string> EmbarquePaleteVolumeFracionado(int cdEmpresa, int cdFilial, OrdemCarregamento ordemCgt, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma, List<ControleEstoque> volumes, long? FiltroTipoConferencia)
        {
            // The pallet is validated once and one order line is chosen for its product; every
            // listed volume is then loaded as a box on that line.
            var palete = await PaleteBusiness.ValidarPalete(cdEmpresa, cdFilial, cdBarraPalete, true);
            var item = await ItemDaOrdem(ordemCgt, palete.CdItem, FiltroTipoConferencia);
            foreach (var volume in volumes)
            {
                // Volumes are loaded one at a time; a failure stops the loop, and the volumes
                // already loaded are not undone here.
                await CarregamentoRepository.EmbarcarCaixa(cdEmpresa, cdFilial, volume.CdBarraVolume, ordemCgt.CdOrdemCgt, item.CdItemOrdemCgt, cdUsuario, cdPrograma);
            }
            // Example: three volumes of pallet P1 answer "3 volume(s) do palete P1 embarcado(s).";
            // an empty list loads nothing and reports 0.
            return volumes.Count + " volume(s) do palete " + cdBarraPalete + " embarcado(s).";
        }

        public async Task CancelarEmbarque(int cdEmpresa, int cdFilial, int idTipoCancelamento, SubItemOrdemCarregamento subItem, string cdUsuario, string cdPrograma, int cdPlataforma)
        {
            // The delivery chosen on the screen, when there is one, takes the place of the pallet's own.
            var cdItemOrdemCgt = subItem.CdItemOrdemCgtSelecionado != 0 ? subItem.CdItemOrdemCgtSelecionado : subItem.CdItemOrdemCgt;
            await CarregamentoRepository.CancelarEmbarque(cdEmpresa, cdFilial, idTipoCancelamento, subItem.CdBarraPalete, subItem.CdOrdemCgt, cdItemOrdemCgt, cdUsuario, cdPrograma);
        }

        public async Task<Palete> ValidarPaletizacaoCaixa(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await PaleteBusiness.ValidarPaletizacao(cdEmpresa, cdFilial, cdBarraPalete, null);
        }

        public async Task<Palete> CancelarEmbarqueComPaletizacao(int cdEmpresa, int cdFilial, List<CaixaOrdemCarregamento> listaCaixa, string cdUsuario, string cdBarraPaleteDestino, string cdPrograma, bool ordemComReserva, int cdPlataforma)
        {
            // With no destination barcode the pallet starts as null; otherwise the destination is
            // validated before any box is cancelled.
            Palete palete = string.IsNullOrEmpty(cdBarraPaleteDestino) ? null : await ValidarPaletizacaoCaixa(cdEmpresa, cdFilial, cdBarraPaleteDestino);
            foreach (var cx in listaCaixa)
            {
                // idTipoCancelamento 2: cancel a box.
                await CarregamentoRepository.CancelarEmbarque(cdEmpresa, cdFilial, 2, cx.CdBarraCaixa, cx.CdOrdemCgt, cx.CdItemOrdemCgt, cdUsuario, cdPrograma);
                // The stock box and its item are read after that box's cancel, and the box goes
                // onto the pallet returned by the step before, which in turn becomes the input for
                // the next box.
                var caixa = await EstoqueRepository.ObterEstoqueCaixa(cdEmpresa, cdFilial, cx.CdBarraCaixa);
                var item = await ItemRepository.Obter(cdEmpresa, cdFilial, caixa.CdItem, cdPlataforma);
                palete = await PaleteBusiness.PaletizarCaixa(palete, caixa, item, cdPlataforma, cdPrograma, cdUsuario);
                if (ordemComReserva)
                {
                    // With reservations on the order, the reservation is removed using the pallet
                    // that PaletizarCaixa returned, the box's validity date and the box's order.
                    await ReservaRepository.Excluir(cdEmpresa, cdFilial, palete.Codigo, caixa.DtOrigemValidade, cx.CdOrdemCgt, cdUsuario);
                }
            }
            // An empty box list cancels nothing and returns the validated destination, or null
            // when none was given.
            return palete;
        }

        public async Task CorrigirEmbarque(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdUsuario)
        {
            await CarregamentoRepository.CorrigirEmbarque(cdEmpresa, cdFilial, cdOrdemCgt, cdUsuario);
        }

        public async Task<string> ValidarPesoMaximoOrdem(int cdEmpresa, int cdFilial, long cdOrdemCgt)
        {
            // Unlike ValidarPesoAbertoRP, the repository's answer goes back to the caller instead
            // of being thrown.
            return await CarregamentoRepository.ValidarPesoMaximoOrdem(cdEmpresa, cdFilial, cdOrdemCgt);
        }

        public async Task ValidarPesoAbertoRP(int cdEmpresa, int cdFilial, long cdOrdemCgt)
        {
            var msg = await CarregamentoRepository.ValidarPesoAbertoRP(cdEmpresa, cdFilial, cdOrdemCgt);
            // The database function answers the reason for refusing, or nothing when it is valid.
            if (!string.IsNullOrEmpty(msg))
            {
                throw new JALBEREXException(msg);
            }
        }

        public async Task ValidarPesoAberto(int cdEmpresa, int cdFilial, long cdOrdemCgt)
        {
            await CarregamentoRepository.ValidarPesoAberto(cdEmpresa, cdFilial, cdOrdemCgt);
        }

        public async Task TransferirSeparacao(int cdEmpresa, int cdFilial, string cdBarraPaleteOrigem, string cdBarraVolume, DateTime dtInicioValidade, DateTime dtProducao, int cdTurno, string cdBarraPaleteDestino, int qtVolumeConferido, string cdUusuario)
        {
            await CarregamentoRepository.TransferirSeparacao(cdEmpresa, cdFilial, cdBarraPaleteOrigem, cdBarraVolume, dtInicioValidade, dtProducao, cdTurno, cdBarraPaleteDestino, qtVolumeConferido, cdUusuario);
        }

        public async Task ValidarEmbarqueLocalAnalise(List<ControleEstoque> lstCaixas)
        {
            // Boxes held for analysis cannot be loaded.
            var caixa = lstCaixas?.Find(x => x.CdGrupoTipoMotivoSequestro == (int)GrupoTipoMotivoSequestro.Analise);
            // A null list skips Find and the check passes; only the first box found in analysis is
            // named in the message.
            if (caixa != null)
            {
                throw new JALBEREXException("Caixa " + caixa.CdBarraVolume + " em análise não pode ser embarcada.");
            }
            await Task.CompletedTask;
        }

        public string CompararContainer(int cdEmpresa, int cdFilial, int cdOrdemCgt, string nrContainer)
        {
            // The only synchronous member: the repository's string answer is returned as is.
            return CarregamentoRepository.CompararContainer(cdEmpresa, cdFilial, cdOrdemCgt, nrContainer);
        }

        /// <summary>
        /// The order's delivery line for the product being loaded. The conference filter, when
        /// given, holds the value of the order's conference type (item, sales order, delivery
        /// sequence or loading priority) the line must have; a line with volume left is preferred.
        /// </summary>
        private async Task<ItemOrdemCarregamento> ItemDaOrdem(OrdemCarregamento ordem, int cdItem, long? filtroTipoConferencia)
        {
            // Only the lines still available on a loading-type listing are read, and of those only
            // the ones for this product are kept.
            var itens = (await CarregamentoRepository.ListarItem(ordem.CdOrdemCgt, (int)TipoOrdemEnum.Carregamento, null, null, true)).FindAll(x => x.CdItem == cdItem);
            if (filtroTipoConferencia.HasValue)
            {
                // The filter value is read according to the order's conference type; any other
                // type, conference by item included, leaves the lines unfiltered.
                switch (ordem.TipoConfEmbarque)
                {
                    case TipoConferenciaEmbarque.Pedido:
                        itens = itens.FindAll(x => x.CdPedidoVenda == filtroTipoConferencia.Value);
                        break;
                    case TipoConferenciaEmbarque.Entrega:
                        itens = itens.FindAll(x => x.NrSequenciaEntrega == filtroTipoConferencia.Value);
                        break;
                    case TipoConferenciaEmbarque.Pre_embarque:
                        itens = itens.FindAll(x => x.NrPrioridadeCgt == filtroTipoConferencia.Value);
                        break;
                }
            }
            // Example: two lines for the product, the first with 10 of 10 volumes done and the
            // second with 4 of 6, give the second; if both were full, the first would be taken.
            var item = itens.Find(x => x.QtVolume > x.QtVolumeRealizado) ?? itens.FirstOrDefault();
            if (item == null)
            {
                // Thrown when the product has no line on the order, or none that matches the
                // filter.
                throw new JALBEREXException("Item " + cdItem + " não previsto na ordem " + ordem.CdOrdemCgt + ".");
            }
            return item;
        }
    }
}
