/*
 * Declares an asynchronous contract for barcode strings: building sequential and temporary codes,
 * reading, inserting and updating temporary ones, classifying a code into TipoCodigoBarraEnum,
 * listing prefixes by situation, generating CodigoBarra lists and extracting an int SIF from a
 * code.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Core.Domain.Business
{
    public interface ICodigoBarraBusiness
    {
        Task<string> RetornarCbSequencial(int cdEmpresa, int cdFilial, TipoCodigoBarraEnum idTipoCB, string cdSequencia);
        Task<TipoCodigoBarraEnum> ValidarTipoCodigoBarra(string cdBarra);
        Task<IEnumerable<PrefixoCodigoBarra>> ListarPrefixoCodigoBarra(int idSituacao);
        /// <summary>
        /// cdFaixa defaults to 0 and nrSif to null, so callers may omit both. idTipo is a plain int
        /// here, while RetornarCbSequencial takes TipoCodigoBarraEnum.
        /// </summary>
        Task<string> GerarCBTemporario(int cdEmpresa, int cdFilial, int idTipo, int cdItem, int cdFaixa = 0, int? nrSif = null);
        Task<CodigoBarra> ObterCBTemporario(int cdEmpresa, int cdFilial, string cdBarraVolume);
        Task<string> RetornaQtdePrevisaoCbTemporario(int cdEmpresa, int cdFilial, DateTime dtProducao, int cdRastreabilidade);
        Task AtualizaCbTemporio(int cdEmpresa, int cdFilial, int lblRastreab, string CdBarraVolume, DateTime DtInicioEmbalagem, string cdUsuario);
        Task InserirCBTemporario(CodigoBarra cbTemp);
        /// <summary>
        /// Returns a list of CodigoBarra from one call, with qtVolume as an int and qtPeso as a
        /// decimal. cdOrdemProducao and nrLoteProducao are the only nullable arguments.
        /// </summary>
        Task<List<CodigoBarra>> GerarCodigoBarra(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao, int cdTurno, int qtVolume, decimal qtPeso, string nrMartelo, string cdUsuario, string cdPrograma, int cdPlataforma, int? cdOrdemProducao, int nrSIF, int? nrLoteProducao);
        Task<int> ObterSIF(string cdBarra);
    }
}
