using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Serviço de remoting da composição de regra e painel de operação.
    /// </summary>
    public interface IPainelOperacaoRemotoService
    {
        /// <summary>
        /// Lista os painéis de operação por regra.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdRegra">Código da regra.</param>
        /// <returns>Os registros que atendem aos critérios da listagem.</returns>
        Task<List<PainelOperacaoDTO>> ListarPorRegra(int cdEmpresa, int cdFilial, int cdRegra);

        /// <summary>
        /// Insere uma ordem no painel de operação.
        /// </summary>
        /// <param name="painel">A ordem no painel.</param>
        /// <returns>O id da ordem.</returns>
        Task<long> Inserir(PainelOperacao painel);

        /// <summary>
        /// Atualiza o log de pesagem da ordem de descarga.
        /// </summary>
        /// <param name="painel">A ordem no painel.</param>
        Task Atualizar(PainelOperacao painel);

        /// <summary>
        /// Agenda a ordem no painel de operações.
        /// </summary>
        /// <param name="painel">Ordem no painel de operações.</param>
        Task<long> Agendar(PainelOperacao painel);

        /// <summary>
        /// Consulta a última pesagem final.
        /// </summary>
        /// <param name="painel">Ordem no painel de operações.</param>
        /// <returns>A última pesagem final caso tenha.</returns>
        Task<DateTime?> ConsultarPesagemFinal(PainelOperacao painel);

        /// <summary>
        /// Consulta a última baixa do container.
        /// </summary>
        /// <param name="painel">Ordem no painel de operações.</param>
        /// <returns>A última data de baixa de containeres gerada.</returns>
        Task<DateTime?> ConsultarBaixaContainer(PainelOperacao painel);

        /// <summary>
        /// Inativa a ordem no painel de operação.
        /// </summary>
        /// <param name="painel">Ordem no painel de operações.</param>
        Task Inativar(PainelOperacao painel);

        /// <summary>
        /// Move a ordem no painel entre as regras.
        /// </summary>
        /// <param name="painel">Ordem no painel de operação + regra destino.</param>
        Task MoverRegra(PainelOperacao painel);
    }
}
