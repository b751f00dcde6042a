/*
 * Declares asynchronous lookups: a supplier name by its number, one environment variable by code,
 * and the full list of environment variables.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public interface ICadastroService
    {
        Task<string> RetornarNomeFornecedor(int nrSif);
        Task<VariavelAmbiente> ConsultarVariavelAmbiente(long cdVariavel);
        Task<List<VariavelAmbiente>> ListarVariaveisAmbiente();
    }
}
