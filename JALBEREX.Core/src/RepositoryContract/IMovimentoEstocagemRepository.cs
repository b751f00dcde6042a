/*
 * Declares the asynchronous contract for storage movements. It reads a pallet's scheduling, lists
 * movements under many filters, updates a pallet's realised volume count, and closes movements
 * either one at a time or by group. Program and user codes are passed on each write.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IMovimentoEstocagemRepository
    {
        Task<string> RetornaAgendamentoPalete(int cdEmpresa, int cdFilial, string cdBarraPalete);
        /// <summary>
        /// Seq movement, count, chamber, position type, item and the date range are nullable. All
        /// other filters are plain values or strings that the caller must supply.
        /// </summary>
        Task<IEnumerable<MovimentoEstocagem>> ListarMovimentacoes(int cdEmpresa, int cdFilial, int cdTipoMovimentacao, int idStatus, string cdUsuario, short rvType, int cdOrdemCgt, string local, string cdBarraPalete, int cdPosicao, string cdBarraAgrupador, int? contagem, int? camara, int? idTipoPosicao, string cdBarraPosicao, int? cdItem, DateTime? dtInicio, DateTime? dtFim, int? seqMovimento);
        Task AtualizarPalete(int cdEmpresa, int cdFilial, int sequencia, string cdBarraPalete, int qtVolumeRealizado, string cdPrograma, string cdUsuario);
        /// <summary>
        /// Closes one movement by its long sequence. FinalizarGrupoMovimentacao closes by a long
        /// group code instead, each with a target status.
        /// </summary>
        Task FinalizarMovimentacao(int cdEmpresa, int cdFilial, long sqMovimento, int idStatus, string cdUsuario, string cdPrograma);
        Task FinalizarGrupoMovimentacao(int cdEmpresa, int cdFilial, long cdGrupo, int idStatus, string cdUsuario, string cdPrograma);
    }
}
