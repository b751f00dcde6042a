/*
 * Declares one asynchronous listing of platforms, filtered by company, branch, user, equipment
 * type and a swine-weighing flag. Program code is an optional parameter.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IPlataformaRepository
    {
        Task<IEnumerable<IPlataforma>> Listar(int cdEmpresa, int cdFilial, bool IdSomentePesagemSuino, string cdUsuario, TipoEquipamentoEnum tipoEquipamento, string cdPrograma = null);
    }
}
