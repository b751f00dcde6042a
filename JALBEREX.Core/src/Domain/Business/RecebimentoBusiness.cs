/*
 * Runs the receiving flows for loading orders. Most methods pass straight to the receiving
 * repository. The composite flows chain repository writes with pallet work done through
 * IPaleteBusiness: purchase receipt, pallet and loose-box transfer receipt, returns, conference
 * finalization and whole-order cancellation. Each flow resolves what it needs first, such as the
 * movement reason and the destination pallet. It then writes the stock, reserves a storage
 * position for the resulting pallet and, where it returns one, reloads the pallet so the caller
 * sees the stored state. The class keeps no state beyond the four injected dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Receiving: order, item and box lookups, purchase and transfer receipts, returns, conference and cancellation.
    /// </summary>
    public class RecebimentoBusiness : BaseBusiness, IRecebimentoBusiness
    {
        /// <summary>
        /// Injected once in the constructor and never reassigned; these four collaborators are the
        /// only state the class holds.
        /// </summary>
        private readonly IRecebimentoRepository RecebimentoRepository;
        private readonly IPaleteBusiness PaleteBusiness;
        private readonly IMotivoMovimentoRepository MotivoMovimentoRepository;
        private readonly ICodigoBarraRepository CodigoBarraRepository;

        public RecebimentoBusiness(IRecebimentoRepository recebimentoRepository, IPaleteBusiness paleteBusiness, IMotivoMovimentoRepository motivoMovimentoRepository, ICodigoBarraRepository codigoBarraRepository)
        {
            this.RecebimentoRepository = recebimentoRepository;
            this.PaleteBusiness = paleteBusiness;
            this.MotivoMovimentoRepository = motivoMovimentoRepository;
            this.CodigoBarraRepository = codigoBarraRepository;
        }

        public async Task<OrdemCarregamento> ObterOrdem(int cdEmpresa, int cdFilial, int cdOrdemCgt)
        {
            // Passes dock 0 and keeps only the first row returned. A missing order becomes a
            // JALBEREXException instead of a null, so callers of ObterOrdem never need a null
            // check.
            var ordem = (await RecebimentoRepository.Listar(cdEmpresa, cdFilial, cdOrdemCgt, 0)).FirstOrDefault();
            if (ordem == null)
            {
                throw new JALBEREXException("Ordem " + cdOrdemCgt + " não encontrada.");
            }
            return ordem;
        }

        public async Task<List<OrdemCarregamento>> Listar(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdDoca)
        {
            return await RecebimentoRepository.Listar(cdEmpresa, cdFilial, cdOrdemCgt, cdDoca);
        }

        public async Task<int> RetornaOrdemPendenteUsuario(string cdUsuario)
        {
            return await RecebimentoRepository.RetornaOrdemPendenteUsuario(cdUsuario);
        }

        public async Task<List<LocalEstoque>> ListarLocalEstoqueRecebimento(int cdEmpresa, int cdFilial)
        {
            return await RecebimentoRepository.ListarLocalEstoqueRecebimento(cdEmpresa, cdFilial);
        }

        public async Task<List<ItemOrdemCarregamento>> ListarItem(int? cdOrdemCgt, int idTipo, int? cdItemOrdemCgt, int? nrRegistroPortaria, bool idSomenteDisponivel)
        {
            return await RecebimentoRepository.ListarItem(cdOrdemCgt, idTipo, cdItemOrdemCgt, nrRegistroPortaria, idSomenteDisponivel);
        }

        public async Task<List<SubItemOrdemCarregamento>> ListarSubItem(int cdOrdemCgt, int cdItemOrdemCgt, string idStatus, int idTipo)
        {
            return await RecebimentoRepository.ListarSubItem(cdOrdemCgt, cdItemOrdemCgt, idStatus, idTipo);
        }

        public async Task<List<CaixaOrdemCarregamento>> ListarCaixa(int cdOrdemCgt, int cdItemOrdemCgt, int cdSubItemOrdemCgt, string idStatus, string cdBarraCaixa, string cdBarraPalete)
        {
            return await RecebimentoRepository.ListarCaixa(cdOrdemCgt, cdItemOrdemCgt, cdSubItemOrdemCgt, idStatus, cdBarraCaixa, cdBarraPalete);
        }

        /// <summary>
        /// Same query as the full overload with both barcode filters left null; the two-argument
        /// overload below also passes 0 for item and sub-item.
        /// </summary>
        public async Task<List<CaixaOrdemCarregamento>> ListarCaixa(int cdOrdemCgt, int cdItemOrdemCgt, int cdSubItemOrdemCgt, string idStatus)
        {
            return await RecebimentoRepository.ListarCaixa(cdOrdemCgt, cdItemOrdemCgt, cdSubItemOrdemCgt, idStatus, null, null);
        }

        public async Task<List<CaixaOrdemCarregamento>> ListarCaixa(int cdOrdemCgt, string idStatus)
        {
            return await RecebimentoRepository.ListarCaixa(cdOrdemCgt, 0, 0, idStatus, null, null);
        }

        public async Task ReservarPosicaoRecebimento(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdUsuario, string cdPrograma, int? cdLocalEstocagem, string cdBarraPalete, string cdBarraPaleteAgrupador)
        {
            await RecebimentoRepository.ReservarPosicaoRecebimento(cdEmpresa, cdFilial, cdOrdemCgt, cdUsuario, cdPrograma, cdLocalEstocagem, cdBarraPalete, cdBarraPaleteAgrupador);
        }

        public async Task<int> ConsultarMotivoSequestroCarregamentoOrigem(int cdOrdemCgt, int cdItem)
        {
            return await RecebimentoRepository.ConsultarMotivoSequestroCarregamentoOrigem(cdOrdemCgt, cdItem);
        }

        public async Task<string> RetornarUltimoPaleteInserido(int cdOrdemCgt, int cdItemOrdemCgt, int? cdSubItemOrdemCgt, TipoOrdemEnum tipoOrdem)
        {
            return await RecebimentoRepository.RetornarUltimoPaleteInserido(cdOrdemCgt, cdItemOrdemCgt, cdSubItemOrdemCgt, tipoOrdem);
        }

        public async Task<Result<SubItemOrdemCarregamento>> RetornaSubItemOrdemPorCB(int cdOrdemCgt, string cdBarraPalete, string status, int tipoOrdem)
        {
            // Goes through ListarSubItemOrdemPorCB with item 0, so the pallet is looked up across
            // every item of the order.
            var subItens = await ListarSubItemOrdemPorCB(cdOrdemCgt, 0, cdBarraPalete, status, tipoOrdem);
            // An unknown pallet comes back as an ErrorResult carrying a message, not as an
            // exception. If several sub-items share the barcode, only the first one is returned.
            if (subItens.Count == 0)
            {
                return new ErrorResult<SubItemOrdemCarregamento>("Palete " + cdBarraPalete + " não pertence à ordem " + cdOrdemCgt + ".");
            }
            return new SuccessResult<SubItemOrdemCarregamento>(null, AcaoRetornoEnum.Nenhuma, subItens[0]);
        }

        public async Task<Result<CaixaOrdemCarregamento>> RetornaCaixaOrdemPorCB(int cdOrdemCgt, string cdBarraVolume, string status, int tipoOrdem)
        {
            // Unlike the pallet lookup, the box barcode is filtered by the repository query, and
            // only the first matching box is kept.
            var caixa = (await RecebimentoRepository.ListarCaixa(cdOrdemCgt, 0, 0, status, cdBarraVolume, null)).FirstOrDefault();
            if (caixa == null)
            {
                return new ErrorResult<CaixaOrdemCarregamento>("Caixa " + cdBarraVolume + " não pertence à ordem " + cdOrdemCgt + ".");
            }
            return new SuccessResult<CaixaOrdemCarregamento>(null, AcaoRetornoEnum.Nenhuma, caixa);
        }

        public async Task<int> ConsultarOrdemPaleteAssociado(string cdBarraPalete)
        {
            return await RecebimentoRepository.ConsultarOrdemPaleteAssociado(cdBarraPalete);
        }

        public async Task<int> ConsultarOrdemCaixaAssociada(string cdBarraVolume)
        {
            return await RecebimentoRepository.ConsultarOrdemCaixaAssociada(cdBarraVolume);
        }

        public async Task<List<SubItemOrdemCarregamento>> ListarSubItemOrdemPorCB(int cdOrdemCgt, int cdItemOrdemCgt, string cdBarraPalete, string status, int tipoOrdem)
        {
            // Item 0 lists the sub-items of every item of the order.
            return (await RecebimentoRepository.ListarSubItem(cdOrdemCgt, cdItemOrdemCgt, status, tipoOrdem)).FindAll(x => x.CdBarraPalete == cdBarraPalete);
        }

        public async Task<List<ControleEstoque>> ListarConferenciaFatoOC(int cdEmpresa, int cdFilial, int cdOrdemCgt)
        {
            return await RecebimentoRepository.ListarConferenciaFatoOC(cdEmpresa, cdFilial, cdOrdemCgt);
        }

        public async Task ValidarCsnRecebimento(int cdOrdemCgt)
        {
            await RecebimentoRepository.ValidarCsnRecebimento(cdOrdemCgt);
        }

        public async Task ValidarDevolucaoPalete(Palete palete, int cdOrdemCgt)
        {
            // The pallet checks in PaleteBusiness run before the order comparison, so an invalid
            // pallet fails for its own reason before any repository lookup.
            PaleteBusiness.ValidarPalete(palete);
            // The order linked to the pallet barcode must equal the return order exactly; any
            // other value, the repository's result for an unlinked pallet included, throws.
            if (await RecebimentoRepository.ConsultarOrdemPaleteAssociado(palete.Codigo) != cdOrdemCgt)
            {
                throw new JALBEREXException("Palete não pertence à ordem de devolução " + cdOrdemCgt + ".");
            }
        }

        public async Task ValidarDevolucaoCaixa(ControleEstoque caixaCE, int cdOrdemCgt)
        {
            // A null box is rejected before its barcode is read for the repository lookup.
            if (caixaCE == null)
            {
                throw new JALBEREXException("Caixa não encontrada.");
            }
            if (await RecebimentoRepository.ConsultarOrdemCaixaAssociada(caixaCE.CdBarraVolume) != cdOrdemCgt)
            {
                throw new JALBEREXException("Caixa não pertence à ordem de devolução " + cdOrdemCgt + ".");
            }
        }

        public async Task<Palete> ValidarPaletizacaoCaixa(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            // Passes null as the last argument of the pallet's palletization check.
            return await PaleteBusiness.ValidarPaletizacao(cdEmpresa, cdFilial, cdBarraPalete, null);
        }

        public async Task<Result<object>> ConferirRecebimento(int cdOrdemCgt)
        {
            // Only JALBEREXException is turned into a Question result; any other exception
            // propagates to the caller.
            try
            {
                await RecebimentoRepository.ConferirRecebimento(cdOrdemCgt);
            }
            catch (JALBEREXException ex)
            {
                // A difference found by the conference is a warning the user may accept, not an error.
                return new ErrorResult<object>(ex.Message) { Type = ResultTypeEnum.Question };
            }
            // On success no message or data is returned, only a result with no follow-up action.
            return new SuccessResult<object>(null, AcaoRetornoEnum.Nenhuma, null);
        }

        public async Task<string> RecebimentoRgPortariaCompra(int cdEmpresa, int cdFilial, int nrRegistroPortaria, int cdOrdemCgt, int cdItem, int nrSif, string cdBarra, List<SubItemOrdemCarregamento> lote, string dsObservacao, string cdUsuario, string cdPrograma, int? cdLocalEstoqueDestino, int compraDevolTrasnf, int? cdLocalEstocagem, string cdBarraPaleteAgrupador, int? cdMotivoSequestro)
        {
            // The reason is resolved once, before the loop, so a program with no configured reason
            // throws before any lot is inserted.
            var motivo = await MotivoRecebimento(cdEmpresa, cdFilial, cdPrograma, cdItem);
            // Every lot goes on one pallet: with no barcode given, the first receipt creates it and the
            // following ones use the pallet it created.
            var cdBarraPalete = cdBarra;
            foreach (var sub in lote)
            {
                // For each lot the tare is gross minus net weight. For example, gross 12.5 and net
                // 12.0 send 0.5. The volume is cast to int, so any fraction is dropped.
                await RecebimentoRepository.InserirRecebimentoCompra(cdEmpresa, cdFilial, cdOrdemCgt, sub.CdItemOrdemCgt, cdItem, nrSif, sub.DtProducao, sub.DtValidade,
                    (int)sub.QtVolume, sub.QtPesoBruto, sub.QtPesoBruto - sub.QtPesoLiquido, sub.QtPesoLiquido, dsObservacao, cdUsuario, sub.CdTurno,
                    motivo.Codigo, sub.NrLoteInterno, cdPrograma, cdBarraPalete, cdLocalEstoqueDestino, null, compraDevolTrasnf,
                    cdBarraPaleteAgrupador, cdMotivoSequestro, sub.NrLoteProducao);
                if (string.IsNullOrEmpty(cdBarraPalete))
                {
                    // The pallet is looked up by the item of the lot just inserted, with no
                    // sub-item, and the barcode found is used for every later lot and for the
                    // reservation.
                    cdBarraPalete = await RecebimentoRepository.RetornarUltimoPaleteInserido(cdOrdemCgt, sub.CdItemOrdemCgt, null, TipoOrdemEnum.Recebimento);
                }
            }
            // A reservation is made only for a positive location; null or 0 skips it. An empty lot
            // list inserts nothing but still returns cdBarra and may still reserve.
            if (cdLocalEstocagem.HasValue && cdLocalEstocagem.Value > 0)
            {
                await RecebimentoRepository.ReservarPosicaoRecebimento(cdEmpresa, cdFilial, cdOrdemCgt, cdUsuario, cdPrograma, cdLocalEstocagem, cdBarraPalete, cdBarraPaleteAgrupador);
            }
            return cdBarraPalete;
        }

        public async Task AtualizarCsnEstoque(int cdEmpresa, int cdFilial, string cdBarraPalete, long cdOrdemCgt)
        {
            await RecebimentoRepository.AtualizarCsnEstoque(cdEmpresa, cdFilial, cdBarraPalete, cdOrdemCgt);
        }

        public async Task CancelarRecebimentoCB(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdItemOrdemCgt, int cdSubItemOrdemCgt, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma)
        {
            // Passes 0 in the argument before the platform, as CancelarRecebimentoOrdem does for
            // each pallet.
            await RecebimentoRepository.CancelarRecebimentoItem(cdEmpresa, cdFilial, cdOrdemCgt, cdItemOrdemCgt, cdSubItemOrdemCgt, cdBarraPalete, cdUsuario, cdPrograma, 0, cdPlataforma);
        }

        public async Task RecuperarEstoqueMatriz(int cdEmpresaOrg, int cdFilialOrg, string cdBarra, int cdEmpresaDst, int cdFilialDst)
        {
            await RecebimentoRepository.RecuperarEstoqueMatriz(cdEmpresaOrg, cdFilialOrg, cdBarra, cdEmpresaDst, cdFilialDst);
        }

        public async Task CorrigirConversaoEstoque(Palete palete, int idControleCB)
        {
            await RecebimentoRepository.CorrigirConversaoEstoque(palete, idControleCB);
        }

        public async Task<Palete> ReceberPaleteTransferencia(Filial filial, OrdemCarregamento ordemCgt, Palete palete, string cdUsuario , string cdPrograma, int cdPlataforma, string dsObs, int idControleCB , int? cdLocalEstocagem, string cdPaleteAgrupador)
        {
            // Order matters: validate, correct the stock conversion, then receive the pallet into
            // its own stock location, so the receipt sees corrected stock.
            PaleteBusiness.ValidarPalete(palete);
            await RecebimentoRepository.CorrigirConversaoEstoque(palete, idControleCB);
            await RecebimentoRepository.ReceberTransferenciaPaleteMBS(palete, palete.CdLocalEstoque, cdUsuario);
            // The observation is written only when one was typed; a null or empty text leaves the
            // pallet's observation as it was.
            if (!string.IsNullOrEmpty(dsObs))
            {
                await PaleteBusiness.AtualizaObservacao(filial.CdEmpresa, filial.Codigo, palete.Codigo, dsObs, cdUsuario);
            }
            await RecebimentoRepository.ReservarPosicaoRecebimento(filial.CdEmpresa, filial.Codigo, ordemCgt.CdOrdemCgt, cdUsuario, cdPrograma, cdLocalEstocagem, palete.Codigo, cdPaleteAgrupador);
            // Reloaded through PaleteBusiness so the caller gets the pallet as stored after the
            // receipt and reservation, not the object passed in.
            return await PaleteBusiness.ObterPalete(filial.CdEmpresa, filial.Codigo, palete.Codigo);
        }

        public async Task<Palete> ReceberTransfCaixasAvulsas(int cdEmpresa, int cdFilial, int cdItem, int sifFornecedor, int registroPortaria, int cdOrdemCgt, List<CaixaOrdemCarregamento> listaCaixa, string cdUsuario, int cdLocalEstoque, Palete paleteDestino, string cdPrograma, int cdPlataforma, int? cdLocalEstocagem, string cdPaleteAgrupador)
        {
            // An empty or null list is rejected before a destination pallet can be created.
            if (listaCaixa == null || listaCaixa.Count == 0)
            {
                throw new JALBEREXException("Nenhuma caixa informada.");
            }
            paleteDestino = await GarantirPalete(cdEmpresa, cdFilial, cdItem, cdLocalEstoque, sifFornecedor, paleteDestino, cdUsuario, cdPlataforma);
            foreach (var caixa in listaCaixa)
            {
                // Each box is palletized onto the destination with status Liberado before the
                // pallet itself is received.
                await PaleteBusiness.PaletizarCaixa(cdEmpresa, cdFilial, paleteDestino.Codigo, caixa.CdBarraCaixa, (int)StatusEstoque.Liberado);
            }
            // The location is set on the pallet object because ReceberTransferenciaCaixaMBS takes
            // it from the pallet rather than as an argument.
            paleteDestino.CdLocalEstoque = cdLocalEstoque;
            await RecebimentoRepository.ReceberTransferenciaCaixaMBS(paleteDestino, cdUsuario);
            // Unlike the purchase receipt, the reservation is always requested here, even when
            // cdLocalEstocagem is null.
            await RecebimentoRepository.ReservarPosicaoRecebimento(cdEmpresa, cdFilial, cdOrdemCgt, cdUsuario, cdPrograma, cdLocalEstocagem, paleteDestino.Codigo, cdPaleteAgrupador);
            return await PaleteBusiness.ObterPalete(cdEmpresa, cdFilial, paleteDestino.Codigo);
        }

        public async Task<Palete> ReceberDevolucao(int cdEmpresa, int cdFilial, int cdItem, int sifFornecedor, int registroPortaria, int cdOrdemCgt, List<CaixaOrdemCarregamento> listaCaixa, string cdUsuario, int cdLocalEstoque, Palete paleteDestino, string cdPrograma, int cdPlataforma, int? cdLocalEstocagem, string cdPaleteAgrupador , int? cdMotivoSequestro)
        {
            // Without a box list the boxes of the pallet given are the ones returned.
            var caixas = listaCaixa != null && listaCaixa.Count > 0
                ? listaCaixa.Select(x => (x.CdBarraCaixa, x.CdItemOrdemCgt)).ToList()
                : (paleteDestino.Itens ?? new List<ControleEstoque>()).Select(x => (x.CdBarraVolume, x.CdItemOrdemCgt)).ToList();
            if (caixas.Count == 0)
            {
                throw new JALBEREXException("Nenhuma caixa informada.");
            }
            // The reason is resolved before the pallet is created, so a missing reason throws
            // before anything is written.
            var motivo = await MotivoRecebimento(cdEmpresa, cdFilial, cdPrograma, cdItem);
            paleteDestino = await GarantirPalete(cdEmpresa, cdFilial, cdItem, cdLocalEstoque, sifFornecedor, paleteDestino, cdUsuario, cdPlataforma);
            foreach (var (cdBarra, cdItemOrdemCgt) in caixas)
            {
                // Each box is first received as a return and then palletized onto the destination,
                // one box at a time in list order.
                await RecebimentoRepository.ReceberDevolucao(cdEmpresa, cdFilial, cdBarra, cdUsuario, cdItem, cdLocalEstoque, cdPrograma, cdOrdemCgt, cdItemOrdemCgt, motivo.Codigo, cdPlataforma, sifFornecedor, cdMotivoSequestro);
                await PaleteBusiness.PaletizarCaixa(cdEmpresa, cdFilial, paleteDestino.Codigo, cdBarra, (int)StatusEstoque.Liberado);
            }
            await RecebimentoRepository.ReservarPosicaoRecebimento(cdEmpresa, cdFilial, cdOrdemCgt, cdUsuario, cdPrograma, cdLocalEstocagem, paleteDestino.Codigo, cdPaleteAgrupador);
            return await PaleteBusiness.ObterPalete(cdEmpresa, cdFilial, paleteDestino.Codigo);
        }

        public async Task FinalizarConferenciaFato(Filial filial, OrdemCarregamento ordemCgt, string cdUsuario, string cdPrograma, int cdPlataforma, int? cdLocalEstocagem, string cdBarraPaleteAgrupador)
        {
            // The fact conference is made effective first, then the position is reserved with no
            // pallet barcode (only the grouper), and the conference is closed last.
            await RecebimentoRepository.EfetivarConferenciaFato(filial.CdEmpresa, filial.Codigo, ordemCgt.CdOrdemCgt);
            await RecebimentoRepository.ReservarPosicaoRecebimento(filial.CdEmpresa, filial.Codigo, ordemCgt.CdOrdemCgt, cdUsuario, cdPrograma, cdLocalEstocagem, null, cdBarraPaleteAgrupador);
            await RecebimentoRepository.FinalizarConferenciaRecebimento(ordemCgt.CdOrdemCgt, cdUsuario);
        }

        public async Task InserirConferenciaFato(List<ControleEstoque> caixasConferidas)
        {
            await RecebimentoRepository.InserirConferenciaFato(caixasConferidas);
        }

        public async Task ExcluirConferenciaFato(int cdEmpresa, int cdFilial, int cdItem, string palete, string cdBarraVolume, int cdOrdemCgt, int cdItemOrdemCgt)
        {
            await RecebimentoRepository.ExcluirConferenciaFato(cdEmpresa, cdFilial, cdItem, palete, cdBarraVolume, cdOrdemCgt, cdItemOrdemCgt);
        }

        public async Task FinalizarConferenciaRecebimento(int cdOrdemCgt, string cdUsuario)
        {
            await RecebimentoRepository.FinalizarConferenciaRecebimento(cdOrdemCgt, cdUsuario);
        }

        public async Task CancelarRecebimentoOrdem(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdUsuario, string cdPrograma, int cdPlataforma)
        {
            // Every received pallet of every item of the order is cancelled.
            foreach (var item in await RecebimentoRepository.ListarItem(cdOrdemCgt, (int)TipoOrdemEnum.Recebimento, null, null, false))
            {
                foreach (var sub in await RecebimentoRepository.ListarSubItem(cdOrdemCgt, item.CdItemOrdemCgt, null, (int)TipoOrdemEnum.Recebimento))
                {
                    // Each sub-item is cancelled with its own pallet barcode, one repository call
                    // per pallet.
                    await RecebimentoRepository.CancelarRecebimentoItem(cdEmpresa, cdFilial, cdOrdemCgt, item.CdItemOrdemCgt, sub.CdSubItemOrdemCgt, sub.CdBarraPalete, cdUsuario, cdPrograma, 0, cdPlataforma);
                }
            }
        }

        /// <summary>
        /// The receiving program's reason for the item: the first one that moves stock.
        /// </summary>
        private async Task<IMotivoMovimento> MotivoRecebimento(int cdEmpresa, int cdFilial, string cdPrograma, int cdItem)
        {
            var motivos = await MotivoMovimentoRepository.ListarPorPrograma(cdEmpresa, cdFilial, cdPrograma, cdItem);
            // For example, reasons [A moves 0, B moves 1] yield B, while [A moves 0] alone yields
            // A. An empty list yields null and throws below.
            var motivo = motivos.FirstOrDefault(x => x.IdMovimentaEstoque == 1) ?? motivos.FirstOrDefault();
            if (motivo == null)
            {
                throw new JALBEREXException("Motivo de recebimento não parametrizado para o programa " + cdPrograma + ".");
            }
            return motivo;
        }

        /// <summary>
        /// A destination pallet the screen has only just created (no barcode yet) is opened here,
        /// keeping what the screen filled in (grouper, temperatures, sequestration reason).
        /// </summary>
        private async Task<Palete> GarantirPalete(int cdEmpresa, int cdFilial, int cdItem, int cdLocalEstoque, int nrSif, Palete palete, string cdUsuario, int cdPlataforma)
        {
            // A pallet that already has a barcode is returned untouched, and none of its fields
            // are overwritten.
            if (!string.IsNullOrEmpty(palete.Codigo))
            {
                return palete;
            }
            // These assignments overwrite the caller's object, so the same instance, now opened
            // and coded, is what the caller gets back.
            palete.CdEmpresa = cdEmpresa;
            palete.CdFilial = cdFilial;
            palete.CdItem = cdItem;
            palete.CdLocalEstoque = cdLocalEstoque;
            palete.CdUsuario = cdUsuario;
            palete.CdPlataforma = cdPlataforma;
            palete.IdStatus = (int)StatusPaleteEnum.Aberto;
            // Creation time is taken from the local clock at the moment the pallet is opened.
            palete.DtCriacao = DateTime.Now;
            // The barcode is generated as a temporary pallet code for the item and SIF, and it
            // must exist before Inserir is called.
            palete.Codigo = await CodigoBarraRepository.GerarCBTemporario(cdEmpresa, cdFilial, (int)TipoCodigoBarraEnum.Palete, cdItem, 0, nrSif);
            await PaleteBusiness.Inserir(palete);
            return palete;
        }
    }
}
