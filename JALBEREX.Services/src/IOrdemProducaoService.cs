using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de ordem de produção.
    /// </summary>
    public interface IOrdemProducaoService
    {
        /// <summary>
        /// Obtém a ordem de produção.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdOrdemProducao">Código da ordem de produção.</param>
        /// <returns>A ordem de produção.</returns>
        Task<OrdemProducao> Obter(int cdEmpresa, int cdFilial, long cdOrdemProducao);

        /// <summary>
        /// Lista as ordens de produção pelos filtros.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="dtInicio">Período de data inicial.</param>
        /// <param name="dtFim">Período de data final.</param>
        /// <param name="status">Situação das ordens.</param>
        /// <param name="cdItem">Código do item.</param>
        /// <param name="cdPlantaFabril">Código da planta.</param>
        /// <returns>As ordens que atendem aos filtros.</returns>
        Task<List<OrdemProducao>> Listar(int cdEmpresa, int cdFilial, DateTime? dtInicio, DateTime? dtFim, StatusOrdemProducaoEnum? status,
            int? cdItem, int? cdPlantaFabril = null);
    }
}
