/*
 * Declares the asynchronous operations of a service for poultry trip receipts: listing trips by
 * company, branch, optional trip code and entry time range, getting and saving a trip's unload
 * record, and validating an RFID code.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public interface IBemEstarAnimalService
    {
        Task<List<RecebimentoViagemAves>> ListarViagemAves(int cdEmpresa, int cdFilial, int? CdViagem, DateTime? DtHoraEntradaInicio, DateTime? DtHoraEntradaFim);
        Task<BeaDescarga> ObterDescargaBea(RecebimentoViagemAves viagem);
        Task<bool> ValidaRFID(int cdEmpresa, int cdFilial, string cdRfid);
        Task SalvarBeaDescarga(BeaDescarga infoDescargaViagem);
    }
}
