/*
 * Reads production orders, either one by company, branch and order code or a filtered list. Both
 * calls are passed straight to the business object with no transaction.
 */
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public class OrdemProducaoService : BaseService, IOrdemProducaoService
    {
        /// <summary>
        /// Only dependency besides the inherited unit of work, which this class does not use.
        /// </summary>
        private readonly IOrdemProducaoBusiness OrdemProducaoBusiness;

        public OrdemProducaoService(IUnitOfWork unit, IOrdemProducaoBusiness opBusiness) : base(unit)
        {                        
            this.OrdemProducaoBusiness = opBusiness;            
        }

        /// <summary>
        /// The order code is a long and is forwarded unchanged.
        /// </summary>
        public async Task<OrdemProducao> Obter(int cdEmpresa, int cdFilial, long cdOrdemProducao)
        {
            return await this.OrdemProducaoBusiness.Obter(cdEmpresa, cdFilial, cdOrdemProducao);
        }

        /// <summary>
        /// Dates, status, item and plant filters are all nullable and forwarded as given. The
        /// business layer decides whether a null filter means no restriction.
        /// </summary>
        public async Task<List<OrdemProducao>> Listar(int cdEmpresa, int cdFilial, DateTime? dtInicio, DateTime? dtFim, StatusOrdemProducaoEnum? status, int? cdItem, int? cdPlataFabril)
        {
            return await this.OrdemProducaoBusiness.Listar(cdEmpresa, cdFilial, dtInicio, dtFim, status, cdItem, cdPlataFabril);
        }        
    }
}
