/*
 * Serves barcode operations: sequential barcode generation, barcode type detection, prefix
 * listing, and reading and updating temporary barcodes. Each method passes its arguments unchanged
 * to the injected ICodigoBarraBusiness and awaits the result. The IUnitOfWork is handed to
 * BaseService, but no method here begins, commits or rolls back a transaction, and that includes
 * the update in AtualizaCbTemporio.
 */
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;
using System;

namespace JALBEREX.Services
{
    public class CodigoBarraService : BaseService, ICodigoBarraService
    {
        private ICodigoBarraBusiness CodigoBarraBusiness;

        public CodigoBarraService(IUnitOfWork unit, ICodigoBarraBusiness codigoBarraBusiness) : base(unit)
        {
            this.CodigoBarraBusiness = codigoBarraBusiness;
        }

        /// <summary>
        /// The business layer's string is returned as is. The company, branch, barcode type and
        /// sequence code are not validated at this level.
        /// </summary>
        public async Task<string> RetornarCbSequencial(int cdEmpresa, int cdFilial, TipoCodigoBarraEnum idTipoCB, string cdSequencia)
        {
            return await CodigoBarraBusiness.RetornarCbSequencial(cdEmpresa, cdFilial, idTipoCB, cdSequencia);
            
        }

        public async Task<TipoCodigoBarraEnum> ValidarTipoCodigoBarra(string cdBarra)
        {
            return await CodigoBarraBusiness.ValidarTipoCodigoBarra(cdBarra);
        }
        
        public async Task<System.Collections.Generic.IEnumerable<PrefixoCodigoBarra>> ListarPrefixoCodigoBarra(int idSituacao)
        {
            return await CodigoBarraBusiness.ListarPrefixoCodigoBarra(idSituacao);
        }

        public async Task<CodigoBarra> ObterCBTemporario(int cdEmpresa, int cdFilial, string cdBarraCaixa)
        {
            return await CodigoBarraBusiness.ObterCBTemporario(cdEmpresa, cdFilial, cdBarraCaixa);
        }

        /// <summary>
        /// The forecast quantity arrives as a string from the business layer, not as a number.
        /// </summary>
        public async Task<string> RetornaQtdePrevisaoCbTemporario(int cdEmpresa, int cdFilial, DateTime dtProducao, int cdRastreabilidade)
        {
            return await CodigoBarraBusiness.RetornaQtdePrevisaoCbTemporario(cdEmpresa, cdFilial, dtProducao, cdRastreabilidade);
        }

        public async Task AtualizaCbTemporio(int cdEmpresa, int cdFilial, int Rastreab, string CdBarraVolume, DateTime DtInicioEmbalagem, string cdUsuario)
        {
            await CodigoBarraBusiness.AtualizaCbTemporio(cdEmpresa, cdFilial, Rastreab, CdBarraVolume, DtInicioEmbalagem, cdUsuario);
        }


    }
}
