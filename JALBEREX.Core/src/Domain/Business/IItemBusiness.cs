/*
 * Declares item lookups: the item itself, its standard weight, its faixas, and an expiry date
 * computed from abate and production dates. It also offers a synchronous mean-weight check.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IItemBusiness
    {
        /// <summary>
        /// cdItem is long here but int in the other members, and cdPlataforma defaults to null.
        /// </summary>
        Task<Item> Obter(int cdEmpresa, int cdFilial, long cdItem, int? cdPlataforma = null);
        Task<ItemPeso> ObterPesoPadrao(int cdEmpresa, int cdFilial, int cdItem, int? cdPlataforma, decimal qtPesoProducao);
        Task<List<ItemFaixa>> ListarFaixaItem(int cdEmpresa, int cdFilial, int cdItem);
        Task<DateTime> GerarDataValidade(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao);
        /// <summary>
        /// Synchronous, and works on an Item already loaded plus a decimal net weight.
        /// </summary>
        bool ValidarPesoMedio(Item item, decimal qtPesoLiquido);
    }
}
