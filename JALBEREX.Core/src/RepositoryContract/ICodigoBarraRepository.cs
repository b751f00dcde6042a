/*
 * Declares asynchronous barcode operations. ValidarTipoCodigoBarra returns a TipoCodigoBarraEnum,
 * the same type RetornarCbSequencial takes as idTipoCB. ListarPrefixoCodigoBarra returns an
 * IEnumerable of JALBEREX.Common.PrefixoCodigoBarra, written fully qualified in the signature.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Common.Enum;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface ICodigoBarraRepository
    {
        Task<string> RetornarCbSequencial(int cdEmpresa, int cdFilial, TipoCodigoBarraEnum idTipoCB, string cdSequencia);

        Task<TipoCodigoBarraEnum> ValidarTipoCodigoBarra(string cdBarra);

        Task<IEnumerable<JALBEREX.Common.PrefixoCodigoBarra>> ListarPrefixoCodigoBarra(int idSituacao);

        /// <summary>
        /// Returns a string, and nrSif is its only nullable argument. ObterCBTemporario reads back
        /// a CodigoBarra by a cdBarraVolume string.
        /// </summary>
        Task<string> GerarCBTemporario(int cdEmpresa, int cdFilial, int idTipo, int cdItem, int cdFaixa, int? nrSif);

        Task<CodigoBarra> ObterCBTemporario(int cdEmpresa, int cdFilial, string cdBarraVolume);

        Task<string> RetornaQtdePrevisaoCbTemporario(int cdEmpresa, int cdFilial, System.DateTime dtProducao, int  cdRastreabilidade);

        Task AtualizaCbTemporio(int cdEmpresa, int cdFilial, int Rastreab, string CdBarraVolume, System.DateTime DtInicioEmbalagem, string cdUsuario);

        Task InserirCBTemporario(CodigoBarra cbTemp);
    }

    
}
