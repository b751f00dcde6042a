/*
 * Animal-welfare service for poultry trip receipts. Listing trips, fetching the unloading record
 * and checking an RFID code are forwarded straight to the business layer. Only SalvarBeaDescarga
 * runs inside a transaction, rolling back and rethrowing on any exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Services
{
    public class BemEstarAnimalService : BaseService, IBemEstarAnimalService
    {
        /// <summary>
        /// Despite its field name, this holds the animal-welfare business object that every method
        /// here calls.
        /// </summary>
        private readonly IBemEstarAnimalBusiness ViagemAvesBusiness;

        public BemEstarAnimalService(IUnitOfWork unit, IBemEstarAnimalBusiness business) : base(unit)
        {
            ViagemAvesBusiness = business;
        }

        /// <summary>
        /// The trip code and both entry date-time bounds are nullable filters, forwarded unchanged.
        /// </summary>
        public async Task<List<RecebimentoViagemAves>> ListarViagemAves(int cdEmpresa, int cdFilial, int? CdViagem, DateTime? DtHoraEntradaInicio, DateTime? DtHoraEntradaFim)
        {
            return await ViagemAvesBusiness.ListarViagemAves(cdEmpresa, cdFilial, CdViagem, DtHoraEntradaInicio, DtHoraEntradaFim);
        }

        public async Task<BeaDescarga> ObterDescargaBea(RecebimentoViagemAves viagem)
        {
            return await ViagemAvesBusiness.ObterDescargaBea(viagem);
        }

        public async Task<bool> ValidaRFID(int cdEmpresa, int cdFilial, string cdRfid)
        {
            return await ViagemAvesBusiness.ValidaRFID(cdEmpresa, cdFilial, cdRfid);
        }

        public async Task SalvarBeaDescarga(BeaDescarga infoDescargaViagem)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                await ViagemAvesBusiness.SalvarBeaDescarga(infoDescargaViagem);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }
    }
}
