/*
 * Declares asynchronous Edi operations that each take a single Edi as their only argument. Inserir
 * returns an Edi, while Excluir, Processar and InserirInconsistencia return a bare Task.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IEdiRepository
    {
        Task<List<Edi>> ConsultarRemessaArm(Edi edi);
        Task<List<Edi>> ConsultarOrdemRetornoArm(Edi edi);
        Task<Edi> Inserir(Edi edi);
        Task Excluir(Edi edi);
        Task Processar(Edi edi);
        Task InserirInconsistencia(Edi edi);
    }
}
