using JALBEREX.Core.Domain.Entity;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de Item.
    /// </summary>
    public interface IItemService
    {
        /// <summary>
        /// Obtém o item.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdItem">O item a ser obtido.</param>
        /// <param name="cdPlataforma">O código da plataforma.</param>
        /// <returns>O item.</returns>
        Task<Item> Obter(int cdEmpresa, int cdFilial, long cdItem, int? cdPlataforma = null);

        /// <summary>
        /// Gera a data de validade do produto.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="cdItem">Código do item.</param>
        /// <param name="dtAbate">Data do abate.</param>
        /// <param name="dtProducao">Data de produção.</param>
        Task<DateTime> GerarDataValidade(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao);
    }
}
