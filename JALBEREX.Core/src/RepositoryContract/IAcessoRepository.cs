/*
 * Access log contract per user and type: Inserir returns a DateTime, and ObterUltimo returns a
 * nullable one.
 */
using System;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IAcessoRepository
    {
        Task<DateTime> Inserir(string cdUsuario, string idTipo);

        Task<DateTime?> ObterUltimo(string cdUsuario, string idTipo);
    }
}
