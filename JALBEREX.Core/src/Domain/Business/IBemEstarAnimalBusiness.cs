/*
 * Declares an asynchronous contract that lists RecebimentoViagemAves records by company, branch, a
 * nullable trip code and nullable entry-time bounds. It also reads and saves a BeaDescarga for a
 * trip and checks an RFID string, returning a bool.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
namespace JALBEREX.Core.Domain.Business
{
    public interface IBemEstarAnimalBusiness
    {
        Task<List<RecebimentoViagemAves>> ListarViagemAves(int cdEmpresa, int cdFilial, int? CdViagem, DateTime? DtHoraEntradaInicio, DateTime? DtHoraEntradaFim);
        Task<BeaDescarga> ObterDescargaBea(RecebimentoViagemAves viagem);
        Task<bool> ValidaRFID(int cdEmpresa, int cdFilial, string cdRfid);
        Task SalvarBeaDescarga(BeaDescarga infoDescargaViagem);
    }
}
