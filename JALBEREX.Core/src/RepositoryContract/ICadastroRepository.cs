/*
 * Declares three asynchronous lookups. Every parameter of ConsultarSifAuxiliar and
 * ListarVariaveisAmbiente is written in the long Nullable<T> form, so callers may pass null for
 * any of them.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface ICadastroRepository
    {
        Task<string> RetornarNomeFornecedor(int nrSif);
        Task<SifAuxiliar> ConsultarSifAuxiliar(Nullable<long> cdBase, Nullable<int> cdEstab, Nullable<int> nrSif, Nullable<int> cdLocalEstoque);
        Task<List<VariavelAmbiente>> ListarVariaveisAmbiente(Nullable<long> cdVariavel);
    }
}
