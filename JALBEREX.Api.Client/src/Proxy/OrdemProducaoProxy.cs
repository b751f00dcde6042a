/*
 * Implements IOrdemProducaoService over the ordemproducao resource, reading one production order
 * by key or a filtered list. Both calls pass name and value pairs to GetAsync with no action name.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class OrdemProducaoProxy : ClientBase, IOrdemProducaoService
    {
        public OrdemProducaoProxy() : base(ClientConfig.BASEURL + "ordemproducao")
        {
        }

        /// <summary>
        /// The order number is a long, while company and branch are int.
        /// </summary>
        public async Task<OrdemProducao> Obter(int cdEmpresa, int cdFilial, long cdOrdemProducao)
        {
            return await this.GetAsync<OrdemProducao>(
                "cdEmpresa", cdEmpresa, 
                "cdFilial", cdFilial, 
                "cdOrdemProducao", cdOrdemProducao);
        }

        /// <summary>
        /// The date range, status, item and plant filters are all nullable and always passed, so
        /// unset filters reach GetAsync as null; the status enum is handed over as an enum value,
        /// and its text form is left to ClientBase.
        /// </summary>
        public async Task<List<OrdemProducao>> Listar(int cdEmpresa, int cdFilial, 
            DateTime? dtInicio, DateTime? dtFim, StatusOrdemProducaoEnum? status,
            int? cdItem, int? cdPlataFabril)
        {
            return await this.GetAsync<List<OrdemProducao>>(
                "cdEmpresa", cdEmpresa, 
                "cdFilial", cdFilial, 
                "dtInicio", dtInicio,
                "dtFim", dtFim,
                "status", status,
                "cdItem", cdItem,
                "cdPlataFabril", cdPlataFabril);
        }
    }
}
