/*
 * Declares the asynchronous contract for operations-panel entries. It lists entries by filter or
 * by rule, inserts, updates, schedules and deactivates them, and moves an entry or a whole order
 * to another rule.
 */
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IPainelOperacaoRepository
    {
        Task<List<PainelOperacao>> Listar(PainelOperacaoFiltro filtro);
        Task<List<PainelOperacaoDTO>> ListarPorRegra(int cdEmpresa, int cdFilial, int cdRegra);
        /// <summary>
        /// Inserir and Agendar both return a long, the entry sequence used by Inativar and
        /// MoverRegra.
        /// </summary>
        Task<long> Inserir(PainelOperacao painel);
        Task Atualizar(PainelOperacao painel);
        Task Inativar(int cdEmpresa, int cdFilial, long sqEntrada, string cdUsuario, string cdPrograma);
        Task<long> Agendar(PainelOperacao painel);
        /// <summary>
        /// These two queries return DateTime?, so null is a possible result for a panel entry.
        /// </summary>
        Task<System.DateTime?> ConsultarPesagemFinal(PainelOperacao painel);
        Task<System.DateTime?> ConsultarBaixaContainer(PainelOperacao painel);
        Task MoverRegra(long sqEntrada, int cdRegra, string cdUsuario, string cdPrograma);
        Task MoverRegraOrdem(long cdOrdemCgt, int cdRegra, string cdUsuario, string cdPrograma);
        /// <summary>
        /// Returns only a Task with no value.
        /// </summary>
        Task ValidarPosicaoEmbarque(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdOrdemCgt);
    }
}
