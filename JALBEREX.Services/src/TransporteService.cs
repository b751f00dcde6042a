/*
 * Passes the vehicle-block check for a company, branch and plate straight to ITransporteBusiness
 * and returns its Veiculo unchanged.
 */
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Services
{
    /// <summary>
    /// Read-only vehicle check. It opens no transaction.
    /// </summary>
    public class TransporteService : BaseService, ITransporteService
    {
        /// <summary>
        /// Set once by the constructor from the injected business object. The unit of work goes to
        /// BaseService.
        /// </summary>
        private ITransporteBusiness TransporteBusiness;

        public TransporteService(IUnitOfWork unit, ITransporteBusiness transporteBusiness)
            : base(unit)
        {
            TransporteBusiness = transporteBusiness;
        }

        public async Task<Veiculo> ValidarBloqueioVeiculo(int cdEmpresa, int cdFilial, string cdPlaca)
        {
            return await TransporteBusiness.ValidarBloqueioVeiculo(cdEmpresa, cdFilial, cdPlaca);
        }
    }
}
