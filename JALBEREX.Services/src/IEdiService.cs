/*
 * Declares the asynchronous EDI contract: two queries take an Edi as filter and return lists, and
 * two inserts take lists.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de EDI.
    /// </summary>
    public interface IEdiService
    {
        Task<List<Edi>> ConsultarRemessaArm(Edi edi);

        Task<List<Edi>> ConsultarOrdemRetornoArm(Edi edi);

        Task Inserir(List<Edi> LstEdi);

        Task InserirInconsistencia(List<Edi> LstEdi);
    }
}
