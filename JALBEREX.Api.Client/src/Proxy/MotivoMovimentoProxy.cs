/*
 * Implements IMotivoMovimentoService over the motivomovimento resource, fetching one reason or
 * lists filtered by program, user, company, branch and item. Every call goes through
 * ClientBase.GetAsync with name and value pairs and no action name.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class MotivoMovimentoProxy : ClientBase, IMotivoMovimentoService
    {
        public MotivoMovimentoProxy() : base(ClientConfig.BASEURL + "motivomovimento")
        {
        }

        public async Task<MotivoMovimento> Obter(int cdMotivo, int cdEmpresa, int cdFilial, int cdItem)
        {
            return await this.GetAsync<MotivoMovimento>(
                "cdMotivo", cdMotivo,
                "cdEmpresa", cdEmpresa,
                "cdFilial", cdFilial,
                "cdItem", cdItem);
        }

        /// <summary>
        /// The list is requested as concrete MotivoMovimento items and returned as IMotivoMovimento
        /// through IEnumerable covariance, so no copy or cast loop is needed.
        /// </summary>
        public async Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(string cdPrograma)
        {
            return await this.GetAsync<IEnumerable<MotivoMovimento>>("cdPrograma", cdPrograma);
        }

        public async Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(string cdPrograma, string cdUsuario)
        {
            return await this.GetAsync<IEnumerable<MotivoMovimento>>("cdPrograma", cdPrograma, "cdUsuario", cdUsuario);
        }

        /// <summary>
        /// The branch value is sent under the name cdFIlial, spelled exactly as the parameter.
        /// </summary>
        public async Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(int cdEmpresa, int cdFIlial, string cdPrograma, int cdItem)
        {
            return await this.GetAsync<IEnumerable<MotivoMovimento>>(
                "cdEmpresa", cdEmpresa,
                "cdFIlial", cdFIlial,
                "cdPrograma", cdPrograma,
                "cdItem", cdItem
                );
        }
    }
}
