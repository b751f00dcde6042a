using System.Threading.Tasks;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service da automação da paletização.
    /// </summary>
    public interface IAutomacaoService
    {
        Task FecharPalete(PaleteAutomacao palete);

        Task ImprimirPalete(PaleteAutomacao palete);

        Task ProduzirPaletizar(int cdEmpresa, int cdFilial, string cdPrograma, string cdUsuario);
    }
}
