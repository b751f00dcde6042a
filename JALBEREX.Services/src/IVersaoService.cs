using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de versão.
    /// </summary>
    public interface IVersaoService
    {
        Task<Versao> ObterVersaoAtual(int idTipoVersao);
    }
}
