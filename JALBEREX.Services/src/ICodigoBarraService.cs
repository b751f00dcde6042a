/*
 * Declares the asynchronous contract for barcodes: building sequential codes, classifying a
 * barcode into TipoCodigoBarraEnum, listing prefixes, and reading and updating temporary barcodes.
 */
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Entity;
using System.Threading.Tasks;
using System;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de código de barras.
    /// </summary>
    public interface ICodigoBarraService
    {
        Task<string> RetornarCbSequencial(int cdEmpresa, int cdFilial, TipoCodigoBarraEnum idTipoCB, string cdSequencia);

        /// <summary>
        /// The TipoCodigoBarraEnum returned here is the same type RetornarCbSequencial takes as
        /// idTipoCB.
        /// </summary>
        Task<TipoCodigoBarraEnum> ValidarTipoCodigoBarra(string cdBarra);

        /// <summary>
        /// IEnumerable is fully qualified because System.Collections.Generic is not imported in
        /// this file.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<PrefixoCodigoBarra>> ListarPrefixoCodigoBarra(int idSituacao);

        Task<CodigoBarra> ObterCBTemporario(int cdEmpresa, int cdFilial, string cdBarraCaixa);

        Task<string> RetornaQtdePrevisaoCbTemporario(int cdEmpresa, int cdFilial, DateTime dtProducao, int cdRastreabilidade);

        Task AtualizaCbTemporio(int cdEmpresa, int cdFilial, int Rastreab, string CdBarraVolume, DateTime DtInicioEmbalagem, string cdUsuario);
    }
}
