/*
 * Declares an asynchronous contract over Edi records: two queries that each take an Edi and return
 * a list, plus insertion of one or many, removal, processing, and recording inconsistencies for a
 * list.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Core.Domain.Business
{
    public interface IEdiBusiness
    {
        Task<List<Edi>> ConsultarRemessaArm(Edi edi);
        Task<List<Edi>> ConsultarOrdemRetornoArm(Edi edi);
        Task Inserir(List<Edi> LstEdi);
        /// <summary>
        /// The single-record Inserir overload returns an Edi, while the list overload returns a
        /// bare Task.
        /// </summary>
        Task<Edi> Inserir(Edi edi);
        Task Excluir(Edi edi);
        Task Processar(Edi edi);
        Task InserirInconsistencia(List<Edi> LstEdi);
    }
}
