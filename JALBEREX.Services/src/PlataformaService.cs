/*
 * Exposes platform listing as a service: Listar forwards every argument unchanged to
 * IPlataformaBusiness and returns its result. Callers that omit the last two arguments, as
 * PerfilService.CarregaPlataformas does, get Balanca equipment and a null program code.
 */
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Services
{
    public class PlataformaService : BaseService, IPlataformaService
    {
        IPlataformaBusiness PlataformaBusiness;
        public PlataformaService(
            IUnitOfWork unit
            , IPlataformaBusiness plataformaBusiness)
            : base(unit)
        {
            this.PlataformaBusiness = plataformaBusiness;
        }

        public async Task<IEnumerable<IPlataforma>> Listar(int cdEmpresa, int cdFilial, bool idSomentePesagemSuino, string cdUsuario, TipoEquipamentoEnum tipoEquipamento = TipoEquipamentoEnum.Balanca, string cdPrograma = null)
        {
            return await PlataformaBusiness.Listar(cdEmpresa, cdFilial, idSomentePesagemSuino, cdUsuario, tipoEquipamento, cdPrograma);
        }
    }
}
