/*
 * Contract for fetching the current Versao for an integer version-type id.
 */
using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IVersaoBusiness
    {
        Task<Versao> ObterVersaoAtual(int idTipoVersao);
    }
}
