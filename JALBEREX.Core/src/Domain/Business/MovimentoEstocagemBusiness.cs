/*
 * Handles storage movements such as separations and transfers through the storage movement
 * repository. Listing takes a long set of optional filters and passes them straight through.
 * ValidarSeparacaoAtiva reuses that listing with only the sequence set, and throws when it finds
 * nothing. The two finish members close either a single movement by its sequence or a whole group
 * by its code, with the given status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Storage movements (separation, transfers) and their completion.
    /// </summary>
    public class MovimentoEstocagemBusiness : BaseBusiness, IMovimentoEstocagemBusiness
    {
        private readonly IMovimentoEstocagemRepository MovimentoEstocagemRepository;

        public MovimentoEstocagemBusiness(IMovimentoEstocagemRepository movimentoEstocagemRepository)
        {
            this.MovimentoEstocagemRepository = movimentoEstocagemRepository;
        }

        public async Task<string> RetornaAgendamentoPalete(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await MovimentoEstocagemRepository.RetornaAgendamentoPalete(cdEmpresa, cdFilial, cdBarraPalete);
        }

        public async Task<IEnumerable<MovimentoEstocagem>> ListarMovimentacoes(int cdEmpresa, int cdFilial, int cdTipoMovimentacao, int idStatus, string cdUsuario, short rvType, int cdOrdemCgt, string local, string cdBarraPalete, int cdPosicao, string cdBarraAgrupador, int? contagem, int? camara, int? idTipoPosicao, string cdBarraPosicao, int? cdItem, DateTime? dtInicio, DateTime? dtFim, int? seqMovimento)
        {
            return await MovimentoEstocagemRepository.ListarMovimentacoes(cdEmpresa, cdFilial, cdTipoMovimentacao, idStatus, cdUsuario, rvType, cdOrdemCgt, local, cdBarraPalete, cdPosicao, cdBarraAgrupador, contagem, camara, idTipoPosicao, cdBarraPosicao, cdItem, dtInicio, dtFim, seqMovimento);
        }

        public async Task ValidarSeparacaoAtiva(int empresa, int filial, int seqMovimento)
        {
            // A separation is active while its movement is still listed as open (status 0) for the sequence.
            var movimentos = await MovimentoEstocagemRepository.ListarMovimentacoes(empresa, filial, 0, 0, null, 0, 0, null, null, 0, null, null, null, null, null, null, null, null, seqMovimento);
            // Every other filter is passed as 0 or null, so the sequence alone decides, and any
            // returned row counts as active.
            if (!movimentos.Any())
            {
                throw new JALBEREXException("Separação " + seqMovimento + " não está ativa.");
            }
        }

        public async Task AtualizarPalete(int cdEmpresa, int cdFilial, int sequencia, string cdBarraPalete, int qtVolumeRealizado, string cdPrograma, string cdUsuario)
        {
            await MovimentoEstocagemRepository.AtualizarPalete(cdEmpresa, cdFilial, sequencia, cdBarraPalete, qtVolumeRealizado, cdPrograma, cdUsuario);
        }

        /// <summary>
        /// This identifies the movement by a long sequence, while ValidarSeparacaoAtiva takes an
        /// int, so a sequence above the int range can be finished here but not validated there.
        /// </summary>
        public async Task FinalizarMovimentacao(int cdEmpresa, int cdFilial, long sqMovimento, int idStatus, string cdUsuario, string cdPrograma)
        {
            await MovimentoEstocagemRepository.FinalizarMovimentacao(cdEmpresa, cdFilial, sqMovimento, idStatus, cdUsuario, cdPrograma);
        }

        public async Task FinalizarGrupoMovimentacao(int cdEmpresa, int cdFilial, long cdGrupo, int idStatus, string cdUsuario, string cdPrograma)
        {
            await MovimentoEstocagemRepository.FinalizarGrupoMovimentacao(cdEmpresa, cdFilial, cdGrupo, idStatus, cdUsuario, cdPrograma);
        }
    }
}
