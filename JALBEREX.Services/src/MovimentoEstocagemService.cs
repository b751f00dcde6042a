using JALBEREX.Core.Domain.Business;
using JALBEREX.Common;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Serviço de Movimento de Estocagem
    /// </summary>
    public class MovimentoEstocagemService : BaseService, IMovimentoEstocagemService
    {
        /// <summary>
        /// Holds the only dependency. Every call is forwarded to it.
        /// </summary>
        private readonly IMovimentoEstocagemBusiness MovimentoEstocagemBusiness;

        /// <summary>
        /// Inicializa serviço de Movimento de Estocagem
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="movimentoEstocagemBusiness"></param>
        public MovimentoEstocagemService(IUnitOfWork unit, IMovimentoEstocagemBusiness movimentoEstocagemBusiness) : base(unit)
        {                        
            this.MovimentoEstocagemBusiness = movimentoEstocagemBusiness;            
        }

        /// <summary>
        /// Busca o número de agendamento de um palete
        /// </summary>
        /// <param name="cdEmpresa">Código da Empresa</param>
        /// <param name="cdFilial">Código da Filial</param>
        /// <param name="cdBarraPalete">Código da Barra do Palete</param>
        /// <returns></returns>
        public async Task<string> RetornaAgendamentoPalete(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            // The schedule number comes back as a string exactly as the business layer returns it.
            return await this.MovimentoEstocagemBusiness.RetornaAgendamentoPalete(cdEmpresa, cdFilial, cdBarraPalete);
        }

        /// <summary>
        /// Efetua as atualizações no movimento  para o status "Finalizado"
        /// </summary>
        /// <param name="cdEmpresa">Código da Empresa</param>
        /// <param name="cdFilial">Código da Filial</param>
        /// <param name="sqMovimento">Código/Sequência do Movimento</param>
        /// <param name="idStatus">ID do Status de Estoque</param>
        /// <param name="cdUsuario">Código do Usuario</param>
        /// <param name="cdPrograma">Nome do Programa </param>
        /// <returns></returns>
        public async Task FinalizarMovimentacao(int cdEmpresa, int cdFilial, int sqMovimento, int idStatus, string cdUsuario, string cdPrograma)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                await this.MovimentoEstocagemBusiness.FinalizarMovimentacao(cdEmpresa, cdFilial, sqMovimento, idStatus, cdUsuario, cdPrograma);
                this.UnitOfWork.Commit();
            }
            catch (Exception)
            {
                this.UnitOfWork.Rollback();
                // A bare throw rethrows with the original stack trace after the rollback.
                throw;
            }
        }
    }
}
