/*
 * Lists the platforms visible to a user for one equipment type, handing every filter to
 * PlataformaRepository unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Platform lookup.
    /// </summary>
    public class PlataformaBusiness : BaseBusiness, IPlataformaBusiness
    {
        private readonly IPlataformaRepository PlataformaRepository;

        public PlataformaBusiness(IPlataformaRepository plataformaRepository)
        {
            this.PlataformaRepository = plataformaRepository;
        }

        /// <summary>
        /// cdPrograma defaults to null and is passed on as null when the caller omits it;
        /// idSomentePesagemSuino is forwarded as given.
        /// </summary>
        public async Task<IEnumerable<IPlataforma>> Listar(int cdEmpresa, int cdFilial, bool idSomentePesagemSuino, string cdUsuario, TipoEquipamentoEnum tipoEquipamento, string cdPrograma = null)
        {
            return await PlataformaRepository.Listar(cdEmpresa, cdFilial, idSomentePesagemSuino, cdUsuario, tipoEquipamento, cdPrograma);
        }
    }
}
