/*
 * Client-side implementation of ICodigoBarraService that forwards each barcode operation over HTTP
 * through the inherited ClientBase helpers. Every method is a thin async wrapper: it hands
 * GetAsync a route segment under the "codigobarra" base address plus its arguments as alternating
 * name and value pairs, and returns whatever GetAsync deserializes. No state is kept beyond the
 * base address set in the constructor, so calls need no particular order.
 */
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class CodigoBarraProxy : ClientBase, ICodigoBarraService
    {
        /// <summary>
        /// The base address is built by plain string concatenation, so any separator between
        /// BASEURL and "codigobarra" must already be at the end of BASEURL.
        /// </summary>
        public CodigoBarraProxy() : base(ClientConfig.BASEURL + "codigobarra") { }

        /// <summary>
        /// The enum idTipoCB is passed as a value alongside the integers and string; how it is
        /// written into the request is left to ClientBase.
        /// </summary>
        public async Task<string> RetornarCbSequencial(int cdEmpresa, int cdFilial, TipoCodigoBarraEnum idTipoCB, string cdSequencia)
        {
            return await this.GetAsync<string>("sequencial",
                "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "idTipoCB", idTipoCB, "cdSequencia", cdSequencia);
        }

        public async Task<TipoCodigoBarraEnum> ValidarTipoCodigoBarra(string cdBarra)
        {
            return await this.GetAsync<TipoCodigoBarraEnum>("validar", "cdBarra", cdBarra);
        }

        public async Task<IEnumerable<PrefixoCodigoBarra>> ListarPrefixoCodigoBarra(int idSituacao)
        {
            return await this.GetAsync<IEnumerable<PrefixoCodigoBarra>>("prefixo", "idSituacao", idSituacao);
        }



        public async Task<CodigoBarra> ObterCBTemporario(int cdEmpresa, int cdFilial, string cdBarraCaixa )
        {
            return await this.GetAsync<CodigoBarra>("temporario"
                ,"cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdBarraCaixa", cdBarraCaixa);
        }

        /// <summary>
        /// Both this method and AtualizaCbTemporio start the argument list directly with the first
        /// name and value pair rather than a separate segment string.
        /// </summary>
        public async Task<string> RetornaQtdePrevisaoCbTemporario(int cdEmpresa, int cdFilial, DateTime dtProducao, int cdRastreabilidade)
        {
            return await this.GetAsync<string>(
                "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "dtProducao", dtProducao, "cdRastreabilidade", cdRastreabilidade);
        }

        public async Task AtualizaCbTemporio(int cdEmpresa, int cdFilial, int Rastreab, string CdBarraVolume, DateTime DtInicioEmbalagem, string cdUsuario)
        {
            await this.GetAsync<string>(
                "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "Rastreab", Rastreab, "CdBarraVolume", CdBarraVolume, "DtInicioEmbalagem", DtInicioEmbalagem, "cdUsuario", cdUsuario);
        }
    }
}
