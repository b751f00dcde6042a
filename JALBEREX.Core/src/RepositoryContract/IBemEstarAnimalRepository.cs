/*
 * Declares an asynchronous contract with a list read, a single read, a bool check on an RFID
 * string and two saves. The RecebimentoViagemAves type returned by ListarViagemAves is the
 * argument ObterDescargaBea takes.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IBemEstarAnimalRepository
    {
        /// <summary>
        /// CdViagem and both entry-time bounds are nullable, so callers may pass null for any of
        /// them.
        /// </summary>
        Task<List<RecebimentoViagemAves>> ListarViagemAves(int cdEmpresa, int cdFilial, int? CdViagem, DateTime? DtHoraEntradaInicio, DateTime? DtHoraEntradaFim);
        Task<BeaDescarga> ObterDescargaBea(RecebimentoViagemAves viagem);
        Task<bool> ValidaRFID(int cdEmpresa, int cdFilial, string cdRfid);
        Task SalvarBeaDescarga(BeaDescarga infoDescargaViagem);
        Task SalvarBeaDescargaRFID(BeaDescargaRFID infoDescargaViagem);
    }
}
