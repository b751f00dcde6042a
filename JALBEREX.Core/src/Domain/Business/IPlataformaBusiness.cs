using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Contract for listing platforms. The suino flag is a bool here, even though its parameter
    /// text describes numeric codes. The program parameter is optional and defaults to null.
    /// </summary>
    public interface IPlataformaBusiness
    {
        /// <summary>
        /// Obtém a lista de plaataformas
        /// </summary>
        /// <param name="cdEmpresa">Código da Empresa</param>
        /// <param name="cdFilial">Código da Filial</param>
        /// <param name="idSomentePesagemSuino">Somente pesagem de suíno (1 para sim, 2 para não)</param>
        /// <param name="tipoEquipamento">Tipo de equipamento</param>
        /// <param name="cdUsuario">Usuário que está efetuando a operação</param>
        /// <param name="cdPrograma">Programa que está efetuando a operação</param>
        Task<IEnumerable<IPlataforma>> Listar(int cdEmpresa, int cdFilial, bool idSomentePesagemSuino, string cdUsuario, TipoEquipamentoEnum tipoEquipamento, string cdPrograma = null);
    }
}
