/*
 * Declares asynchronous lookups for a product item: its record, standard weight, weight ranges,
 * and a computed expiry date.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IItemRepository
    {
        /// <summary>
        /// The item code is long here, while the other members take int.
        /// </summary>
        Task<Item> Obter(int cdEmpresa, int cdFilial, long cdItem, int? cdPlataforma);
        Task<ItemPeso> ObterPesoPadrao(int cdEmpresa, int cdFilial, int cdItem, int? cdPlataforma, decimal qtPesoProducao);
        Task<List<ItemFaixa>> ListarFaixaItem(int cdEmpresa, int cdFilial, int cdItem);
        /// <summary>
        /// Derives the expiry date from both the slaughter date and the production date.
        /// </summary>
        Task<DateTime> GerarDataValidade(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao);
    }
}
