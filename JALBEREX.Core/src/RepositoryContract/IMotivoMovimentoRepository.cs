/*
 * Declares asynchronous reads of movement reasons. Most members return IMotivoMovimento from
 * JALBEREX.Common, and Obter returns the concrete MotivoMovimento.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IMotivoMovimentoRepository
    {
        Task<IEnumerable<IMotivoMovimento>> Listar();
        /// <summary>
        /// The three ListarPorPrograma overloads differ only in parameters: program alone, program
        /// plus user, or company, branch, program and item.
        /// </summary>
        Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(string cdPrograma);
        Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(string cdPrograma, string cdUsuario);
        Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(int cdEmpresa, int cdFilial, string cdPrograma, int cdItem);
        /// <summary>
        /// Filters by movement type as a string and takes a nullable process function code.
        /// </summary>
        Task<IEnumerable<IMotivoMovimento>> ListarPorPrmGeral(int cdEmpresa, int cdFilial, int cdItem, string idTipoMovimentacao, int? cdFuncaoProcesso, string cdPrograma);
        Task<MotivoMovimento> Obter(int cdMotivo, int cdEmpresa, int cdFilial, int cdItem);
    }
}
