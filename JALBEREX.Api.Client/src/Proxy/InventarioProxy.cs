/*
 * Wraps inventory-count operations as asynchronous calls under the "inventario" route. Each method
 * forwards its arguments to the inherited GetAsync or PostAsync helper and awaits the typed reply.
 * Listing counts, chambers, dates and stock locations, and the validation checks, use GetAsync;
 * changes to pallets, counts, volumes and gains use PostAsync. Scalar arguments are passed as a
 * name string followed by its value, and some posts also send an InventarioDetalhe or a list of
 * them as the body. The class keeps no fields of its own beyond the route handed to the base
 * constructor.
 */
using Newtonsoft.Json;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    /// <summary>
    /// Proxy for the "inventario" route.
    /// </summary>
    public class InventarioProxy : ClientBase, IInventarioService
    {
        /// <summary>
        /// The segment is joined to ClientConfig.BASEURL by plain string concatenation with no
        /// separator added, so any slash between them must already end BASEURL.
        /// </summary>
        public InventarioProxy() : base(ClientConfig.BASEURL + "inventario")
        {
        }

        public async Task<List<Inventario>> Listar(int cdEmpresa, int cdFilial)
        {
            return await this.GetAsync<List<Inventario>>("listar", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial);
        }

        public async Task<List<EstocagemFisica>> ListarCamaras(int cdEmpresa, int cdFilial, int cdInventario)
        {
            return await this.GetAsync<List<EstocagemFisica>>("listar_camaras", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdInventario", cdInventario);
        }

        /// <summary>
        /// Posts the same kind of object as ConsultarDetalhePalete but to a different action, and
        /// reads the reply wrapped in Result&lt;InventarioDetalhe&gt; rather than as a bare
        /// InventarioDetalhe.
        /// </summary>
        public async Task<Result<InventarioDetalhe>> ObterDetalhePalete(InventarioDetalhe invDet)
        {
            return await this.PostAsync<Result<InventarioDetalhe>>(invDet, "obter_detalhe_palete");
        }

        public async Task<InventarioDetalhe> ConsultarDetalhePalete(InventarioDetalhe invDet)
        {
            return await this.PostAsync<InventarioDetalhe>(invDet, "consultar_detalhe_palete");
        }

        public async Task<InventarioDetalhe> ObterDetalheCaixa(InventarioDetalhe invDet)
        {
            return await this.PostAsync<InventarioDetalhe>(invDet, "obter_detalhe_caixa");
        }

        public async Task<List<InventarioDetalheVolume>> ObterDatasPaleteVolume(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete)
        {
            return await this.GetAsync<List<InventarioDetalheVolume>>("obter_datas_palete_volume", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdInventario", cdInventario, "cdBarraPalete", cdBarraPalete);
        }

        public async Task InserirPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, string cdUsuario, int? cdLocalEstoque, int? cdSublocalEstoque)
        {
            // The body is null and every value goes through the name/value list, including the two
            // nullable stock-location codes, so a caller may leave the location unset here,
            // whereas AtualizarLocalEstoquePalete requires both. The awaited reply is read as
            // object and dropped.
            await this.PostAsync<object>(null, "inserir_palete", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdInventario", cdInventario, "cdBarraPalete", cdBarraPalete, "cdUsuario", cdUsuario, "cdLocalEstoque", cdLocalEstoque, "cdSublocalEstoque", cdSublocalEstoque);
        }

        public async Task ExcluirPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete)
        {
            await this.PostAsync<object>(null, "excluir_palete", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdInventario", cdInventario, "cdBarraPalete", cdBarraPalete);
        }

        public async Task<string> GerarPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraVolume, string cdUsuario)
        {
            // Only keys and the volume barcode are sent, with a null body; the string the action
            // returns is handed straight back to the caller.
            return await this.PostAsync<string>(null, "gerar_palete", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdInventario", cdInventario, "cdBarraVolume", cdBarraVolume, "cdUsuario", cdUsuario);
        }

        public async Task<string> ValidarQuantidadePaletePosicao(int cdEmpresa, int cdFilial, int cdInventario, int cdPosicao, string cdBarraPalete)
        {
            // The answer is read as a string rather than a bool, unlike
            // ValidarPermissaoGanhoPorUsuario, so callers interpret the returned text themselves.
            return await this.GetAsync<string>("validar_quantidade_palete_posicao", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdInventario", cdInventario, "cdPosicao", cdPosicao, "cdBarraPalete", cdBarraPalete);
        }

        public async Task AtualizarEstocagemPosicao(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, int cdEstocagemPosicao, string cdUsuario)
        {
            await this.PostAsync<object>(null, "atualizar_estocagem_posicao", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdInventario", cdInventario, "cdBarraPalete", cdBarraPalete, "cdEstocagemPosicao", cdEstocagemPosicao, "cdUsuario", cdUsuario);
        }

        public async Task AtualizarContagem(InventarioDetalhe invDet, bool isFisicoCorreto)
        {
            // The detail goes as the body and isFisicoCorreto travels as an extra name/value pair
            // beside it; AtualizarContagemZero posts a detail to a separate action with no flag.
            await this.PostAsync<object>(invDet, "atualizar_contagem", "isFisicoCorreto", isFisicoCorreto);
        }

        public async Task AtualizarContagemZero(InventarioDetalhe invDet)
        {
            await this.PostAsync<object>(invDet, "atualizar_contagem_zero");
        }

        public async Task InserirVolume(InventarioDetalhe invDet)
        {
            await this.PostAsync<object>(invDet, "inserir_volume");
        }

        public async Task<List<LocalEstoque>> ListarLocalEstoqueDestino(int cdEmpresa, int cdFilial)
        {
            return await this.GetAsync<List<LocalEstoque>>("listar_local_estoque_destino", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial);
        }

        public async Task AtualizarLocalEstoquePalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, string cdUsuario, int cdLocalEstoque, int cdSublocalEstoque)
        {
            // Both location codes are plain ints here, unlike the nullable pair accepted by
            // InserirPalete for the same names.
            await this.PostAsync<object>(null, "atualizar_local_estoque_palete", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdInventario", cdInventario, "cdBarraPalete", cdBarraPalete, "cdUsuario", cdUsuario, "cdLocalEstoque", cdLocalEstoque, "cdSublocalEstoque", cdSublocalEstoque);
        }

        public async Task<bool> ValidarPermissaoGanhoPorUsuario(int cdEmpresa, int cdFilial, int cdInventario, string cdUsuario)
        {
            return await this.GetAsync<bool>("validar_permissao_ganho_por_usuario", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdInventario", cdInventario, "cdUsuario", cdUsuario);
        }

        /// <summary>
        /// The whole list of volumes is posted as a single body, with user and platform as
        /// name/value pairs, and the outcome comes back wrapped in Result&lt;string&gt;.
        /// </summary>
        public async Task<Result<string>> InserirGanho(List<InventarioDetalhe> volumes, string cdUsuario, int cdPlataforma)
        {
            return await this.PostAsync<Result<string>>(volumes, "inserir_ganho", "cdUsuario", cdUsuario, "cdPlataforma", cdPlataforma);
        }
    }
}
