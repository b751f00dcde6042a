/*
 * Forwards item lookups and shelf-life date calculation to the item business object, with no
 * transaction handling.
 */
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Common;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public class ItemService : BaseService, IItemService
    {
        /// <summary>
        /// Assigned only in the constructor.
        /// </summary>
        private IItemBusiness ItemBusiness;

        public ItemService(IUnitOfWork unit, IItemBusiness itemBusiness) : base(unit)
        {
            this.ItemBusiness = itemBusiness;
        }

        /// <summary>
        /// The expiry date is computed by the business layer from the item and both the slaughter
        /// and production dates. No rule is applied here.
        /// </summary>
        public async Task<DateTime> GerarDataValidade(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao)
        {
            return await this.ItemBusiness.GerarDataValidade(cdEmpresa, cdFilial, cdItem, dtAbate, dtProducao);
        }

        /// <summary>
        /// cdItem is a long and cdPlataforma defaults to null. Both are forwarded unchanged, so
        /// callers may omit the platform.
        /// </summary>
        public async Task<Item> Obter(int cdEmpresa, int cdFilial, long cdItem, int? cdPlataforma = null)
        {
            return await this.ItemBusiness.Obter(cdEmpresa, cdFilial, cdItem, cdPlataforma);
        }
    }
}
