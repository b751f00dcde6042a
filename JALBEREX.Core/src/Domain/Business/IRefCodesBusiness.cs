using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Reads reference codes by domain name. This is where configured values such as default stock
    /// locations are looked up.
    /// </summary>
    public interface IRefCodesBusiness
    {
        /// <summary>
        /// Obtém a lista de valores (RvLowValue) de um determinado tipo de dado (RvDomain)
        /// </summary>
        /// <param name="rvDomain">Domínio que se deseja obter os valores</param>
        /// <returns>A lista de valores da informação encontrada</returns>
        Task<IEnumerable<RefCodes>> Listar(string rvDomain);
    }
}
