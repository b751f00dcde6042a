/*
 * Declares one asynchronous lookup of the current version for a version type.
 */
using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IVersaoRepository
    {
        Task<Versao> ObterVersaoAtual(int idTipoVersao);
    }
}
