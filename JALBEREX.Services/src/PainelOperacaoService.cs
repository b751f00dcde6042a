/*
 * Forwards ValidarPosicaoEmbarque to IPainelOperacaoBusiness unchanged, with no transaction and no
 * connection switch, unlike PainelOperacaoRemotoService; any exception from the business call
 * reaches the caller as is.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public class PainelOperacaoService : BaseService, IPainelOperacaoService
    {
        private readonly IPainelOperacaoBusiness PainelOperacaoBusiness;

        public PainelOperacaoService(IUnitOfWork unit, IPainelOperacaoBusiness business) : base(unit)
        {
            this.PainelOperacaoBusiness = business;
        }

        public async Task ValidarPosicaoEmbarque(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdOrdemCgt)
        {
            await PainelOperacaoBusiness.ValidarPosicaoEmbarque(cdEmpresa, cdFilial, cdBarraPalete, cdOrdemCgt);
        }
    }
}
