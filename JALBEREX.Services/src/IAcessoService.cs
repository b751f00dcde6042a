using System;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service do controle de acesso do usuário.
    /// </summary>
    public interface IAcessoService
    {
        Task<DateTime> Inserir(string cdUsuario, string idTipo);

        Task<DateTime?> ObterUltimo(string cdUsuario, string idTipo);

        Task<bool> Validar(string cdUsuario, string idTipo, DateTime dtAcesso);
    }
}
