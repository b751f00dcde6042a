/*
 * Client-side implementation of IProducaoService that forwards each production and stock operation
 * to the remote "producao" resource through the inherited GetAsync and PostAsync helpers. Each
 * method passes an action name, then alternating parameter names and values, and awaits the typed
 * reply. Reads use GetAsync; validations and writes use PostAsync, with an optional object as the
 * request body. No state is kept beyond the base address set in the constructor, so the calls can
 * be made in any order.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Business;
using System.Collections.Generic;
using JALBEREX.Core.Domain.DTO;

namespace JALBEREX.Api.Client.Proxy
{
    public class ProducaoProxy : ClientBase, IProducaoService
    {
        /// <summary>
        /// The resource segment is appended directly to ClientConfig.BASEURL with no separator
        /// added here, and every action below is requested under that combined address.
        /// </summary>
        public ProducaoProxy()
            : base(ClientConfig.BASEURL + "producao")
        {

        }

        /// <summary>
        /// The reply is typed as DateTime?, so callers must handle a result with no date.
        /// </summary>
        public async Task<DateTime?> ObterDataAbateMartelo(int cdEmpresa, int cdFilial, string nrMartelo)
        {
            return await GetAsync<DateTime?>("obter_data_martelo", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "nrMartelo", nrMartelo);
        }

        public async Task<PlanoProducaoResumo> ObterResumoPlanoProducao(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao)
        {
            return await GetAsync<PlanoProducaoResumo>("resumo_plano", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdItem", cdItem, "dtProducao", dtProducao);
        }

        /// <summary>
        /// The body is null and the reply, typed as object, is discarded, so the caller sees only
        /// whether the Task completes. The other Validar methods that return a plain Task follow
        /// the same pattern.
        /// </summary>
        public async Task ValidarDataProducao(int cdEmpresa, int cdFilial, DateTime dtProducao)
        {
            await PostAsync<object>(null, "validar_producao", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "dtProducao", dtProducao);
        }

        public async Task ValidarDataAbate(int cdEmpresa, int cdFilial, DateTime dtAbate)
        {
            await PostAsync<object>(null, "validar_abate", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "dtAbate", dtAbate);
        }

        public async Task ValidarTurno(int cdEmpresa, int cdFilial, DateTime dtProducao, int cdTurno)
        {
            await PostAsync<object>(null, "validar_turno", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "dtProducao", dtProducao, "cdTurno", cdTurno);
        }

        /// <summary>
        /// Uses the same validar_turno action as the overload above but sends only cdTurno, without
        /// company, branch or date.
        /// </summary>
        public async Task ValidarTurno(int cdTurno)
        {
            await PostAsync<object>(null, "validar_turno", "cdTurno", cdTurno);
        }

        /// <summary>
        /// The Item is sent as the request body, while company, branch and average weight are sent
        /// as named pairs.
        /// </summary>
        public async Task<ItemFaixa> ValidarPeso(int cdEmpresa, int cdFilial, Item item, decimal qtPesoMedio, ItemFaixa itemFaixa)
        {
            return await PostAsync<ItemFaixa>(item, "validar_peso", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "qtPesoMedio", qtPesoMedio);
        }

        /// <summary>
        /// Unlike ValidarPeso, the caller's ItemFaixa is the body and the item is identified only
        /// by cdItem.
        /// </summary>
        public async Task<ItemFaixa> ValidarFaixa(int cdEmpresa, int cdFilial, int cdItem, int idFaixa, ItemFaixa itemFaixa)
        {
            return await PostAsync<ItemFaixa>(itemFaixa, "validar_faixa", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdItem", cdItem, "idFaixa", idFaixa);
        }

        /// <summary>
        /// The branch key is sent as "cdFIlial", matching this parameter's spelling rather than the
        /// "cdFilial" key used elsewhere in this class. The nullable Tela values are forwarded as
        /// given, null included.
        /// </summary>
        public async Task<CodigoBarra> ProduzirUnitario(int cdEmpresa, int cdFIlial, string cdProduto, DateTime? dtAbateTela, DateTime? dtProducaoTela, int? cdTurnoTela, string cdUsuario, string cdPrograma, string nrMarteloTela, int cdPlataforma, int nrSIF)
        {
            return await PostAsync<CodigoBarra>(null, "producao_unitario", "cdEmpresa", cdEmpresa, "cdFIlial", cdFIlial, "cdProduto", cdProduto, "dtAbateTela", dtAbateTela, "dtProducaoTela", dtProducaoTela, "cdTurnoTela", cdTurnoTela, "cdUsuario", cdUsuario, "cdPrograma", cdPrograma, "nrMarteloTela", nrMarteloTela, "cdPlataforma", cdPlataforma, "nrSIF", nrSIF);
        }

        /// <summary>
        /// Posts no body and ignores the reply. The nullable cdOrdemProducao is forwarded as given
        /// alongside the other thirteen pairs.
        /// </summary>
        public async Task ProduzirVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao, int cdTurno, int qtVolume, decimal qtPeso, string nrMartelo, string cdUsuario, string cdPrograma, int cdPlataforma, int? cdOrdemProducao, int nrSIF)
        {
            await PostAsync<object>(null, "produzir_volume", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdItem", cdItem, "dtAbate", dtAbate, "dtProducao", dtProducao, "cdTurno", cdTurno, "qtVolume", qtVolume, "qtPeso", qtPeso, "nrMartelo", nrMartelo, "cdUsuario", cdUsuario, "cdPrograma", cdPrograma, "cdPlataforma", cdPlataforma, "cdOrdemProducao", cdOrdemProducao, "nrSIF", nrSIF);
        }

        /// <summary>
        /// The Item is the body; the barcode and location are sent as pairs, and the reply is read
        /// as a ControleEstoque.
        /// </summary>
        public async Task<ControleEstoque> ValidarEntradaEstoque(int cdEmpresa, int cdFilial, Item item, string cdBarra)
        {
            return await this.PostAsync<ControleEstoque>(item, "validar_entrada_estoque", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdBarra", cdBarra);
        }

        /// <summary>
        /// The reply is read as a Result&lt;Palete&gt; wrapper rather than a bare Palete, as are
        /// the remaining calls in this class.
        /// </summary>
        public async Task<Result<Palete>> ValidarOrigemTransformacaoItem(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await this.PostAsync<Result<Palete>>(null, "validar_origem_transformacao_item", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdBarraPalete", cdBarraPalete);
        }

        /// <summary>
        /// The three print flags are forwarded unchanged. The platform key is named "plataforma"
        /// here but "cdPlataforma" in the other calls.
        /// </summary>
        public async Task<Result<ItemTransformadorDTC>> ValidarDestinoTransformacaoItem(int cdEmpresa, int cdFilial, int plataforma, string cdPaleteOrigem, int cdItemOrigem, int cdItemDestino, bool imprimirVolume, bool imprimirPalete, bool imprimirTransformacao)
        {
            return await this.PostAsync<Result<ItemTransformadorDTC>>(null, "validar_destino_transformacao_item", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "plataforma", plataforma, "cdPaleteOrigem", cdPaleteOrigem, "cdItemOrigem", cdItemOrigem, "cdItemDestino", cdItemDestino, "imprimirVolume", imprimirVolume, "imprimirPalete", imprimirPalete, "imprimirTransformacao", imprimirTransformacao);
        }

        /// <summary>
        /// The ControleEstoque list is the only part sent as the body; everything else, including
        /// gerarCbCaixa, goes as named pairs.
        /// </summary>
        public async Task<Result<Palete>> GerarEntradaEstoque(int cdEmpresa, int cdFilial, int cdPlataforma, int cdMotivo, int cdItem, List<ControleEstoque> listaCE, string cdUsuario, string cdPrograma, bool gerarCbCaixa)
        {
            return await this.PostAsync<Result<Palete>>(listaCE, "gerar_entrada_estoque", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdPlataforma", cdPlataforma, "cdMotivo", cdMotivo, "cdItem", cdItem, "cdUsuario", cdUsuario, "cdPrograma", cdPrograma, "gerarCbCaixa", gerarCbCaixa);
        }

        /// <summary>
        /// The pallet is identified by its barcode in cbPalete, and a free-text observacao is sent
        /// with no body.
        /// </summary>
        public async Task<Result<Palete>> GerarBaixaEstoque(int cdEmpresa, int cdFilial, int cdPlataforma, int cdMotivo, string cbPalete, string cdUsuario, string cdPrograma, string observacao)
        {
            return await this.PostAsync<Result<Palete>>(null, "gerar_baixa_estoque", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdPlataforma", cdPlataforma, "cdMotivo", cdMotivo, "cbPalete", cbPalete, "cdUsuario", cdUsuario, "cdPrograma", cdPrograma, "observacao", observacao);
        }

        /// <summary>
        /// Sends the keys "programa" and "usuario" rather than the "cdPrograma" and "cdUsuario"
        /// names used by the other write calls.
        /// </summary>
        public async Task<Result<Palete>> TransformarItem(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdItemDestino, int cdPlataforma, string programa, string usuario, bool imprimirVolume, bool imprimirPalete, bool imprimirTransformacao)
        {
            return await this.PostAsync<Result<Palete>>(null, "transformar_item", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdBarraPalete", cdBarraPalete, "cdItemDestino", cdItemDestino, "cdPlataforma", cdPlataforma, "programa", programa, "usuario", usuario, "imprimirVolume", imprimirVolume, "imprimirPalete", imprimirPalete, "imprimirTransformacao", imprimirTransformacao);
        }
    }
}
