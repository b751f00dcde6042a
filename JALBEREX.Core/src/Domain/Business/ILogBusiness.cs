/*
 * Declares two ways to insert a log: from a Log entity, or from loose empresa, filial, text,
 * processo, programa and usuario fields.
 */
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Core.Domain.Business
{
    public interface ILogBusiness
    {
        Task Inserir(Log log);
        Task Inserir(int cdEmpresa, int cdFilial, string dsLog, string dsProcesso, string cdPrograma, string cdUsuario);
    }
}
