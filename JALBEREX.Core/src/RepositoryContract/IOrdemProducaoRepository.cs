/*
 * Declares asynchronous reads of production orders, their items and item positions, plus an insert
 * for item consumption.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IOrdemProducaoRepository
    {
        /// <summary>
        /// Obter takes the order code as long, while ListarItem and ListarPosicao take int.
        /// </summary>
        Task<OrdemProducao> Obter(int cdEmpresa, int cdFilial, long cdOrdemProducao);
        /// <summary>
        /// Every filter after company and branch is nullable, including the StatusOrdemProducaoEnum
        /// status.
        /// </summary>
        Task<List<OrdemProducao>> Listar(int cdEmpresa, int cdFilial, DateTime? dtInicio, DateTime? dtFim, StatusOrdemProducaoEnum? status, int? cdItem, int? cdPlantaFabril);
        Task<List<ItemOrdemProducao>> ListarItem(int cdEmpresa, int cdFilial, int cdOrdemProducao, string itemProducaoConsumo);
        Task<List<ItemOrdemProducaoPosicao>> ListarPosicao(int cdOrdemProducao, int sqItemOrdemProducao);
        Task InserirItemConsumo(ItemOrdemProducaoConsumo itemOPConsumo);
    }
}
