using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Contract for storing equipment readings. The readings arrive as a raw JSON string per
    /// equipment, under a company and branch.
    /// </summary>
    public interface ISickTdcBusiness
    {

        /// <summary>
        /// Executa uma busca de produtos em Tabelas Dimenssionais
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdEquipamento">Código do equipamento</param>
        /// <param name="json">Json de Apontamentos a serem salvos</param>
        Task InserirApontamentos(int cdEmpresa, int cdFilial, int cdEquipamento, string json);
    }
}
