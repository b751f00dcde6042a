using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de modelo.
    /// </summary>
    public interface IModeloService
    {
        /// <summary>
        /// Insere o registro dentro de uma transação.
        /// </summary>
        /// <param name="cdPrograma">Código do programa.</param>
        /// <param name="cdUsuario">Código do usuário.</param>
        Task InserirComTransacao(string cdPrograma, string cdUsuario);
    }
}
