/*
 * Declares storage movement operations. They look up a palete's agendamento, list movements
 * through a wide filter, validate an active separation, update a palete's volumes, and finalize a
 * single movement or a whole group with a status.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IMovimentoEstocagemBusiness
    {
        Task<string> RetornaAgendamentoPalete(int cdEmpresa, int cdFilial, string cdBarraPalete);
        /// <summary>
        /// Nineteen filters, where the int? and DateTime? ones can be left null while the rest are
        /// required. rvType is a short.
        /// </summary>
        Task<IEnumerable<MovimentoEstocagem>> ListarMovimentacoes(int cdEmpresa, int cdFilial, int cdTipoMovimentacao, int idStatus, string cdUsuario, short rvType, int cdOrdemCgt, string local, string cdBarraPalete, int cdPosicao, string cdBarraAgrupador, int? contagem, int? camara, int? idTipoPosicao, string cdBarraPosicao, int? cdItem, DateTime? dtInicio, DateTime? dtFim, int? seqMovimento);
        Task ValidarSeparacaoAtiva(int empresa, int filial, int seqMovimento);
        Task AtualizarPalete(int cdEmpresa, int cdFilial, int sequencia, string cdBarraPalete, int qtVolumeRealizado, string cdPrograma, string cdUsuario);
        /// <summary>
        /// The movement sequence is long here but int in ValidarSeparacaoAtiva and AtualizarPalete.
        /// </summary>
        Task FinalizarMovimentacao(int cdEmpresa, int cdFilial, long sqMovimento, int idStatus, string cdUsuario, string cdPrograma);
        Task FinalizarGrupoMovimentacao(int cdEmpresa, int cdFilial, long cdGrupo, int idStatus, string cdUsuario, string cdPrograma);
    }
}
