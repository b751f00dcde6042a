/*
 * Lists platforms through the plataforma resource of the HTTP API, using the same name/value
 * forwarding to ClientBase as the other proxies.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client
{
    public class PlataformaProxy : ClientBase, IPlataformaService
    {
        public PlataformaProxy() : base($"{ClientConfig.BASEURL}plataforma") { }

        /// <summary>
        /// Requests IEnumerable&lt;Plataforma&gt; from GetAsync and returns it as
        /// IEnumerable&lt;IPlataforma&gt; through interface covariance. tipoEquipamento defaults to
        /// PALETIZACAO and cdPrograma to null, and both are always sent.
        /// </summary>
        public async Task<IEnumerable<IPlataforma>> Listar(int cdEmpresa, int cdFilial, bool idSomentePesagemSuino, string cdUsuario, TipoEquipamentoEnum tipoEquipamento = TipoEquipamentoEnum.PALETIZACAO, string cdPrograma = null)
        {
            return await this.GetAsync<IEnumerable<Plataforma>>("cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "idSomentePesagemSuino", idSomentePesagemSuino, "cdUsuario", cdUsuario, "tipoEquipamento", tipoEquipamento, "cdPrograma", cdPrograma);
        }
    }
}
