/*
 * Reads and saves the animal-welfare unloading records of bird trips by forwarding each call to
 * the repository. It lists trips by an optional trip code and entry-time range, fetches a trip's
 * unloading record, checks an RFID code and saves a record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Animal-welfare records of bird trips; every member hands over to the repository.
    /// </summary>
    public class BemEstarAnimalBusiness : BaseBusiness, IBemEstarAnimalBusiness
    {
        private readonly IBemEstarAnimalRepository BemEstarAnimalRepository;

        public BemEstarAnimalBusiness(IBemEstarAnimalRepository bemEstarAnimalRepository)
        {
            this.BemEstarAnimalRepository = bemEstarAnimalRepository;
        }

        /// <summary>
        /// The trip code and both ends of the entry-time range are nullable and are passed on as
        /// given.
        /// </summary>
        public async Task<List<RecebimentoViagemAves>> ListarViagemAves(int cdEmpresa, int cdFilial, int? CdViagem, DateTime? DtHoraEntradaInicio, DateTime? DtHoraEntradaFim)
        {
            return await BemEstarAnimalRepository.ListarViagemAves(cdEmpresa, cdFilial, CdViagem, DtHoraEntradaInicio, DtHoraEntradaFim);
        }

        public async Task<BeaDescarga> ObterDescargaBea(RecebimentoViagemAves viagem)
        {
            return await BemEstarAnimalRepository.ObterDescargaBea(viagem);
        }

        /// <summary>
        /// Answers the repository's bool as is, with no error raised for an unknown code.
        /// </summary>
        public async Task<bool> ValidaRFID(int cdEmpresa, int cdFilial, string cdRfid)
        {
            return await BemEstarAnimalRepository.ValidaRFID(cdEmpresa, cdFilial, cdRfid);
        }

        public async Task SalvarBeaDescarga(BeaDescarga infoDescargaViagem)
        {
            await BemEstarAnimalRepository.SalvarBeaDescarga(infoDescargaViagem);
        }
    }
}
