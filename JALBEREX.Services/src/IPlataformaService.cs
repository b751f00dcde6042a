using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de plataforma.
    /// </summary>
    public interface IPlataformaService
    {
        /// <summary>
        /// Lista as plataformas.
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial.</param>
        /// <param name="idSomentePesagemSuino">Somente plataformas de pesagem de suíno.</param>
        /// <param name="cdUsuario">Código do usuário.</param>
        /// <param name="tipoEquipamento">Tipo de equipamento.</param>
        /// <param name="cdPrograma">Código do programa que esta chamando.</param>
        /// <returns>As plataformas disponíveis.</returns>
        Task<IEnumerable<IPlataforma>> Listar(int cdEmpresa, int cdFilial, bool idSomentePesagemSuino, string cdUsuario, 
                     TipoEquipamentoEnum tipoEquipamento = TipoEquipamentoEnum.NAO_INFORMAR, string cdPrograma = null);
    }
}
