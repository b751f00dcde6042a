/*
 * Client-side implementation of IEstoqueService over the estoque route, where each method issues
 * one GET or POST through ClientBase, naming an action and passing alternating name and value
 * pairs. Queries return box stock, positions, storage locations and consolidated stock. The two
 * writes are a no-body recovery between company/branch pairs and a pallet transfer whose optional
 * volume list is the POST body.
 */
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Services;
using System;
using System.Collections.Generic;

namespace JALBEREX.Api.Client.Proxy
{
    /// <summary>
    /// Stock queries and recovery against the "estoque" route.
    /// </summary>
    public class EstoqueProxy : ClientBase, IEstoqueService
    {

        /// <summary>
        /// The route is ClientConfig.BASEURL with "estoque" appended by concatenation, so the base
        /// must end with the needed separator.
        /// </summary>
        public EstoqueProxy() : base(ClientConfig.BASEURL + "estoque") { }


        /// <summary>
        /// Looks up a box's stock record by volume barcode within one company and branch, through
        /// the "caixa" action.
        /// </summary>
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

        /// <summary>
        /// The three p_ location filters are optional and default to null, and they are passed on
        /// unchanged alongside the required localEstocagem.
        /// </summary>
        public async Task<List<EstoquePosicao>> ConsultarEstoquePosicao(int cdEmpresa, int cdFilial, int localEstocagem, int? p_cdrua = null, int? p_cdbox = null, int? p_cdsiglaposicao = null)
        {
            return await this.GetAsync<List<EstoquePosicao>>("consultar_estoque_posicao", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "localEstocagem", localEstocagem, "p_cdrua", p_cdrua, "p_cdbox", p_cdbox, "p_cdsiglaposicao", p_cdsiglaposicao);
        }

        /// <summary>
        /// Unlike ConsultarEstoquePosicao, both the item and the storage location are nullable here
        /// with no defaults, so callers must pass them explicitly, even as null.
        /// </summary>
        public async Task<List<EstoquePosicao>> ConsultarPosicaoItem(int cdEmpresa, int cdFilial, int? cdItem, int? localEstocagem)
        {
            return await this.GetAsync<List<EstoquePosicao>>("consultar_posicao_item", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdItem", cdItem, "localEstocagem", localEstocagem);
        }

        public async Task<List<LocalEstoque>> ListarLocalEstoque(int cdEmpresa, int cdFilial)
        {
            return await this.GetAsync<List<LocalEstoque>>("listar_local_estoque", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial);
        }

        /// <summary>
        /// Parameter names and the strings sent are PascalCase here, such as "CdEmpresa", unlike
        /// the camelCase used by the other actions in this class; the literal is what the server
        /// receives.
        /// </summary>
        public async Task<List<ControleEstoque>> ListarEstoqueConsolidado(int CdEmpresa, int CdFilial, int? CdItem, int X, int? CdOrdem, int CdLocalEstoque)
        {
            return await this.GetAsync<List<ControleEstoque>>("listar_estoque_consolidado", "CdEmpresa", CdEmpresa, "CdFilial", CdFilial, "CdItem", CdItem, "X", X, "CdOrdem", CdOrdem, "CdLocalEstoque", CdLocalEstoque);
        }

        /// <summary>
        /// lstVolumeBloq is the POST body and defaults to null, so a call without it posts a null
        /// body. All other fields, including the nullable cdMotivoSequestro, go as named values,
        /// and the reply comes back as Result&lt;Palete&gt;.
        /// </summary>
        public async Task<Result<Palete>> TransferirLocalEstoquePalete(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdMotivoDestino, int? cdMotivoSequestro, string cdUsuario, string dsObservacao, string cdPrograma, List<ControleEstoque> lstVolumeBloq = null)
        {
            return await this.PostAsync<Result<Palete>>(lstVolumeBloq, "transferir_local_estoque_palete", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdBarraPalete", cdBarraPalete, "cdMotivoDestino", cdMotivoDestino, "cdMotivoSequestro", cdMotivoSequestro, "cdUsuario", cdUsuario, "dsObservacao", dsObservacao, "cdPrograma", cdPrograma);
        }
    }
}
