/*
 * Client for the "recebimento" route that implements IRecebimentoService by handing every call to
 * ClientBase. Each method names an action, then passes alternating key strings and values, so the
 * keys written here are exactly what ClientBase receives. Lookups and most checks go through
 * GetAsync; calls that send objects or change state use PostAsync, with a body that is null, one
 * entity or list, or an anonymous object that bundles several. The class declares no fields, so
 * the only state involved is whatever ClientBase keeps from the constructor's URL. Two receipt
 * methods pass the destination pallet through PaleteNovo before posting.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using JALBEREX.Core.Domain.Business;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JALBEREX.Api.Client.Proxy
{
    /// <summary>
    /// Receipt proxy on the "recebimento" base route.
    /// </summary>
    public class RecebimentoProxy : ClientBase , IRecebimentoService
    {
        /// <summary>
        /// "recebimento" is joined to BASEURL by plain concatenation, so any separator between the
        /// two must already be at the end of BASEURL.
        /// </summary>
        public RecebimentoProxy()
            : base(ClientConfig.BASEURL + "recebimento")
        {

        }

        public async Task<List<OrdemCarregamento>> Listar(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdDoca)
        {
            // All four filters are sent on every call, including zero values; what the server does
            // with a zero filter is not set here.
            return await this.GetAsync<List<OrdemCarregamento>>("listar", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt, "cdDoca", cdDoca);
        }

        public async Task<List<ItemOrdemCarregamento>> ListarItem(int? cdOrdemCgt, int idTipo, int? cdItemOrdemCgt, int? nrRegistroPortaria, bool idSomenteDisponivel)
        {
            // The nullable filters are forwarded as given, so null reaches ClientBase unchanged.
            // The boolean idSomenteDisponivel travels as an ordinary named pair.
            return await this.GetAsync<List<ItemOrdemCarregamento>>("listar_item", "cdOrdemCgt", cdOrdemCgt, "idTipo", idTipo, "cdItemOrdemCgt", cdItemOrdemCgt, "nrRegistroPortaria", nrRegistroPortaria, "idSomenteDisponivel", idSomenteDisponivel);
        }

        public async Task<List<SubItemOrdemCarregamento>> ListarSubItem(int cdOrdemCgt, int cdItemOrdemCgt, string idStatus, int idTipo)
        {
            // idStatus is a string and can be null; it is passed through without checks.
            return await this.GetAsync<List<SubItemOrdemCarregamento>>("listar_sub_item", "cdOrdemCgt", cdOrdemCgt, "cdItemOrdemCgt", cdItemOrdemCgt, "idStatus", idStatus, "idTipo", idTipo);
        }

        public async Task<List<CaixaOrdemCarregamento>> ListarCaixa(int cdOrdemCgt, int cdItemOrdemCgt = 0, int cdSubItemOrdemCgt = 0, string idStatus = null, string cdBarraCaixa = null, string cdBarraPalete = null)
        {
            // Defaulted arguments are still sent. For example, ListarCaixa(10) sends cdOrdemCgt
            // 10, cdItemOrdemCgt 0 and cdSubItemOrdemCgt 0, plus null for idStatus, cdBarraCaixa
            // and cdBarraPalete.
            return await this.GetAsync<List<CaixaOrdemCarregamento>>("listar_caixa", "cdOrdemCgt", cdOrdemCgt, "cdItemOrdemCgt", cdItemOrdemCgt, "cdSubItemOrdemCgt", cdSubItemOrdemCgt, "idStatus", idStatus, "cdBarraCaixa", cdBarraCaixa, "cdBarraPalete", cdBarraPalete);
        }

        public async Task<List<LocalEstoque>> ListarLocalEstoqueRecebimento(int cdEmpresa, int cdFilial)
        {
            return await this.GetAsync<List<LocalEstoque>>("listar_local_estoque_recebimento", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial);
        }

        public async Task<int> RetornaOrdemPendenteUsuario(string cdUsuario)
        {
            // The int comes straight from the server for this user; the value that means "no
            // pending order" is not defined in this class.
            return await this.GetAsync<int>("retorna_ordem_pendente_usuario", "cdUsuario", cdUsuario);
        }

        public async Task<Result<SubItemOrdemCarregamento>> RetornaSubItemOrdemPorCB(int cdOrdemCgt, string cdBarraPalete, string status, int tipoOrdem)
        {
            // Pallet lookup by barcode. The keys "status" and "tipoOrdem" have no "cd"/"id"
            // prefix, unlike most keys in this class.
            return await this.GetAsync<Result<SubItemOrdemCarregamento>>("retorna_sub_item_ordem_por_cb", "cdOrdemCgt", cdOrdemCgt, "cdBarraPalete", cdBarraPalete, "status", status, "tipoOrdem", tipoOrdem);
        }

        public async Task<Result<CaixaOrdemCarregamento>> RetornaCaixaOrdemPorCB(int cdOrdemCgt, string cdBarraVolume, string status, int tipoOrdem)
        {
            // Same shape as the pallet lookup, but the barcode goes under "cdBarraVolume" and the
            // result is wrapped as Result<CaixaOrdemCarregamento>.
            return await this.GetAsync<Result<CaixaOrdemCarregamento>>("retorna_caixa_ordem_por_cb", "cdOrdemCgt", cdOrdemCgt, "cdBarraVolume", cdBarraVolume, "status", status, "tipoOrdem", tipoOrdem);
        }

        public async Task<List<SubItemOrdemCarregamento>> ListarSubItemOrdemPorCB(int cdOrdemCgt, int cdItemOrdemCgt, string cdBarraPalete, string status, int tipoOrdem)
        {
            // List version of the pallet lookup that also narrows by cdItemOrdemCgt, and it
            // returns a plain list instead of a Result.
            return await this.GetAsync<List<SubItemOrdemCarregamento>>("listar_sub_item_ordem_por_cb", "cdOrdemCgt", cdOrdemCgt, "cdItemOrdemCgt", cdItemOrdemCgt, "cdBarraPalete", cdBarraPalete, "status", status, "tipoOrdem", tipoOrdem);
        }

        public async Task<List<ControleEstoque>> ListarConferenciaFatoOC(int cdEmpresa, int cdFilial, int cdOrdemCgt)
        {
            // Returns the ControleEstoque rows recorded for the order's physical count.
            return await this.GetAsync<List<ControleEstoque>>("listar_conferencia_fato_oc", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt);
        }

        public async Task ValidarCsnRecebimento(int ordemCgt)
        {
            // The GetAsync result is discarded, so the call only completes or fails. The key is
            // "ordemCgt", not the "cdOrdemCgt" used elsewhere.
            await this.GetAsync<object>("validar_csn_recebimento", "ordemCgt", ordemCgt);
        }

        public async Task<Palete> ValidarPaletizacaoCaixa(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await this.GetAsync<Palete>("validar_paletizacao_caixa", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdBarraPalete", cdBarraPalete);
        }

        public async Task ValidarDevolucaoPalete(Palete palete, int cdOrdemCgt)
        {
            // The pallet is the request body and the order number rides as a named pair.
            await this.PostAsync<object>(palete, "validar_devolucao_palete", "cdOrdemCgt", cdOrdemCgt);
        }

        public async Task<Result<object>> ConferirRecebimento(int cdOrdemCgt)
        {
            // Returns the server's Result<object> as is; no fields are checked here.
            return await this.GetAsync<Result<object>>("conferir_recebimento", "cdOrdemCgt", cdOrdemCgt);
        }

        public async Task<bool> ValidarTransferenciaPaleteSequestro(Palete paleteOrg, Palete paleteDst, List<CaixaOrdemCarregamento> listaCaixa, ControleEstoque CaixaAdd)
        {
            // Renaming any of these four parameters renames its anonymous-object member, which
            // changes the body's shape. This overload returns the server's bool.
            return await this.PostAsync<bool>(new { paleteOrg, paleteDst, listaCaixa, CaixaAdd }, "validar_transferencia_palete_sequestro");
        }

        public async Task ValidarTransferenciaPaleteSequestro(List<ControleEstoque> lstDestino, ControleEstoque caixa)
        {
            // Posts to the same action as the four-object overload but with a two-member body {
            // lstDestino, caixa }, and it discards the result.
            await this.PostAsync<object>(new { lstDestino, caixa }, "validar_transferencia_palete_sequestro");
        }

        public async Task<string> RecebimentoRgPortariaCompra(int cdEmpresa, int cdFilial, int nrRegistroPortaria, int cdOrdemCgt, int cdItem, int nrSif, string cdBarra, List<SubItemOrdemCarregamento> lote, string dsObservacao, string cdUsuario, string cdPrograma, int? cdLocalEstoqueDestino, int CompraDevolTrasnf, int? cdLocalEstocagem, string cdBarraPaleteAgrupador, int? cdMotivoSequestro)
        {
            // Only lote is the body; every other argument is a named pair. Keys such as
            // "CompraDevolTrasnf" are sent exactly as spelled, and the nullable location and
            // reason codes pass through even when null.
            return await this.PostAsync<string>(lote, "recebimento_rg_portaria_compra", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "nrRegistroPortaria", nrRegistroPortaria, "cdOrdemCgt", cdOrdemCgt, "cdItem", cdItem, "nrSif", nrSif, "cdBarra", cdBarra, "dsObservacao", dsObservacao, "cdUsuario", cdUsuario, "cdPrograma", cdPrograma, "cdLocalEstoqueDestino", cdLocalEstoqueDestino, "CompraDevolTrasnf", CompraDevolTrasnf, "cdLocalEstocagem", cdLocalEstocagem, "cdBarraPaleteAgrupador", cdBarraPaleteAgrupador, "cdMotivoSequestro", cdMotivoSequestro);
        }

        public async Task RecuperarEstoqueMatriz(int cdEmpresaOrg, int cdFilialOrg, string cdBarra, int cdEmpresaDst, int cdFilialDst)
        {
            // Sends both the origin and the destination company/branch, so the order of the Org
            // and Dst pairs must match what the server reads.
            await this.PostAsync<object>(null, "recuperar_estoque_matriz", "cdEmpresaOrg", cdEmpresaOrg, "cdFilialOrg", cdFilialOrg, "cdBarra", cdBarra, "cdEmpresaDst", cdEmpresaDst, "cdFilialDst", cdFilialDst);
        }

        public async Task<Palete> ReceberPaleteTransferencia(Filial filial, OrdemCarregamento ordemCgt, Palete palete, string cdUsuario, string cdPrograma, int cdPlataforma, string dsObs, int idControleCB, int? cdLocalEstocagem, string cdPaleteAgrupador)
        {
            // filial, ordemCgt and palete are bundled into one body; user, program, platform and
            // location details go as named pairs.
            return await this.PostAsync<Palete>(new { filial, ordemCgt, palete }, "receber_palete_transferencia", "cdUsuario", cdUsuario, "cdPrograma", cdPrograma, "cdPlataforma", cdPlataforma, "dsObs", dsObs, "idControleCB", idControleCB, "cdLocalEstocagem", cdLocalEstocagem, "cdPaleteAgrupador", cdPaleteAgrupador);
        }

        public async Task ValidarDevolucaoCaixa(ControleEstoque caixaCE, int cdOrdemCgt)
        {
            // The count entry for the box is the body, with the order number alongside as a named
            // pair.
            await this.PostAsync<object>(caixaCE, "validar_devolucao_caixa", "cdOrdemCgt", cdOrdemCgt);
        }

        /// <summary>
        /// A new pallet has no status yet: its Status reads IdStatus, which carries the value, so a Status
        /// that cannot be read is left out.
        /// </summary>
        private static JObject PaleteNovo(Palete palete) => JObject.FromObject(palete, JsonSerializer.Create(new JsonSerializerSettings { Error = (s, e) => e.ErrorContext.Handled = e.ErrorContext.Member as string == nameof(Palete.Status) }));

        public async Task<Palete> ReceberTransfCaixasAvulsas(int cdEmpresa, int cdFilial, int cdItem, int sifFornecedor, int registroPortaria, int cdOrdemCgt, List<CaixaOrdemCarregamento> listaCaixa, string cdUsuario, int cdLocalEstoque, Palete paleteDestino, string cdPrograma, int cdPlataforma, int? cdLocalEstocagem, string cdPaleteAgrupador)
        {
            // paleteDestino is swapped for the JObject made by PaleteNovo, while listaCaixa is
            // sent as given. The serializer's error handler marks an error handled only when its
            // member name equals nameof(Palete.Status). Any other serialization error is left
            // unhandled and surfaces from JObject.FromObject before PostAsync is called.
            return await this.PostAsync<Palete>(new { listaCaixa, paleteDestino = PaleteNovo(paleteDestino) }, "receber_transf_caixas_avulsas", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdItem", cdItem, "sifFornecedor", sifFornecedor, "registroPortaria", registroPortaria, "cdOrdemCgt", cdOrdemCgt, "cdUsuario", cdUsuario, "cdLocalEstoque", cdLocalEstoque, "cdPrograma", cdPrograma, "cdPlataforma", cdPlataforma, "cdLocalEstocagem", cdLocalEstocagem, "cdPaleteAgrupador", cdPaleteAgrupador);
        }

        public async Task<Palete> ReceberDevolucao(int cdEmpresa, int cdFilial, int cdItem, int sifFornecedor, int registroPortaria, int cdOrdemCgt, List<CaixaOrdemCarregamento> listaCaixa, string cdUsuario, int cdLocalEstoque, Palete paleteDestino, string cdPrograma, int cdPlataforma, int? cdLocalEstocagem, string cdPaleteAgrupador, int? cdMotivoSequestro)
        {
            // Same body preparation as ReceberTransfCaixasAvulsas, posted to "receber_devolucao"
            // with one extra pair, cdMotivoSequestro.
            return await this.PostAsync<Palete>(new { listaCaixa, paleteDestino = PaleteNovo(paleteDestino) }, "receber_devolucao", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdItem", cdItem, "sifFornecedor", sifFornecedor, "registroPortaria", registroPortaria, "cdOrdemCgt", cdOrdemCgt, "cdUsuario", cdUsuario, "cdLocalEstoque", cdLocalEstoque, "cdPrograma", cdPrograma, "cdPlataforma", cdPlataforma, "cdLocalEstocagem", cdLocalEstocagem, "cdPaleteAgrupador", cdPaleteAgrupador, "cdMotivoSequestro", cdMotivoSequestro);
        }

        public async Task CancelarRecebimentoCB(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdItemOrdemCgt, int cdSubItemOrdemCgt, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma)
        {
            // Identifies the pallet being cancelled by both its position in the order (order,
            // item, sub-item) and its barcode. Nothing is returned.
            await this.PostAsync<object>(null, "cancelar_recebimento_cb", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt, "cdItemOrdemCgt", cdItemOrdemCgt, "cdSubItemOrdemCgt", cdSubItemOrdemCgt, "cdBarraPalete", cdBarraPalete, "cdUsuario", cdUsuario, "cdPrograma", cdPrograma, "cdPlataforma", cdPlataforma);
        }

        public async Task CancelarRecebimentoOrdem(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdUsuario, string cdPrograma, int cdPlataforma)
        {
            // Order-level cancel: it sends no item or barcode keys, only company, branch, order
            // and audit fields.
            await this.PostAsync<object>(null, "cancelar_recebimento_ordem", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt, "cdUsuario", cdUsuario, "cdPrograma", cdPrograma, "cdPlataforma", cdPlataforma);
        }

        public async Task InserirConferenciaFato(List<ControleEstoque> caixasConferidas)
        {
            // The list of counted boxes is the entire request; no named pairs are sent.
            await this.PostAsync<object>(caixasConferidas, "inserir_conferencia_fato");
        }

        public async Task ExcluirConferenciaFato(int cdEmpresa, int cdFilial, int cdItem, string palete, string cdBarraVolume, int cdOrdemCgt, int cdItemOrdemCgt)
        {
            // The key "palete" carries the pallet barcode string, alongside "cdBarraVolume" for
            // the box.
            await this.PostAsync<object>(null, "excluir_conferencia_fato", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdItem", cdItem, "palete", palete, "cdBarraVolume", cdBarraVolume, "cdOrdemCgt", cdOrdemCgt, "cdItemOrdemCgt", cdItemOrdemCgt);
        }

        public async Task FinalizarConferenciaFato(Filial filial, OrdemCarregamento ordemCgt, string cdUsuario, string cdPrograma, int cdPlataforma, int? cdLocalEstocagem, string cdBarraPaleteAgrupador)
        {
            // Closes the physical count: company/branch and order go in the body, and the audit
            // and storage details are named pairs.
            await this.PostAsync<object>(new { filial, ordemCgt }, "finalizar_conferencia_fato", "cdUsuario", cdUsuario, "cdPrograma", cdPrograma, "cdPlataforma", cdPlataforma, "cdLocalEstocagem", cdLocalEstocagem, "cdBarraPaleteAgrupador", cdBarraPaleteAgrupador);
        }
    }
}
