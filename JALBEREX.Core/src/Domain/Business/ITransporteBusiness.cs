using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Vehicle blocking contract. RetornarBloqueioVeiculo returns only a flag, while
    /// ValidarBloqueioVeiculo returns the vehicle record.
    /// </summary>
    public interface ITransporteBusiness
    {

        /// <summary>
        /// Consulta se a operação do veículo no EPI foi bloqueada
        /// </summary>
        /// <param name="cdEmpresa">Empresa do EPI</param>
        /// <param name="cdFilial">Filial do EPI</param>
        /// <param name="cdPlaca">Placa do veículo a ser consultado</param>
        Task<bool> RetornarBloqueioVeiculo(int cdEmpresa, int cdFilial, string cdPlaca);

        /// <summary>
        /// Obtém o registro do Veículo a ser processado
        /// </summary>
        /// <param name="cdVeiculo">Código da placa do veículo</param>
        /// <param name="idPlacaDianteira">Identificador se pertence a placa dianteira</param>
        Task<Veiculo> ObterVeiculo(string cdVeiculo, bool idPlacaDianteira);

        /// <summary>
        /// Valida se o veículo está bloqueado pelo sistema para carregar
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da fillial</param>
        /// <param name="cdPlaca">Código do veículo a ser consultado</param>
        Task<Veiculo> ValidarBloqueioVeiculo(int cdEmpresa, int cdFilial, string cdPlaca);
    }
}
