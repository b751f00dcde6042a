using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de motivo de movimento.
    /// </summary>
    public interface IMotivoMovimentoService
    {
        /// <summary>
        /// Obtém o motivo do movimento.
        /// </summary>
        /// <param name="cdMotivo">Código do motivo.</param>
        /// <param name="cdEmpresa">Código da empresa.</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdItem">Código do item</param>
        Task<MotivoMovimento> Obter(int cdMotivo, int cdEmpresa, int cdFilial, int cdItem);

        /// <summary>
        /// Lista os motivos por programa.
        /// </summary>
        /// <param name="cdPrograma">Código do programa.</param>
        Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(string cdPrograma);

        /// <summary>
        /// Lista os motivos por programa e usuário.
        /// </summary>
        /// <param name="cdPrograma">Código do programa.</param>
        /// <param name="cdUsuario">Código do usuário.</param>
        Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(string cdPrograma, string cdUsuario);

        /// <summary>
        /// Lista os motivos por programa, empresa, filial e item.
        /// </summary>
        /// <param name="cdPrograma">Código do programa.</param>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFIlial">Código da filial</param>
        /// <param name="cdItem">Código do item</param>
        Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(int cdEmpresa, int cdFIlial, string cdPrograma, int cdItem = 0);
    }
}
