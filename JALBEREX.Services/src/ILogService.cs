using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Interface para log de erro.
    /// </summary>
    public interface ILogService
    {
        /// <summary>
        /// Salva o log na base de dados.
        /// </summary>
        /// <param name="log">Log para salvar.</param>
        Task Inserir(Log log);

        /// <summary>
        /// Salva o log na base de dados.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="dsLog">Conteúdo do log.</param>
        /// <param name="dsProcesso">Descrição do processo.</param>
        /// <param name="cdPrograma">Código do programa.</param>
        /// <param name="cdUsuario">Usuário que realizou a operação.</param>
        Task Inserir(int cdEmpresa, int cdFilial, string dsLog, string dsProcesso, string cdPrograma, string cdUsuario);
    }
}
