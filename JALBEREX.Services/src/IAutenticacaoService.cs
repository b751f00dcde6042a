using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;
using JALBEREX.Client;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de autenticação.
    /// </summary>
    public interface IAutenticacaoService
    {
        Task<TokenResponse> Login(Login login);
    }
}
