using System.Threading.Tasks;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Services;
using System;

namespace JALBEREX.Api.Client.Proxy
{
    /// <summary>
    /// Stock queries and recovery against the "estoque" route.
    /// </summary>
    public class EstoqueProxy : ClientBase, IEstoqueService
    {

        public EstoqueProxy() : base(ClientConfig.BASEURL + "estoque") { }


        public async Task<ControleEstoque> ObterEstoqueCaixa(int cdEmpresa, int cdFilial, string cdBarraVolume)
        {
            return await this.GetAsync<ControleEstoque>("caixa",
                "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdBarraVolume", cdBarraVolume);
        }

        /// <summary>
        /// Same as ObterEstoqueCaixa but keyed by the origin company and branch, through the
        /// "caixa_matriz" action.
        /// </summary>
        public async Task<ControleEstoque> ObterEstoqueCaixaMatriz(int cdEmpresaOrg, int cdFilialOrg, string cdBarraVolume)
        {
            return await this.GetAsync<ControleEstoque>("caixa_matriz",
                "cdEmpresaOrg", cdEmpresaOrg, "cdFilialOrg", cdFilialOrg, "cdBarraVolume", cdBarraVolume);
        }

        /// <summary>
        /// Returns whether the company and branch use unified stock, and the client takes the
        /// server's boolean as is.
        /// </summary>
        public async Task<bool> VerificarEstoqueUnificado(int cdEmpresa, int cdFilial)
        {
            return await this.GetAsync<bool>("verificar_estoque_unificado",
                   "cdEmpresa", cdEmpresa, "cdFilial", cdFilial);
        }

        /// <summary>
        /// The POST has no body. Origin, barcode and destination go only as named values, so both
        /// company/branch pairs must be given.
        /// </summary>
        public async Task RecuperarEstoqueMatriz(int cdEmpresaOrigem, int cdFilialOrigem, string cdBarra, int cdEmpresaDestino, int cdFilialDestino)
        {
            await this.PostAsync<Object>(null,
                "recuperar_estoque_matriz",
                "cdEmpresaOrigem", cdEmpresaOrigem, "cdFilialOrigem", cdFilialOrigem, "cdBarra", cdBarra,
                "cdEmpresaDestino", cdEmpresaDestino, "cdFilialDestino", cdFilialDestino);
        }
    }
}
