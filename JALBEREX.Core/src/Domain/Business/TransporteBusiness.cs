/*
 * Reads vehicles and their loading block through the repository. Two methods pass through
 * unchanged. ValidarBloqueioVeiculo chains both lookups into one check that either returns the
 * vehicle or throws a JALBEREXException carrying the message meant for the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Vehicles and their blocking for loading.
    /// </summary>
    public class TransporteBusiness : BaseBusiness, ITransporteBusiness
    {
        private readonly ITransporteRepository TransporteRepository;

        public TransporteBusiness(ITransporteRepository transporteRepository)
        {
            this.TransporteRepository = transporteRepository;
        }

        public async Task<bool> RetornarBloqueioVeiculo(int cdEmpresa, int cdFilial, string cdPlaca)
        {
            return await TransporteRepository.RetornarBloqueioVeiculo(cdEmpresa, cdFilial, cdPlaca);
        }

        public async Task<Veiculo> ObterVeiculo(string cdVeiculo, bool idPlacaDianteira)
        {
            return await TransporteRepository.ObterVeiculo(cdVeiculo, idPlacaDianteira);
        }

        /// <summary>
        /// Example: a plate that is not found throws the not-found message and the block query
        /// never runs; a found plate whose block flag comes back true throws the blocked message;
        /// otherwise the vehicle from the first lookup is returned. The two checks are two separate
        /// repository round trips.
        /// </summary>
        public async Task<Veiculo> ValidarBloqueioVeiculo(int cdEmpresa, int cdFilial, string cdPlaca)
        {
            var veiculo = await TransporteRepository.ObterVeiculo(cdPlaca, false);
            if (veiculo == null)
            {
                throw new JALBEREXException("Veículo não encontrado.");
            }
            if (await TransporteRepository.RetornarBloqueioVeiculo(cdEmpresa, cdFilial, cdPlaca))
            {
                throw new JALBEREXException("Veículo bloqueado para carregamento.");
            }
            return veiculo;
        }
    }
}
