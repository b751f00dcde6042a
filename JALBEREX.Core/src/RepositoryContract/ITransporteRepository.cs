/*
 * Declares asynchronous lookup of a vehicle and of a plate's block flag.
 */
using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface ITransporteRepository
    {
        /// <summary>
        /// The boolean says whether the code is read as a front plate.
        /// </summary>
        Task<Veiculo> ObterVeiculo(string cdVeiculo, bool idPlacaDianteira);

        Task<bool> RetornarBloqueioVeiculo(int cdEmpresa, int cdFilial, string cdPlaca);
    }
}
