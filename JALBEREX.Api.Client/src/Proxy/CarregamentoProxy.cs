/*
 * Client-side implementation of ICarregamentoService that turns each service call into one HTTP
 * request on the carregamento route, through GetAsync or PostAsync inherited from ClientBase.
 * Every method passes an action name followed by alternating name and value arguments, and the
 * name strings are what the server receives, so renaming a C# parameter leaves the request
 * unchanged while editing a literal does not. Objects, lists or anonymous wrappers go as the POST
 * body, and many POSTs send null and carry everything in the named values. The class declares no
 * fields of its own, and every method except CompararContainer is asynchronous.
 */
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    /// <summary>
    /// Proxy for the "carregamento" route.
    /// </summary>
    public class CarregamentoProxy : ClientBase, ICarregamentoService
    {
        /// <summary>
        /// The route is formed by plain string concatenation, so ClientConfig.BASEURL must already
        /// end with whatever separator the server path needs; for example, a base ending in "api/"
        /// gives "api/carregamento".
        /// </summary>
        public CarregamentoProxy() : base(ClientConfig.BASEURL + "carregamento") { }

        /// <summary>
        /// cdOrdem and cdDestino are nullable and are handed to GetAsync as they are, so ClientBase
        /// decides how a null value appears in the request.
        /// </summary>
        public async Task<List<OrdemCarregamento>> ListarOrdemAberta(int cdEmpresa, int cdFilial, int? cdOrdem, int? cdDestino, int cdDoca)
        {
            return await this.GetAsync<List<OrdemCarregamento>>("listar_ordem_aberta", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdem", cdOrdem, "cdDestino", cdDestino, "cdDoca", cdDoca);
        }

        public async Task<OrdemCarregamento> ObterOrdem(int cdEmpresa, int cdFilial, int cdOrdem)
        {
            return await this.GetAsync<OrdemCarregamento>("obter_ordem", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdem", cdOrdem);
        }

        /// <summary>
        /// C# binds optional defaults at the call site from the declared type, so callers holding
        /// an ICarregamentoService get the interface's defaults. These values (idTipo 1,
        /// nrRegistroPortaria null, idSomenteDisponivel true) apply only to calls typed as
        /// CarregamentoProxy.
        /// </summary>
        public async Task<List<ItemOrdemCarregamento>> ListarItem(int? cdOrdemCgt, int idTipo = 1, int? nrRegistroPortaria = null, bool idSomenteDisponivel = true)
        {
            return await this.GetAsync<List<ItemOrdemCarregamento>>("listar_item", "cdOrdemCgt", cdOrdemCgt, "idTipo", idTipo, "nrRegistroPortaria", nrRegistroPortaria, "idSomenteDisponivel", idSomenteDisponivel);
        }

        public async Task<SubItemOrdemCarregamento> ObterSubItemPorCB(int cdOrdemCgt, string cdBarraPalete, string idTipoMvt, int idTipo)
        {
            return await this.GetAsync<SubItemOrdemCarregamento>("obter_sub_item_por_cb", "cdOrdemCgt", cdOrdemCgt, "cdBarraPalete", cdBarraPalete, "idTipoMvt", idTipoMvt, "idTipo", idTipo);
        }

        public async Task<Palete> ObterPalete(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdBarraPalete)
        {
            return await this.GetAsync<Palete>("obter_palete", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt, "cdBarraPalete", cdBarraPalete);
        }

        /// <summary>
        /// All six filters are required here, including the three strings, and each is forwarded
        /// under its own literal name.
        /// </summary>
        public async Task<List<CaixaOrdemCarregamento>> ListarCaixa(int cdOrdemCgt, int cdItemOrdemCgt, int cdSubItemOrdemCgt, string idStatus, string cdBarraCaixa, string cdBarraPalete)
        {
            return await this.GetAsync<List<CaixaOrdemCarregamento>>("listar_caixa", "cdOrdemCgt", cdOrdemCgt, "cdItemOrdemCgt", cdItemOrdemCgt, "cdSubItemOrdemCgt", cdSubItemOrdemCgt, "idStatus", idStatus, "cdBarraCaixa", cdBarraCaixa, "cdBarraPalete", cdBarraPalete);
        }

        public async Task<CaixaOrdemCarregamento> ObterCaixaPorCB(int cdOrdemCgt, string cdBarraVolume, string idTipoMvt)
        {
            return await this.GetAsync<CaixaOrdemCarregamento>("obter_caixa_por_cb", "cdOrdemCgt", cdOrdemCgt, "cdBarraVolume", cdBarraVolume, "idTipoMvt", idTipoMvt);
        }

        /// <summary>
        /// The whole order object is the POST body and no named values are added, so everything the
        /// server needs must already be set on ordem; the response is read as object and discarded.
        /// </summary>
        public async Task AtualizarDadosEmbarque(OrdemCarregamento ordem)
        {
            await this.PostAsync<object>(ordem, "atualizar_dados_embarque");
        }

        public async Task<OrdemCarregamento> ValidarFinalizacaoEmbarque(int cdEmpresa, int cdFilial, int cdOrdemCgt)
        {
            return await this.GetAsync<OrdemCarregamento>("validar_finalizacao_embarque", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt);
        }

        /// <summary>
        /// cdOrdemCgt is a long here, in ValidarPesoAberto and in the two ExigenciaCgt calls, while
        /// most other actions take int; the server's answer comes back as a plain string.
        /// </summary>
        public async Task<string> ValidarPesoMaximoOrdem(int cdEmpresa, int cdFilial, long cdOrdemCgt)
        {
            return await this.GetAsync<string>("validar_peso_maximo_ordem", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt);
        }

        /// <summary>
        /// The GET result is discarded, so the only outcome a caller sees is the task completing or
        /// faulting with whatever GetAsync raises.
        /// </summary>
        public async Task ValidarPesoAberto(int cdEmpresa, int cdFilial, long cdOrdemCgt)
        {
            await this.GetAsync<object>("validar_peso_aberto", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt);
        }

        /// <summary>
        /// This is a POST with a null body, and the order and user travel only as named values.
        /// </summary>
        public async Task FinalizarConferenciaEmbarque(int cdOrdemCgt, string cdUsuario)
        {
            await this.PostAsync<object>(null, "finalizar_conferencia_embarque", "cdOrdemCgt", cdOrdemCgt, "cdUsuario", cdUsuario);
        }

        public async Task<ExigenciaCgt> ObterExigenciaCgt(long cdOrdemCgt)
        {
            return await this.GetAsync<ExigenciaCgt>("obter_exigencia_cgt", "cdOrdemCgt", cdOrdemCgt);
        }

        public async Task AtualizarExigenciaCgt(ExigenciaCgt exigencia)
        {
            await this.PostAsync<object>(exigencia, "atualizar_exigencia_cgt");
        }

        public async Task<ConsistenciaCarregamentoRecebimento> ObterConsistencia(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdItem, int idTipo)
        {
            return await this.GetAsync<ConsistenciaCarregamentoRecebimento>("obter_consistencia", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt, "cdItem", cdItem, "idTipo", idTipo);
        }

        public async Task<List<EstoqueSeparacao>> ListarEstoqueSeparacao(int cdEmpresa, int cdFilial, int cdCamara, int cdDoca, int? cdOrdemCgt)
        {
            return await this.GetAsync<List<EstoqueSeparacao>>("listar_estoque_separacao", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdCamara", cdCamara, "cdDoca", cdDoca, "cdOrdemCgt", cdOrdemCgt);
        }

        public async Task<EstoqueSeparacao> ConsultarEstoqueSeparacao(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await this.GetAsync<EstoqueSeparacao>("consultar_estoque_separacao", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdBarraPalete", cdBarraPalete);
        }

        public async Task EnderecarEstoqueSeparacaoDoca(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdUsuario, string cdPrograma)
        {
            await this.PostAsync<object>(null, "enderecar_estoque_separacao_doca", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdBarraPalete", cdBarraPalete, "cdUsuario", cdUsuario, "cdPrograma", cdPrograma);
        }

        public async Task<List<TipoPaleteFisico>> ListarTiposPaletesFisicos(int cdEmpresa, int cdFilial)
        {
            return await this.GetAsync<List<TipoPaleteFisico>>("listar_tipos_paletes_fisicos", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial);
        }

        /// <summary>
        /// The list of physical pallets is the body and the order number is added as a named value,
        /// so the server gets both from one request.
        /// </summary>
        public async Task AtualizarPaleteFisico(List<OrdemCarregamentoPaleteFisico> paletes, int cdOrdemCgt)
        {
            await this.PostAsync<object>(paletes, "atualizar_palete_fisico", "cdOrdemCgt", cdOrdemCgt);
        }

        public async Task<int> RetornarQtdPaleteEmbarcado(int cdEmpresa, int cdFilial, int cdOrdemCgt)
        {
            return await this.GetAsync<int>("retornar_qtd_palete_embarcado", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt);
        }

        /// <summary>
        /// Like ValidarPesoAberto, nothing is returned and qtCarregada is sent as given; only
        /// completion or a failure from GetAsync is observable.
        /// </summary>
        public async Task ValidarLimiteDeEmbarque(int cdEmpresa, int cdFilial, int cdOrdemCgt, int qtCarregada)
        {
            await this.GetAsync<object>("validar_limite_de_embarque", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt, "qtCarregada", qtCarregada);
        }

        /// <summary>
        /// The pallet is the body, while the order, item, sequence and the two flags go as named
        /// values; cdItemOrdemCgt and nrSequenciaCgt may be null. The reply is deserialized into
        /// Result&lt;List&lt;Reserva&gt;&gt;.
        /// </summary>
        public async Task<Result<List<Reserva>>> ValidarReserva(Palete palete, int cdOrdemCgt, int? cdItemOrdemCgt, int? nrSequenciaCgt, bool idOrdemComReserva, bool idValidarEnderecoReserva)
        {
            return await this.PostAsync<Result<List<Reserva>>>(palete, "validar_reserva", "cdOrdemCgt", cdOrdemCgt, "cdItemOrdemCgt", cdItemOrdemCgt, "nrSequenciaCgt", nrSequenciaCgt, "idOrdemComReserva", idOrdemComReserva, "idValidarEnderecoReserva", idValidarEnderecoReserva);
        }

        /// <summary>
        /// The body is an anonymous object whose properties are named lstLoteInterno and
        /// lstShippingMark after the parameters, so renaming either parameter renames the body
        /// properties.
        /// </summary>
        public async Task ValidarEmbarqueControleLoteShipping(int cdEmpresa, int cdFilial, int cdItem, List<string> lstLoteInterno, List<string> lstShippingMark, int cdOrdemCgt)
        {
            await this.PostAsync<object>(new { lstLoteInterno, lstShippingMark }, "validar_embarque_controle_lote_shipping", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdItem", cdItem, "cdOrdemCgt", cdOrdemCgt);
        }

        /// <summary>
        /// This follows the same anonymous-wrapper pattern: the body carries properties ce and
        /// itemCgt, and no named values are sent.
        /// </summary>
        public async Task ValidarEmbarqueRemessaArmExp(ControleEstoque ce, ItemOrdemCarregamento itemCgt)
        {
            await this.PostAsync<object>(new { ce, itemCgt }, "validar_embarque_remessa_arm_exp");
        }

        /// <summary>
        /// The order is the body, and the barcode, user, program, platform and the nullable
        /// filtroTipoConferencia go as named values. EmbarqueDinamicoCaixa below is identical
        /// except that it sends cdBarraVolume instead of cdBarraPalete to a different action.
        /// </summary>
        public async Task EmbarqueDinamicoPalete(OrdemCarregamento ordem, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma, long? filtroTipoConferencia)
        {
            await this.PostAsync<object>(ordem, "embarque_dinamico_palete", "cdBarraPalete", cdBarraPalete, "cdUsuario", cdUsuario, "cdPrograma", cdPrograma, "cdPlataforma", cdPlataforma, "filtroTipoConferencia", filtroTipoConferencia);
        }

        public async Task EmbarqueDinamicoCaixa(OrdemCarregamento ordem, string cdBarraVolume, string cdUsuario, string cdPrograma, int cdPlataforma, long? filtroTipoConferencia)
        {
            await this.PostAsync<object>(ordem, "embarque_dinamico_caixa", "cdBarraVolume", cdBarraVolume, "cdUsuario", cdUsuario, "cdPrograma", cdPrograma, "cdPlataforma", cdPlataforma, "filtroTipoConferencia", filtroTipoConferencia);
        }

        /// <summary>
        /// The order and the volume list are wrapped in one anonymous body with properties ordemCgt
        /// and volumes. The filter is sent under the literal "FiltroTipoConferencia", capitalized,
        /// whereas the two dynamic-boarding methods send "filtroTipoConferencia". The server's
        /// reply is returned as a string.
        /// </summary>
        public async Task<string> EmbarquePaleteVolumeFracionado(int cdEmpresa, int cdFilial, OrdemCarregamento ordemCgt, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma, List<ControleEstoque> volumes, long? FiltroTipoConferencia)
        {
            return await this.PostAsync<string>(new { ordemCgt, volumes }, "embarque_palete_volume_fracionado", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdBarraPalete", cdBarraPalete, "cdUsuario", cdUsuario, "cdPrograma", cdPrograma, "cdPlataforma", cdPlataforma, "FiltroTipoConferencia", FiltroTipoConferencia);
        }

        /// <summary>
        /// The sub-item object is the body, and idTipoCancelamento with the user, program and
        /// platform go as named values.
        /// </summary>
        public async Task CancelarEmbarque(int cdEmpresa, int cdFilial, int idTipoCancelamento, SubItemOrdemCarregamento subItem, string cdUsuario, string cdPrograma, int cdPlataforma)
        {
            await this.PostAsync<object>(subItem, "cancelar_embarque", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "idTipoCancelamento", idTipoCancelamento, "cdUsuario", cdUsuario, "cdPrograma", cdPrograma, "cdPlataforma", cdPlataforma);
        }

        public async Task<Palete> ValidarPaletizacaoCaixa(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await this.GetAsync<Palete>("validar_paletizacao_caixa", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdBarraPalete", cdBarraPalete);
        }

        /// <summary>
        /// The boxes are the body and the target pallet barcode is a named value; the server's
        /// reply is read as a Palete.
        /// </summary>
        public async Task<Palete> CancelarEmbarqueComPaletizacao(int cdEmpresa, int cdFilial, List<CaixaOrdemCarregamento> listaCaixa, string cdUsuario, string cdBarraPaleteDestino, string cdPrograma, bool ordemComReserva, int cdPlataforma)
        {
            return await this.PostAsync<Palete>(listaCaixa, "cancelar_embarque_com_paletizacao", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdUsuario", cdUsuario, "cdBarraPaleteDestino", cdBarraPaleteDestino, "cdPrograma", cdPrograma, "ordemComReserva", ordemComReserva, "cdPlataforma", cdPlataforma);
        }

        public async Task ValidarEmbarqueLocalAnalise(List<ControleEstoque> lstCaixas)
        {
            await this.PostAsync<object>(lstCaixas, "validar_embarque_local_analise");
        }

        /// <summary>
        /// Runs synchronously by blocking the calling thread on GetAsync through
        /// GetAwaiter().GetResult(), which rethrows the original exception rather than an
        /// AggregateException; every other method here returns a Task.
        /// </summary>
        public string CompararContainer(int cdEmpresa, int cdFilial, int cdOrdemCgt, string nrContainer)
        {
            return this.GetAsync<string>("comparar_container", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdOrdemCgt", cdOrdemCgt, "nrContainer", nrContainer).GetAwaiter().GetResult();
        }
    }
}
