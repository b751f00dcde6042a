/*
 * Declares ordem de produção operations: read by a long key, filtered listing, and consumption
 * recorded with usuario and programa.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IOrdemProducaoBusiness
    {
        Task<OrdemProducao> Obter(int cdEmpresa, int cdFilial, long cdOrdemProducao);
        /// <summary>
        /// Every filter after cdFilial is nullable, including the StatusOrdemProducaoEnum status.
        /// </summary>
        Task<List<OrdemProducao>> Listar(int cdEmpresa, int cdFilial, DateTime? dtInicio, DateTime? dtFim,
            StatusOrdemProducaoEnum? status, int? cdItem, int? cdPlantaFabril);

        Task Consumir(OrdemProducao ordemProducao, string cdUsuario, string cdPrograma);
    }
}
