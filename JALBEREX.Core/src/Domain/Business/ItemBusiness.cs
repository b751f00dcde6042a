/*
 * Business layer for items that hands lookups of items, default weights, item ranges and validity
 * dates to an injected IItemRepository. It adds a not-found check on single-item lookup and an
 * in-memory weight-range check that needs no repository call.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public class ItemBusiness : BaseBusiness, IItemBusiness
    {
        /// <summary>
        /// Set only by the constructor; every async method here reads through it.
        /// </summary>
        IItemRepository ItemRepository;

        public ItemBusiness(IItemRepository itemRepository)
        {
            this.ItemRepository = itemRepository;
        }

        public async Task<Item> Obter(int cdEmpresa, int cdFilial, long cdItem, int? cdPlataforma)
        {
            var item = await ItemRepository.Obter(cdEmpresa, cdFilial, cdItem, cdPlataforma);

            // A missing item is raised as JALBEREXException rather than returned as null, so callers
            // never receive null from this method.
            if (item == null)
            {
                throw new JALBEREXException("Item não encontrado.");
            }

            return item;
        }

        public async Task<ItemPeso> ObterPesoPadrao(int cdEmpresa, int cdFilial, int cdItem, int? cdPlataforma, decimal qtPesoProducao)
        {
            // Unlike Obter, the repository result is passed through without a null check.
            return await ItemRepository.ObterPesoPadrao(cdEmpresa, cdFilial, cdItem, cdPlataforma, qtPesoProducao);
        }

        public async Task<List<ItemFaixa>> ListarFaixaItem(int cdEmpresa, int cdFilial, int cdItem)
        {
            return await ItemRepository.ListarFaixaItem(cdEmpresa, cdFilial, cdItem);
        }

        public async Task<DateTime> GerarDataValidade(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao)
        {
            return await ItemRepository.GerarDataValidade(cdEmpresa, cdFilial, cdItem, dtAbate, dtProducao);
        }

        /// <summary>
        /// Valida se o peso líquido está dentro da faixa mínima e máxima do item
        /// </summary>
        public bool ValidarPesoMedio(Item item, decimal qtPesoLiquido)
        {
            // Both bounds are inclusive and widened by the tolerances; e.g. QtMinimo 10,
            // QtToleranciaInferior 0.5, QtMaximo 12, QtToleranciaSuperior 0.3 accept 9.5 through
            // 12.3, so 12.31 fails.
            return qtPesoLiquido >= (item.QtMinimo - item.QtToleranciaInferior)
                && qtPesoLiquido <= (item.QtMaximo + item.QtToleranciaSuperior);
        }
    }
}
