/*
 * Client proxy for IImpressaoService that asks the "impressao" address to build or print labels
 * through ClientBase.PostAsync. Each method names an action segment and passes its identifiers as
 * name and value pairs; the body is the Etiqueta, barcode list, barcode or inspection record when
 * one is supplied, and null otherwise. Only ObterImpressao uses a result; the rest request Object
 * and drop it.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class ImpressaoProxy : ClientBase, IImpressaoService
    {
        public ImpressaoProxy() : base(ClientConfig.BASEURL + "impressao") { }

        /// <summary>
        /// The Etiqueta goes in the body while the barcode travels as a parameter, and the reply is
        /// deserialized as an Impressao.
        /// </summary>
        public async Task<Impressao> ObterImpressao(string cdBarra, Etiqueta etiqueta)
        {
            return await this.PostAsync<Impressao>(etiqueta, "obter_impressao", "cdBarra", cdBarra);
        }

        /// <summary>
        /// This overload prints from production data (company, branch, item, date, platform, pallet
        /// barcode) and shares the "imprimir_etiqueta" action with the barcode-based overload
        /// below; the two differ only in the pairs they send.
        /// </summary>
        public async Task ImprimirEtiqueta(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao, Etiqueta etiqueta, int cdPlataforma, string cdBarraPalete)
        {
            await this.PostAsync<Object>(etiqueta, "imprimir_etiqueta", 
                "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdItem", cdItem, "dtProducao", dtProducao, "cdPlataforma", cdPlataforma, "cdBarraPalete", cdBarraPalete);
        }

        public async Task ImprimirEtiqueta(string cdBarra, int cdPlataforma, Etiqueta etiqueta)
        {
            await this.PostAsync<Object>(etiqueta, "imprimir_etiqueta", "cdBarra", cdBarra, "cdPlataforma", cdPlataforma);
        }

        /// <summary>
        /// The two overloads without an Etiqueta post a null body to the "imprimir" action instead;
        /// the second adds the printer connection string as one more pair.
        /// </summary>
        public async Task ImprimirEtiqueta(string cdBarra, int cdPlataforma)
        {
            await this.PostAsync<Object>(null, "imprimir", "cdBarra", cdBarra, "cdPlataforma", cdPlataforma);
        }

        public async Task ImprimirEtiqueta(string cdBarra, int cdPlataforma, string dsConexaoImpressora)
        {
            await this.PostAsync<Object>(null, "imprimir", "cdBarra", cdBarra, "cdPlataforma", cdPlataforma, "dsConexaoImpressora", dsConexaoImpressora);
        }

        /// <summary>
        /// Sends the whole barcode list in one request to "imprimir_cb", whereas
        /// ImprimirEtiquetaItem sends a single CodigoBarra to "imprimir_item".
        /// </summary>
        public async Task ImprimirEtiqueta(List<CodigoBarra> lstCodigoBarra)
        {
            await this.PostAsync<Object>(lstCodigoBarra, "imprimir_cb");
        }

        public async Task ImprimirEtiquetaItem(CodigoBarra cb)
        {
            await this.PostAsync<Object>(cb, "imprimir_item");                
        }

        public async Task ImprimirEtiquetaPaleteInventario(string cdBarra, int cdPlataforma, int cdInventario)
        {
            await this.PostAsync<Object>(null, "palete_inventario", "cdBarra", cdBarra, "cdPlataforma", cdPlataforma, "cdInventario", cdInventario);
        }

        public async Task ImprimirEtiquetaEnderecoPalete(string cdBarra, int cdPlataforma)
        {
            await this.PostAsync<Object>(null, "endereco_palete", "cdBarra", cdBarra, "cdPlataforma", cdPlataforma);
        }

        public async Task ImprimirEtiquetaTransformacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdMotivo, int cdPlataforma, Etiqueta etiqueta)
        {
            await this.PostAsync<Object>(etiqueta, "transformacao",
                "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdBarraPalete", cdBarraPalete, "cdMotivo", cdMotivo, "cdPlataforma", cdPlataforma);
        }

        public async Task ImprimirEtiquetaPaleteAgrupador(int cdEmpresa, int cdFilial, int qtEtiqueta, int cdPlataforma, string cdUsuario)
        {
            await this.PostAsync<Object>(null, "palete_agrupador",
                "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "qtEtiqueta", qtEtiqueta, "cdPlataforma", cdPlataforma, "cdUsuario", cdUsuario);
        }

        /// <summary>
        /// The inspection record is the body and only the platform is sent as a parameter.
        /// </summary>
        public async Task ImprimirEtiquetaInspecao(InspecaoRecebimento inspecaoRecebimento, int cdPlataforma)
        {
            await this.PostAsync<Object>(inspecaoRecebimento, "etiqueta_inspecao",
                "cdPlataforma", cdPlataforma);
        }
        
    }
}
