using System;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Contract for recording and checking user accesses.
    /// </summary>
    public interface IAcessoBusiness
    {
        Task<DateTime> Inserir(string cdUsuario, string idTipo);

        Task<DateTime?> ObterUltimo(string cdUsuario, string idTipo);

        Task<bool> Validar(string cdUsuario, string idTipo, DateTime dtAcesso);
    }
}
