using System;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Returns database server time. Use it instead of the local clock so that time stays
    /// consistent with the data.
    /// </summary>
    public interface ISystemBusiness
    {
        /// <summary>
        /// Obtém a data e hora atual do servidor de banco de dados
        /// </summary>
        Task<DateTime> GetDate();
    }
}
