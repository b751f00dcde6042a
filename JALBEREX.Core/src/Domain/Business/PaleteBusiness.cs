/*
 * Builds and validates pallets of stock boxes. A pallet is created when the first box arrives, and
 * a box can come from existing stock or be produced from a temporary barcode through a stock
 * movement. The same steps also reverse palletizing, move boxes between pallets, reprint labels
 * and confirm boxes. Every entry point first runs the shared Validar* checks, which throw
 * JALBEREXException or return an ErrorResult, and then calls the repositories. The Palete object
 * passed between calls is updated in memory: PaletizarCaixa returns the same or a new instance,
 * and loops pass that result into the next iteration.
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
    /// Pallets: palletizing boxes and volumes, reversing it, moving boxes between pallets and the checks these steps share.
    /// </summary>
    public class PaleteBusiness : BaseBusiness, IPaleteBusiness
    {
        /// <summary>
        /// All dependencies are injected once in the constructor and kept read-only; the class
        /// holds no other state between calls.
        /// </summary>
        private readonly IPaleteRepository PaleteRepository;
        private readonly IEstoqueRepository EstoqueRepository;
        private readonly IMovimentoEstoqueRepository MovimentoEstoqueRepository;
        private readonly ICodigoBarraRepository CodigoBarraRepository;
        private readonly IItemRepository ItemRepository;
        private readonly IProducaoRepository ProducaoRepository;
        private readonly IReservaRepository ReservaRepository;
        private readonly IMotivoMovimentoRepository MotivoMovimentoRepository;
        /// <summary>
        /// Used only to print box labels in ImprimirCaixas.
        /// </summary>
        private readonly IImpressaoBusiness ImpressaoBusiness;

        public PaleteBusiness(IPaleteRepository paleteRepository, IEstoqueRepository estoqueRepository, IMovimentoEstoqueRepository movimentoEstoqueRepository, ICodigoBarraRepository codigoBarraRepository, IItemRepository itemRepository, IProducaoRepository producaoRepository, IReservaRepository reservaRepository, IMotivoMovimentoRepository motivoMovimentoRepository, IImpressaoBusiness impressaoBusiness)
        {
            this.PaleteRepository = paleteRepository;
            this.EstoqueRepository = estoqueRepository;
            this.MovimentoEstoqueRepository = movimentoEstoqueRepository;
            this.CodigoBarraRepository = codigoBarraRepository;
            this.ItemRepository = itemRepository;
            this.ProducaoRepository = producaoRepository;
            this.ReservaRepository = reservaRepository;
            this.MotivoMovimentoRepository = motivoMovimentoRepository;
            this.ImpressaoBusiness = impressaoBusiness;
        }

        public async Task Inserir(Palete palete)
        {
            await PaleteRepository.Inserir(palete);
        }

        public async Task Alterar(Palete palete)
        {
            await PaleteRepository.Alterar(palete);
        }

        public async Task<Palete> PaletizarCaixa(Palete palete, ControleEstoque caixa, Item item, int cdPlataforma, string cdPrograma, string cdUsuario)
        {
            // Validation comes first, so the box and item are checked before a new pallet can be
            // inserted. When palete is null, only the box and item are checked.
            await ValidarPaletizacaoCaixa(palete, caixa, item);
            if (palete == null)
            {
                // No pallet yet: the first box opens a new one with its own item and stock location.
                palete = new Palete()
                {
                    CdEmpresa = caixa.CdEmpresa,
                    CdFilial = caixa.CdFilial,
                    Codigo = await CodigoBarraRepository.GerarCBTemporario(caixa.CdEmpresa, caixa.CdFilial, (int)TipoCodigoBarraEnum.Palete, caixa.CdItem, 0, caixa.NrSIF),
                    CdItem = caixa.CdItem,
                    CdLocalEstoque = caixa.CdLocalEstoque,
                    CdSubLocalEstoque = caixa.CdSubLocalEstoque,
                    CdPlataforma = cdPlataforma,
                    CdUsuario = cdUsuario,
                    IdStatus = (int)StatusPaleteEnum.Aberto,
                    DtCriacao = DateTime.Now,
                    Itens = new List<ControleEstoque>()
                };
                // The pallet row is stored before the box is linked to it, which puts the new code
                // in place before the repository's PaletizarCaixa uses it.
                await PaleteRepository.Inserir(palete);
            }
            await PaleteRepository.PaletizarCaixa(palete.CdEmpresa, palete.CdFilial, palete.Codigo, caixa.CdBarraVolume, caixa.IdStatusVolume);
            // The in-memory box and pallet are updated to match the stored link, so a caller
            // reusing the returned pallet sees the box in Itens without reading it again.
            caixa.CdBarraPalete = palete.Codigo;
            if (palete.Itens == null)
            {
                palete.Itens = new List<ControleEstoque>();
            }
            palete.Itens.Add(caixa);
            return palete;
        }

        public async Task<Palete> ProduzirPaletizarCaixa(Palete palete, CodigoBarra cbTemporario)
        {
            // The temporary barcode becomes a stock box through a production movement, then is palletized.
            var motivo = await ObterMotivo(cbTemporario.CdEmpresa, cbTemporario.CdFilial, cbTemporario.CdPrograma, cbTemporario.CdItem, "P");
            var caixa = new ControleEstoque()
            {
                CdEmpresa = cbTemporario.CdEmpresa,
                CdFilial = cbTemporario.CdFilial,
                CdItem = cbTemporario.CdItem,
                CdBarraVolume = cbTemporario.CdBarraVolume,
                DtProducao = cbTemporario.DtProducao,
                DtInicioValidade = cbTemporario.DtInicioValidade,
                DtValidade = cbTemporario.DtValidade,
                CdTurno = cbTemporario.CdTurno,
                NrMarteloAbate = cbTemporario.IdMartelo,
                CdOrdemProducao = cbTemporario.CdOrdemProducao,
                QtPecasVolume = cbTemporario.QtPecasVolume,
                QtPesoLiquido = cbTemporario.QtPesoLiquido,
                QtPesoBruto = cbTemporario.QtPesoBruto,
                QtPesoProducao = cbTemporario.QtPesoProducao,
                NrLoteInterno = cbTemporario.NrLoteInterno,
                NrSIF = cbTemporario.NrSifTerminal,
                CdLocalEstoque = motivo.CdLocalEstoqueDestino,
                CdUsuario = cbTemporario.CdUsuario,
                IdStatusVolume = motivo.IdStatusVolume
            };
            // The movement is recorded before palletizing, and Movimentar also writes the reason
            // code onto the box. A null platform on the barcode is passed as null here but as 0 to
            // PaletizarCaixa.
            await Movimentar(caixa, motivo, cbTemporario.CdPrograma, cbTemporario.CdPlataforma, null);
            return await PaletizarCaixa(palete, caixa, cbTemporario.Item, cbTemporario.CdPlataforma ?? 0, cbTemporario.CdPrograma, cbTemporario.CdUsuario);
        }

        public async Task Fechar(Palete palete)
        {
            // Runs the open-pallet checks before the status changes. The status is set in memory
            // before Alterar, so the object already reads Fechado if the save throws.
            ValidarPaleteCompleto(palete);
            palete.IdStatus = (int)StatusPaleteEnum.Fechado;
            await PaleteRepository.Alterar(palete);
        }

        public async Task<Palete> ProduzirPaletizarVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao , int cdTurno, int qtVolume, decimal qtPesoProducao, string cdBarraPalete, Plataforma plataforma, string cdUsuario, string cdPrograma, string nrMartelo, int nrSIF , OrdemProducao ordemProducao, int? nrLoteProducao)
        {
            var item = await ItemRepository.Obter(cdEmpresa, cdFilial, cdItem, plataforma?.Codigo);
            // The item is checked before the pallet, so an unknown item fails even when a pallet
            // code is given.
            ValidarProducao(item);
            // With no pallet code, palete starts as null and the first box produced creates a new
            // pallet. With a code, that pallet must exist and be open.
            var palete = string.IsNullOrEmpty(cdBarraPalete) ? null : await ValidarPaletizacao(cdEmpresa, cdFilial, cdBarraPalete, cdPrograma);
            // Validity date, internal lot and standard weight are worked out once and shared by
            // every box in this call.
            var dtValidade = await ItemRepository.GerarDataValidade(cdEmpresa, cdFilial, cdItem, dtAbate, dtProducao);
            var nrLote = await ProducaoRepository.GerarLoteInterno(cdEmpresa, cdFilial, dtAbate, dtProducao, cdItem, cdTurno, nrMartelo, ordemProducao?.CdOrdemProducao, nrSIF, nrLoteProducao);
            // The item's standard weights for the given packaging weight go on every box.
            var peso = await ItemRepository.ObterPesoPadrao(cdEmpresa, cdFilial, cdItem, plataforma?.Codigo, qtPesoProducao);
            // Each pass creates a new temporary box barcode and passes the returned pallet into
            // the next pass. For example, qtVolume 3 with no pallet code creates the pallet on the
            // first box and adds two more. A qtVolume of 0 or less returns the starting pallet,
            // which may be null.
            for (int i = 0; i < qtVolume; i++)
            {
                var cb = new CodigoBarra()
                {
                    CdEmpresa = cdEmpresa,
                    CdFilial = cdFilial,
                    CdItem = cdItem,
                    CdBarraVolume = await CodigoBarraRepository.GerarCBTemporario(cdEmpresa, cdFilial, (int)TipoCodigoBarraEnum.Caixa, cdItem, 0, nrSIF),
                    DtInicioValidade = dtAbate,
                    DtProducao = dtProducao,
                    DtValidade = dtValidade,
                    CdTurno = cdTurno,
                    IdMartelo = nrMartelo,
                    CdOrdemProducao = ordemProducao?.CdOrdemProducao,
                    QtPesoProducao = peso?.QtPesoProducao ?? qtPesoProducao,
                    QtPesoLiquido = peso?.QtPesoLiquido ?? 0,
                    QtPesoBruto = peso?.QtPesoBruto ?? 0,
                    NrLoteInterno = nrLote,
                    NrLoteProducao = nrLoteProducao,
                    NrSifTerminal = nrSIF,
                    CdPlataforma = plataforma?.Codigo,
                    CdUsuario = cdUsuario,
                    CdPrograma = cdPrograma,
                    Item = item
                };
                palete = await ProduzirPaletizarCaixa(palete, cb);
            }
            return palete;
        }

        public async Task<Palete> PaletizarVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao , int cdTurno, int qtVolume, decimal? qtPeso, string cdBarraPalete, int cdPlataforma, string cdUsuario, string cdPrograma, string nrMartelo , int? cdOrdemProducao)
        {
            // The pallet must already exist and be open. The item is not checked here, but
            // PaletizarCaixa throws on a null item before the first box is linked.
            var palete = await ValidarPaletizacao(cdEmpresa, cdFilial, cdBarraPalete, cdPrograma);
            var item = await ItemRepository.Obter(cdEmpresa, cdFilial, cdItem, cdPlataforma);
            for (int i = 0; i < qtVolume; i++)
            {
                // Stock is read again on each pass. Passing qtVolume - i checks that the boxes
                // still needed fit the available count: with 3 requested, the passes check 3, then
                // 2, then 1.
                var caixa = await ValidarPaletizacaoVolume(cdEmpresa, cdFilial, cdItem, dtAbate, dtProducao, cdTurno, qtVolume - i, qtPeso, cdBarraPalete, cdOrdemProducao, cdPrograma);
                palete = await PaletizarCaixa(palete, caixa, item, cdPlataforma, cdPrograma, cdUsuario);
            }
            return palete;
        }

        public async Task EstornarPaletizacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int? cdMotivo, string cdUsuario, string dsObservacao, string cdPrograma, int cdPlataforma)
        {
            // Without a list of volumes, the whole pallet is reversed.
            await EstornarPaletizacao(cdEmpresa, cdFilial, cdBarraPalete, cdMotivo, cdUsuario, dsObservacao, cdPrograma, cdPlataforma, null);
        }

        public async Task EstornarPaletizacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int? cdMotivo, string cdUsuario, string dsObservacao, string cdPrograma, int cdPlataforma, List<string> volumes)
        {
            var palete = await ValidarPalete(cdEmpresa, cdFilial, cdBarraPalete, true);
            // Without a list every box of the pallet is reversed.
            var caixas = volumes == null ? palete.Itens : palete.Itens.FindAll(x => volumes.Contains(x.CdBarraVolume));
            if (caixas.Count == 0)
            {
                throw new JALBEREXException("Nenhuma caixa do palete para estornar.");
            }
            // Without a reason, no stock movement is written and the boxes are only removed from
            // the pallet. FinalizarValidacaoCaixasPalete relies on this when it removes excess
            // boxes.
            if (cdMotivo.HasValue)
            {
                // The reason is looked up for the pallet's item, and each box gets a movement
                // recorded under the calling user before the pallet link is removed.
                var motivo = await MotivoMovimentoRepository.Obter(cdMotivo.Value, cdEmpresa, cdFilial, palete.CdItem);
                if (motivo == null)
                {
                    throw new JALBEREXException("Motivo de movimento não encontrado.");
                }
                foreach (var caixa in caixas)
                {
                    caixa.CdUsuario = cdUsuario;
                    await Movimentar(caixa, motivo, cdPrograma, cdPlataforma, dsObservacao);
                }
            }
            // A full reversal calls the repository without a count. A partial one passes the
            // number of matched boxes, such as 2 out of a list of 5 codes of which only 2 are on
            // the pallet.
            if (volumes == null)
            {
                await PaleteRepository.ExcluirPaletizacaoOrdemProducao(cdEmpresa, cdFilial, cdBarraPalete);
            }
            else
            {
                await PaleteRepository.ExcluirPaletizacaoOrdemProducao(cdEmpresa, cdFilial, cdBarraPalete, caixas.Count);
            }
        }

        public async Task ImprimirCaixas(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdPlataforma, DateTime? dtOrigemValidade, int? qtCaixas, string programa, int? motivo, string usuario)
        {
            var palete = await ValidarPalete(cdEmpresa, cdFilial, cdBarraPalete, true);
            // Compares only the date part of the validity origin. With no date, every box on the
            // pallet is used.
            var caixas = dtOrigemValidade.HasValue ? palete.Itens.FindAll(x => x.DtOrigemValidade.Date == dtOrigemValidade.Value.Date) : palete.Itens;
            if (qtCaixas.HasValue)
            {
                // Take keeps the first boxes in pallet order. A count larger than the list prints
                // them all, and 0 prints none.
                caixas = caixas.Take(qtCaixas.Value).ToList();
            }
            foreach (var caixa in caixas)
            {
                await ImpressaoBusiness.ImprimirEtiqueta(caixa.CdBarraVolume, cdPlataforma, (Etiqueta)null);
            }
            // The reprint log lists exactly the boxes that were printed, after filtering and
            // limiting.
            await GravarLogReimpressaoCB(caixas, usuario, motivo, programa);
        }

        public async Task AtualizarPosicaoFisica(int cdEmpresa, int cdFilial, string cdBarraPalete, int? cdLocalEstocagem, int? cdPosicao, int? cdMotivo, int idTransferencia, string cdUsuario)
        {
            await PaleteRepository.AtualizarPosicaoFisica(cdEmpresa, cdFilial, cdBarraPalete, cdLocalEstocagem, cdPosicao, cdMotivo, idTransferencia, cdUsuario);
        }

        public async Task AtualizaObservacao(int cdEmpresa, int cdFilial, string cdBarraPalete, string dsObservacao, string cdUsuario)
        {
            await PaleteRepository.AtualizaObservacao(cdEmpresa, cdFilial, cdBarraPalete, dsObservacao, cdUsuario);
        }

        public async Task AgruparPaletePosicao(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdPosicao, string cdUsuario)
        {
            await PaleteRepository.AgruparPaletePosicao(cdEmpresa, cdFilial, cdBarraPalete, cdPosicao, cdUsuario);
        }

        public async Task InserirLogTransferenciaPalete(int cdEmpresa, int cdFilial, DateTime dtProducao, int cdItem, string cdBarraVolume, string cdUsuario, string cdBarraPaleteOrigem, string cdBarraPaleteDestino, int qtPecasVolume)
        {
            await PaleteRepository.InserirLogTransferenciaPalete(cdEmpresa, cdFilial, dtProducao, cdItem, cdBarraVolume, cdUsuario, cdBarraPaleteOrigem, cdBarraPaleteDestino, qtPecasVolume);
        }

        public async Task TransferirPaleteSubitemRecebimento(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdItemOrdemCgt, string cdBarraPaleteOrigem, string cdBarraPaleteDestino, string cdUsuario)
        {
            await PaleteRepository.TransferirPaleteSubitemRecebimento(cdEmpresa, cdFilial, cdOrdemCgt, cdItemOrdemCgt, cdBarraPaleteOrigem, cdBarraPaleteDestino, cdUsuario);
        }

        public async Task<Result<Palete>> TransferenciaEntrePaletes(int cdEmpresa, int cdFilial, string origem, string destino, string cdUsuario, List<ControleEstoque> Itens, bool gerarPalete, string cdPrograma, bool transferirReserva, int? cdOrdemCgt, int? cdItemOrdemCgt, int? sequenciaCgt, bool validarReserva, bool validarEnderecoReserva, bool substituirReserva, int? sqMovimento, int? cdMotivoSequestro)
        {
            // The origin must be valid and hold at least one box, or an exception is thrown before
            // any check on the destination.
            var paleteOrigem = await ValidarTransferenciaOrigem(cdEmpresa, cdFilial, origem);
            // The reserve check runs only when it is asked for and the reserves are neither moved
            // nor replaced. Any reserve listed for the origin barcode blocks the transfer.
            if (validarReserva && !transferirReserva && !substituirReserva && (await ReservaRepository.Listar(null, null, origem)).Count > 0)
            {
                return new ErrorResult<Palete>("Palete de origem possui reserva.");
            }
            Palete paleteDestino = null;
            if (!gerarPalete)
            {
                // An existing destination is checked without the capacity limit. With gerarPalete,
                // paleteDestino stays null and the first box creates it.
                paleteDestino = await ValidarTransferenciaDestino(cdEmpresa, cdFilial, destino, origem, false, cdMotivoSequestro);
            }
            // The item comes from the origin pallet and is used for every moved box.
            var item = await ItemRepository.Obter(cdEmpresa, cdFilial, paleteOrigem.CdItem, null);
            foreach (var caixa in Itens)
            {
                if (paleteDestino != null)
                {
                    // Itens grows as boxes are added, so each box is compared with the
                    // destination's earlier boxes and also with the ones moved before it. On a new
                    // pallet, the first box skips this check.
                    ValidarTransferenciaCertificado(caixa, paleteDestino.Itens ?? new List<ControleEstoque>());
                }
                // With gerarPalete the first box opens the destination pallet.
                var gerado = paleteDestino == null;
                paleteDestino = await PaletizarCaixa(paleteDestino, caixa, item, paleteOrigem.CdPlataforma ?? 0, cdPrograma, cdUsuario);
                // The seizure reason is saved only on a pallet created in this call; an existing
                // destination was checked for a matching reason earlier.
                if (gerado && cdMotivoSequestro.HasValue)
                {
                    paleteDestino.CdMotivoSequestro = cdMotivoSequestro;
                    await PaleteRepository.Alterar(paleteDestino);
                }
                await PaleteRepository.InserirLogTransferenciaPalete(cdEmpresa, cdFilial, caixa.DtProducao, caixa.CdItem, caixa.CdBarraVolume, cdUsuario, origem, paleteDestino.Codigo, caixa.QtPecasVolume);
                if (transferirReserva)
                {
                    // Reserves move one box at a time, using that box's validity origin and piece
                    // count.
                    await ReservaRepository.TransferirReservas(cdEmpresa, cdFilial, paleteDestino.Codigo, origem, caixa.DtOrigemValidade, caixa.QtPecasVolume, cdUsuario, cdOrdemCgt, cdItemOrdemCgt, sequenciaCgt);
                }
            }
            // Replacing reserves runs once, after all boxes have moved.
            if (substituirReserva && paleteDestino != null)
            {
                await ReservaRepository.SubstituirReservas(cdEmpresa, cdFilial, paleteDestino.Codigo, cdPrograma, cdUsuario);
            }
            // Only gerarPalete with an empty box list leaves the destination null. An existing
            // destination with no boxes still returns success.
            if (paleteDestino == null)
            {
                return new ErrorResult<Palete>("Nenhuma caixa informada para transferência.");
            }
            // The pallet is read again from the repository, so the result shows the stored state
            // and not the in-memory object.
            return new SuccessResult<Palete>("Transferência realizada com sucesso.", AcaoRetornoEnum.Nenhuma, await PaleteRepository.ObterPalete(cdEmpresa, cdFilial, paleteDestino.Codigo, true));
        }

        public async Task PaletizarCaixa(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdBarraVolume, int idStatusVolume)
        {
            await PaleteRepository.PaletizarCaixa(cdEmpresa, cdFilial, cdBarraPalete, cdBarraVolume, idStatusVolume);
        }

        public async Task GravarLogReimpressaoCB(List<ControleEstoque> CB, string usuario, int? motivoReimpressao, string programa)
        {
            // Writes one log row per box, in list order.
            foreach (var cb in CB)
            {
                await PaleteRepository.GravarLogReimpressaoCB(cb, usuario, motivoReimpressao, programa);
            }
        }

        public async Task<List<PaleteIncompleto>> ObterPaleteIncompleto(int cdEmpresa, int cdFilial, int? item, int? localestoque, string cdPalete)
        {
            return await PaleteRepository.ObterPaleteIncompleto(cdEmpresa, cdFilial, item, localestoque, cdPalete);
        }

        public async Task<Palete> ObterPalete(int cdEmpresa, int cdFilial, string cdPalete, bool idCarregarVolumes = true)
        {
            return await PaleteRepository.ObterPalete(cdEmpresa, cdFilial, cdPalete, idCarregarVolumes);
        }

        public async Task<List<Palete>> Listar(int cdEmpresa, int cdFilial, int idStatusPalete, int? cdPlataforma = null)
        {
            return await PaleteRepository.Listar(cdEmpresa, cdFilial, idStatusPalete, cdPlataforma);
        }

        public async Task<Result<ControleEstoque>> ConsultarItemPalete(int empresa, int filial, string codigoPalete, DateTime dataInicioValidade, DateTime dataProducao, int turno)
        {
            var palete = await PaleteRepository.ObterPalete(empresa, filial, codigoPalete, true);
            if (palete == null)
            {
                return new ErrorResult<ControleEstoque>("Palete não encontrado.");
            }
            // Dates are matched on their date part together with the shift, and the first matching
            // box is returned. A pallet with Itens null gives the same "not found" error as a
            // missing box.
            var caixa = palete.Itens?.Find(x => x.DtInicioValidade.Date == dataInicioValidade.Date && x.DtProducao.Date == dataProducao.Date && x.CdTurno == turno);
            if (caixa == null)
            {
                return new ErrorResult<ControleEstoque>("Item não encontrado no palete.");
            }
            return new SuccessResult<ControleEstoque>(null, AcaoRetornoEnum.Nenhuma, caixa);
        }

        public async Task<PaleteAgrupador> ObterPaleteAgrupador(int cdEmpresa, int cdFilial, string cdBarra)
        {
            return await PaleteRepository.ObterPaleteAgrupador(cdEmpresa, cdFilial, cdBarra);
        }

        public async Task<string> EncontraLocalEstoque(int intLocal, string strDomain)
        {
            return await PaleteRepository.EncontraLocalEstoque(intLocal, strDomain);
        }

        public async Task<Palete> ValidarPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, bool idCarregarVolumes = true)
        {
            var palete = await PaleteRepository.ObterPalete(cdEmpresa, cdFilial, cdBarraPalete, idCarregarVolumes);
            // Throws when the pallet is missing and returns it otherwise.
            ValidarPalete(palete);
            return palete;
        }

        public void ValidarPalete(Palete palete)
        {
            if (palete == null)
            {
                throw new JALBEREXException("Palete não encontrado.");
            }
            // A null status is read as 0. Only the cancelled, written-off and loaded statuses are
            // rejected, so open and closed pallets both pass.
            switch ((StatusPaleteEnum)(palete.IdStatus ?? 0))
            {
                case StatusPaleteEnum.Cancelado:
                    throw new JALBEREXException("Palete cancelado.");
                case StatusPaleteEnum.Baixado:
                    throw new JALBEREXException("Palete baixado.");
                case StatusPaleteEnum.Carregado:
                    throw new JALBEREXException("Palete carregado.");
            }
        }

        public void ValidarPaleteCompleto(Palete palete)
        {
            ValidarPalete(palete);
            // A pallet that is already closed cannot be closed again.
            if (palete.IdStatus == (int)StatusPaleteEnum.Fechado)
            {
                throw new JALBEREXException("Palete já está fechado.");
            }
            // A null Itens list passes; only a loaded, empty list is rejected.
            if (palete.Itens != null && palete.Itens.Count == 0)
            {
                throw new JALBEREXException("Palete sem caixas.");
            }
        }

        public async Task ValidarPaletizacaoCaixa(Palete palete, ControleEstoque caixa, Item item)
        {
            if (caixa == null)
            {
                throw new JALBEREXException("Caixa não encontrada.");
            }
            ValidarProducao(item);
            if (palete == null)
            {
                // When palete is null, a new pallet is about to be created, so there is nothing
                // more to compare.
                return;
            }
            ValidarPalete(palete);
            if (caixa.CdBarraPalete == palete.Codigo)
            {
                throw new JALBEREXException("Caixa já paletizada neste palete.");
            }
            // A pallet item of 0 accepts a box of any item.
            if (palete.CdItem != 0 && palete.CdItem != caixa.CdItem)
            {
                throw new JALBEREXException("Item da caixa diferente do item do palete.");
            }
            await Task.CompletedTask;
        }

        public void ValidarProducao(Item item)
        {
            if (item == null)
            {
                throw new JALBEREXException("Item não encontrado.");
            }
        }

        public async Task<ControleEstoque> ValidarPaletizacaoVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao , int cdTurno, int qtVolumes, decimal? qtPeso, string cdBarraPalete, int? cdOrdemProducao, string cdPrograma)
        {
            // The next box of the item in stock, not yet on a pallet, from the same production.
            var disponiveis = (await EstoqueRepository.ListarEstoqueVolume(cdEmpresa, cdFilial, cdItem))
                .FindAll(x => string.IsNullOrEmpty(x.CdBarraPalete) && x.DtProducao.Date == dtProducao.Date && x.CdTurno == cdTurno
                    && (!cdOrdemProducao.HasValue || x.CdOrdemProducao == cdOrdemProducao));
            if (disponiveis.Count == 0)
            {
                throw new JALBEREXException("Volume não encontrado em estoque para paletização.");
            }
            // For example, asking for 5 volumes when 3 are free throws and shows the 3.
            if (qtVolumes > disponiveis.Count)
            {
                throw new JALBEREXException("Quantidade de volumes maior que a disponível em estoque (" + disponiveis.Count + ").");
            }
            return disponiveis[0];
        }

        public async Task<Palete> ValidarPaletizacao(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdPrograma)
        {
            var palete = await ValidarPalete(cdEmpresa, cdFilial, cdBarraPalete, true);
            // Closed pallets pass ValidarPalete but are rejected here, because boxes can only be
            // added to an open pallet.
            if (palete.IdStatus != (int)StatusPaleteEnum.Aberto)
            {
                throw new JALBEREXException("Palete não está aberto.");
            }
            return palete;
        }

        public async Task<Palete> ValidarTransferenciaOrigem(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            var palete = await ValidarPalete(cdEmpresa, cdFilial, cdBarraPalete, true);
            if (palete.Itens == null || palete.Itens.Count == 0)
            {
                throw new JALBEREXException("Palete de origem sem caixas.");
            }
            return palete;
        }

        public async Task<Palete> ValidarTransferenciaDestino(int cdEmpresa, int cdFilial, string cdBarraPaleteDestino, string cdBarraPaleteOrigem , bool limitarQtde, int? cdMotivoSequestro)
        {
            // This string comparison runs before any lookup, so the same barcode fails without
            // reading from the repository.
            if (cdBarraPaleteDestino == cdBarraPaleteOrigem)
            {
                throw new JALBEREXException("Palete de destino igual ao palete de origem.");
            }
            var destino = await ValidarPalete(cdEmpresa, cdFilial, cdBarraPaleteDestino, true);
            // The origin is read without its volumes, because only its item is compared.
            var origem = await PaleteRepository.ObterPalete(cdEmpresa, cdFilial, cdBarraPaleteOrigem, false);
            // The item and seizure reason checks apply only when the destination already has
            // boxes; an empty destination accepts any origin.
            if (origem != null && destino.Itens?.Count > 0 && destino.CdItem != origem.CdItem)
            {
                throw new JALBEREXException("Palete de destino com item diferente do palete de origem.");
            }
            if (cdMotivoSequestro.HasValue && destino.Itens?.Count > 0 && destino.CdMotivoSequestro != cdMotivoSequestro)
            {
                throw new JALBEREXException("Palete de destino com motivo de sequestro diferente.");
            }
            if (limitarQtde)
            {
                var item = await ItemRepository.Obter(cdEmpresa, cdFilial, destino.CdItem, null);
                // A QtItemPalete of 0 or less means no limit. With a limit of 40, a destination
                // holding 40 boxes is full.
                if (item != null && item.QtItemPalete > 0 && (destino.Itens?.Count ?? 0) >= item.QtItemPalete)
                {
                    throw new JALBEREXException("Palete de destino completo.");
                }
            }
            return destino;
        }

        public void ValidarControleLoteMontagemPalete(Item item, List<ControleEstoque> listaDestino, string nrLoteInterno, string nrShippingMark)
        {
            // A box with an empty lot or shipping mark never conflicts, and an empty value passed
            // in skips that check. For example, lot "A" against boxes with "A" and "" passes.
            if (!string.IsNullOrEmpty(nrLoteInterno) && listaDestino.Any(x => !string.IsNullOrEmpty(x.NrLoteInterno) && x.NrLoteInterno != nrLoteInterno))
            {
                throw new JALBEREXException("Palete com lote interno diferente (" + nrLoteInterno + ").");
            }
            if (!string.IsNullOrEmpty(nrShippingMark) && listaDestino.Any(x => !string.IsNullOrEmpty(x.NrShippingMark) && x.NrShippingMark != nrShippingMark))
            {
                throw new JALBEREXException("Palete com shipping mark diferente (" + nrShippingMark + ").");
            }
        }

        public void ValidarTransferenciaCertificado(ControleEstoque origem, List<ControleEstoque> lstDestino)
        {
            // Compares the values directly, so two null certificates match. An empty destination
            // list always passes.
            if (lstDestino.Any(x => x.NrCertificadoCSN != origem.NrCertificadoCSN))
            {
                throw new JALBEREXException("Caixa com certificado diferente das caixas do palete de destino.");
            }
        }

        public Result<object> ValidarDataMontagemPalete(Item item, List<ControleEstoque> listaCE, DateTime? dtNova)
        {
            // A pallet holds a single validity start date; a null new date is accepted.
            if (dtNova.HasValue && listaCE.Any(x => x.DtInicioValidade.Date != dtNova.Value.Date))
            {
                return new ErrorResult<object>("Palete com data de início de validade diferente.");
            }
            return new SuccessResult<object>(null, AcaoRetornoEnum.Nenhuma, null);
        }

        public void ValidarTransferenciaRemessaArmExp(int empresaOrg, int filialOrg, int idRemessaArmExpOrg, long? notaFiscalOrg, string serieOrg, int empresaDest, int filialDest, int idRemessaArmExpDest, long? notaFiscalDest, string serieDest)
        {
            // Only boxes of a warehouse/export shipment are compared; two boxes outside any pass.
            if (idRemessaArmExpOrg == 0 && idRemessaArmExpDest == 0)
            {
                return;
            }
            // When only one side has a shipment, the ids differ and the boxes are rejected; for
            // example, origin 0 and destination 5 throws. Otherwise company, branch, shipment,
            // invoice and series must all be equal.
            if (empresaOrg != empresaDest || filialOrg != filialDest || idRemessaArmExpOrg != idRemessaArmExpDest
                || notaFiscalOrg != notaFiscalDest || serieOrg != serieDest)
            {
                throw new JALBEREXException("Caixas de remessas de armazenagem/exportação diferentes.");
            }
        }

        public async Task<ControleEstoque> ValidarCaixaPalete(Palete palete, string cdBarraVolume, Item item, ItemFaixa itemFaixa)
        {
            // Both palete and item must be non-null, because their fields are read without checks.
            var caixa = await EstoqueRepository.ObterEstoqueCaixa(palete.CdEmpresa, palete.CdFilial, cdBarraVolume);
            if (caixa == null)
            {
                throw new JALBEREXException("Caixa não encontrada.");
            }
            if (caixa.CdItem != item.Codigo)
            {
                throw new JALBEREXException("Item da caixa diferente do item do palete.");
            }
            // The weight range includes both ends: a net weight equal to the minimum or the
            // maximum is accepted. With no range, weight is not checked.
            if (itemFaixa != null && (caixa.QtPesoLiquido < itemFaixa.QtPesoMinimo || caixa.QtPesoLiquido > itemFaixa.QtPesoMaximo))
            {
                throw new JALBEREXException("Peso da caixa fora da faixa do item.");
            }
            return caixa;
        }

        public async Task<ControleEstoque> ValidarConferenciaRcb(Palete palete, string cdBarraVolume, OrdemCarregamento ordemCgt)
        {
            // A box of a transfer may still be only in the origin branch's stock.
            var caixa = await EstoqueRepository.ObterEstoqueCaixa(palete.CdEmpresa, palete.CdFilial, cdBarraVolume)
                ?? await EstoqueRepository.ObterEstoqueCaixaMatriz(ordemCgt.CdEmpresaOrg, ordemCgt.CdFilialOrg, cdBarraVolume);
            if (caixa == null)
            {
                throw new JALBEREXException("Caixa não encontrada.");
            }
            return caixa;
        }

        public async Task<Result<Palete>> FinalizarValidacaoCaixasPalete(int cdEmpresa, int cdFilial, string cdBarraPalete , List<ControleEstoque> lstConferido, int cdPlataforma, string cdUsuario, string cdPrograma, List<AcaoRetornoEnum> lstAcao)
        {
            var palete = await ValidarPalete(cdEmpresa, cdFilial, cdBarraPalete, true);
            // Boxes on the pallet that were not confirmed are an excess: the user is asked once, and the call
            // that carries the accepted action removes them from the pallet.
            var excedentes = palete.Itens.FindAll(x => !lstConferido.Any(c => c.CdBarraVolume == x.CdBarraVolume)).Select(x => x.CdBarraVolume).ToList();
            if (excedentes.Count > 0)
            {
                // First call: the error carries RemoverExcedenteOC as its action and nothing
                // changes. Calling again with that action in lstAcao removes the listed boxes.
                if (lstAcao == null || !lstAcao.Contains(AcaoRetornoEnum.RemoverExcedenteOC))
                {
                    return new ErrorResult<Palete>("Palete com " + excedentes.Count + " caixa(s) não conferida(s). Deseja removê-la(s) do palete?") { Action = AcaoRetornoEnum.RemoverExcedenteOC };
                }
                // No reason is passed, so the excess boxes leave the pallet without a stock
                // movement.
                await EstornarPaletizacao(cdEmpresa, cdFilial, cdBarraPalete, null, cdUsuario, null, cdPrograma, cdPlataforma, excedentes);
            }
            return new SuccessResult<Palete>("Processo realizado com sucesso.", AcaoRetornoEnum.Manter, await PaleteRepository.ObterPalete(cdEmpresa, cdFilial, cdBarraPalete, true));
        }

        /// <summary>
        /// The program's movement reason for the item with the given movement type.
        /// </summary>
        private async Task<IMotivoMovimento> ObterMotivo(int cdEmpresa, int cdFilial, string cdPrograma, int cdItem, string idTipoMovimentacao)
        {
            // If several reasons have the same movement type, the first one in the repository list
            // is used.
            var motivo = (await MotivoMovimentoRepository.ListarPorPrograma(cdEmpresa, cdFilial, cdPrograma, cdItem)).FirstOrDefault(x => x.IdTipoMovimentacao == idTipoMovimentacao);
            if (motivo == null)
            {
                throw new JALBEREXException("Motivo de movimento não parametrizado para o programa " + cdPrograma + ".");
            }
            return motivo;
        }

        private async Task Movimentar(ControleEstoque caixa, IMotivoMovimento motivo, string cdPrograma, int? cdPlataforma, string dsObservacao)
        {
            // Writes the reason code onto the caller's box object before recording it, so the box
            // carries the code after this call.
            caixa.CdMotivoMovimento = motivo.Codigo;
            await MovimentoEstoqueRepository.InserirMovimento(new MovimentoEstoque()
            {
                ControleEstoque = caixa,
                IdTipoMovimentacao = motivo.IdTipoMovimentacao,
                IdTipoMovimento = motivo.IdTipoMovimento,
                CdOperacao = motivo.CdOperacaoEstoque,
                DtEntrada = DateTime.Now,
                CdPlataforma = cdPlataforma,
                CdPrograma = cdPrograma,
                DsObservacao = dsObservacao
            });
        }
    }
}
