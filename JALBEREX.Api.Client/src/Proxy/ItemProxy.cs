/*
 * Implements IItemService over the item resource, turning each method's arguments into name and
 * value pairs for ClientBase.GetAsync.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class ItemProxy : ClientBase, IItemService
    {
        public ItemProxy() : base(ClientConfig.BASEURL + "item")
        {
        }

        /// <summary>
        /// The expiry date is not computed locally; both dates go to the gerar_validade action and
        /// the DateTime it yields is returned.
        /// </summary>
        public async Task<DateTime> GerarDataValidade(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao)
        {
            return await this.GetAsync<DateTime>("gerar_validade", 
                "cdEmpresa", cdEmpresa,
                "cdFilial", cdFilial,
                "cdItem", cdItem,
                "dtAbate", dtAbate,
                "dtProducao", dtProducao);
        }

        /// <summary>
        /// No action name comes first, so the call starts straight with the name and value pairs;
        /// cdItem is a long here, and the optional platform code defaults to null.
        /// </summary>
        public async Task<Item> Obter(int cdEmpresa, int cdFilial, long cdItem, int? cdPlataforma = null)
        {
            return await this.GetAsync<Item>(
                "cdEmpresa", cdEmpresa,
                "cdFilial", cdFilial,
                "cdItem", cdItem,
                "cdPlataforma", cdPlataforma);
        }
    }
}
