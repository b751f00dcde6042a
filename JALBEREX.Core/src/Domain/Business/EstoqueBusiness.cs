/*
 * Serves stock queries by passing them to the stock repository, and carries out one operation of
 * its own: moving a pallet's volumes under a new movement reason. TransferirPalete loads the
 * pallet with its items and resolves the destination reason for the pallet's item. It then stamps
 * each chosen volume with that reason, the sequestration reason and the user, and writes one stock
 * movement per volume. Finally it reads the pallet again, so the caller receives the state after
 * the movements. If the pallet or the reason is not found, it ends early with an ErrorResult and
 * writes nothing.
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
    /// Stock lookups and the transfer of a pallet to another stock location.
    /// </summary>
    public class EstoqueBusiness : BaseBusiness, IEstoqueBusiness
    {
        private readonly IEstoqueRepository EstoqueRepository;
        private readonly IPaleteRepository PaleteRepository;
        private readonly IMotivoMovimentoRepository MotivoMovimentoRepository;
        private readonly IMovimentoEstoqueRepository MovimentoEstoqueRepository;

        public EstoqueBusiness(IEstoqueRepository estoqueRepository, IPaleteRepository paleteRepository, IMotivoMovimentoRepository motivoMovimentoRepository, IMovimentoEstoqueRepository movimentoEstoqueRepository)
        {
            this.EstoqueRepository = estoqueRepository;
            this.PaleteRepository = paleteRepository;
            this.MotivoMovimentoRepository = motivoMovimentoRepository;
            this.MovimentoEstoqueRepository = movimentoEstoqueRepository;
        }

        public async Task<ControleEstoque> ObterEstoqueCaixa(int cdEmpresa, int cdFilial, string cdBarraCaixa)
        {
            return await EstoqueRepository.ObterEstoqueCaixa(cdEmpresa, cdFilial, cdBarraCaixa);
        }

        public async Task<List<ControleEstoque>> ListarEstoqueVolume(int cdEmpresa, int cdFilial, int cdItem)
        {
            return await EstoqueRepository.ListarEstoqueVolume(cdEmpresa, cdFilial, cdItem);
        }

        public async Task<List<ControleEstoque>> ListarEstoqueDisponivelOrdemProducao(int cdEmpresa, int cdFilial, int? cdLocalEstoque, int? cdItem, int? cdOrdemProducao, int? cdDeposito)
        {
            // Only company, branch, location, item, production order and depot come from the
            // caller; the four filters between item and production order are always sent as null.
            return await EstoqueRepository.ListarEstoqueDisponivelOrdemProducao(cdEmpresa, cdFilial, cdLocalEstoque, cdItem, null, null, null, null, cdOrdemProducao, cdDeposito);
        }

        public async Task<ControleEstoque> ObterEstoqueCaixaMatriz(int cdEmpresaOrg, int cdFilialOrg, string cdBarraVolume)
        {
            return await EstoqueRepository.ObterEstoqueCaixaMatriz(cdEmpresaOrg, cdFilialOrg, cdBarraVolume);
        }

        public async Task<int> RetornaLocalEtqBloqCaixa(int cdEmpresa, int cdFilial, string cbCaixa)
        {
            return await EstoqueRepository.RetornaLocalEtqBloqCaixa(cdEmpresa, cdFilial, cbCaixa);
        }

        public async Task<Result<Palete>> TransferirPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdMotivoDestino, int? cdMotivoSequestro, string cdUsuario, string dsObservacao, string cdPrograma, List<ControleEstoque> lstVolumeBloq)
        {
            // The same call, with the same arguments, reloads the pallet at the end of the method.
            var palete = await PaleteRepository.ObterPalete(cdEmpresa, cdFilial, cdBarraPalete, true);
            if (palete == null)
            {
                return new ErrorResult<Palete>("Palete não encontrado.");
            }
            // The reason is looked up for the pallet's item, so a reason code valid for one item
            // can be missing for another and stop the transfer here.
            var motivo = await MotivoMovimentoRepository.Obter(cdMotivoDestino, cdEmpresa, cdFilial, palete.CdItem);
            if (motivo == null)
            {
                return new ErrorResult<Palete>("Motivo de movimento não encontrado.");
            }
            // Given blocked volumes limit the transfer to them; otherwise the whole pallet moves.
            var volumes = lstVolumeBloq != null && lstVolumeBloq.Count > 0
                ? palete.Itens.FindAll(x => lstVolumeBloq.Any(b => b.CdBarraVolume == x.CdBarraVolume))
                : palete.Itens;
            // Example: a pallet holding volumes A, B and C, with lstVolumeBloq naming only B,
            // writes one movement, for B. If no barcode in lstVolumeBloq matches, the loop runs
            // zero times and the method still reports success.
            foreach (var volume in volumes)
            {
                // These values are set on the stock record itself before it is attached to the
                // movement, so the movement carries the new reason, the sequestration reason (null
                // allowed) and the user.
                volume.CdMotivoMovimento = motivo.Codigo;
                volume.CdMotivoSequestro = cdMotivoSequestro;
                volume.CdUsuario = cdUsuario;
                // Movements are inserted one at a time and awaited in order. The movement types
                // and the stock operation come from the reason, and the entry time comes from the
                // local clock.
                await MovimentoEstoqueRepository.InserirMovimento(new MovimentoEstoque()
                {
                    ControleEstoque = volume,
                    IdTipoMovimentacao = motivo.IdTipoMovimentacao,
                    IdTipoMovimento = motivo.IdTipoMovimento,
                    CdOperacao = motivo.CdOperacaoEstoque,
                    DtEntrada = DateTime.Now,
                    DsObservacao = dsObservacao,
                    CdPrograma = cdPrograma
                });
            }
            // The pallet returned is read again after the inserts, not the copy changed in the
            // loop.
            return new SuccessResult<Palete>("Transferência realizada com sucesso.", AcaoRetornoEnum.Nenhuma, await PaleteRepository.ObterPalete(cdEmpresa, cdFilial, cdBarraPalete, true));
        }

        public async Task<bool> VerificarEstoqueUnificado(int cdEmpresa, int cdFilial)
        {
            return await EstoqueRepository.VerificarEstoqueUnificado(cdEmpresa, cdFilial);
        }

        public async Task RecuperarEstoqueMatriz(int cdEmpresaOrigem, int cdFilialOrigem, string cdBarra, int cdEmpresaDestino, int cdFilialDestino)
        {
            await EstoqueRepository.RecuperarEstoqueMatriz(cdEmpresaOrigem, cdFilialOrigem, cdBarra, cdEmpresaDestino, cdFilialDestino);
        }

        public async Task<List<EstoquePosicao>> ConsultarEstoquePosicao(int cdEmpresa, int cdFilial, int localEstocagem, int? rua, int? box, int? posicao)
        {
            return await EstoqueRepository.ConsultarEstoquePosicao(cdEmpresa, cdFilial, localEstocagem, rua, box, posicao);
        }

        public async Task<List<EstoquePosicao>> ConsultarPosicaoItem(int cdEmpresa, int cdFilial, int? cdItem, int? localEstocagem)
        {
            return await EstoqueRepository.ConsultarPosicaoItem(cdEmpresa, cdFilial, cdItem, localEstocagem);
        }

        public async Task<List<LocalEstoque>> ListarLocalEstoque(int cdEmpresa, int cdFilial)
        {
            return await EstoqueRepository.ListarLocalEstoque(cdEmpresa, cdFilial);
        }

        /// <summary>
        /// X is passed through unchanged, in the same position.
        /// </summary>
        public async Task<List<ControleEstoque>> ListarEstoqueConsolidado(int CdEmpresa, int CdFilial, int? CdItem, int X, int? CdOrdem, int CdLocalEstoque)
        {
            return await EstoqueRepository.ListarEstoqueConsolidado(CdEmpresa, CdFilial, CdItem, X, CdOrdem, CdLocalEstoque);
        }
    }
}
