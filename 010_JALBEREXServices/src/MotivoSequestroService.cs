using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Common;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Service responsável pela manipulação de móvimento de sequestro
    /// </summary>
    public class MotivoSequestroService : BaseService, IMotivoSequestroService
    {
        /// <summary>
        /// Read-only service; neither method opens a transaction.
        /// </summary>
        private IMotivoSequestroBusiness SequestroBL;
        public MotivoSequestroService(IUnitOfWork unit, IMotivoSequestroBusiness sequestroBL) : base(unit)
        {
            this.SequestroBL = sequestroBL;
        }

        /// <summary>
        /// Lista os motivos de sequestro de um palete
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdBarraPalete">Código da barra do Palete</param>
        public async Task<List<MotivoSequestroVolume>> ListarMotivoSequestroPalete(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await this.SequestroBL.ListarMotivoSequestroPalete(cdEmpresa, cdFilial, cdBarraPalete);
        }

        /// <summary>
        /// Lista os motivos de sequestro (Motivo de movimento) cadastrados
        /// </summary>
        /// <param name="cdMotivoMovimento">Código do motivo de movimento</param>
        public async Task<List<MotivoSequestro>> ListarPorMovimento(int cdMotivoMovimento)
        {
            return await this.SequestroBL.ListarPorMovimento(cdMotivoMovimento);
        }
    }
}
