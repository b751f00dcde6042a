/*
 * Passes SICK TDC readings, received as one JSON string, straight to the repository under a
 * company, branch and equipment code; nothing here parses, checks or reshapes the JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// SICK TDC readings.
    /// </summary>
    public class SickTdcBusiness : BaseBusiness, ISickTdcBusiness
    {
        private readonly ISickTdcRepository SickTdcRepository;

        public SickTdcBusiness(ISickTdcRepository sickTdcRepository)
        {
            this.SickTdcRepository = sickTdcRepository;
        }

        /// <summary>
        /// Repository exceptions reach the caller unchanged, and nothing is returned on success.
        /// </summary>
        public async Task InserirApontamentos(int cdEmpresa, int cdFilial, int cdEquipamento, string json)
        {
            await SickTdcRepository.InserirApontamentos(cdEmpresa, cdFilial, cdEquipamento, json);
        }
    }
}
