/*
 * Declares an asynchronous contract for lookups: a name string for an nrSif, a SifAuxiliar matched
 * on four nullable keys, and one VariavelAmbiente by a long code or all of them.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
namespace JALBEREX.Core.Domain.Business
{
    public interface ICadastroBusiness
    {
        Task<string> RetornarNomeFornecedor(int nrSif);
        Task<SifAuxiliar> ConsultarSifAuxiliar(long? cdBase, int? cdEstab, int? nrSif, int? cdLocalEstoque);
        Task<VariavelAmbiente> ConsultarVariavelAmbiente(long cdVariavel);
        Task<List<VariavelAmbiente>> ListarVariaveisAmbiente();
    }
}
