/*
 * Declares the asynchronous contract for loading orders (OrdemCarregamento). It covers listing and
 * reading orders, items, pallets and boxes, loading by pallet or box barcode, and checks on
 * weight, limits, reservations, lots and analysis locations. It also covers finishing or
 * cancelling loading and handling separation stock and physical pallets. All members return Task
 * except CompararContainer.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service do carregamento.
    /// </summary>
    public interface ICarregamentoService
    {
        /// <summary>
        /// cdOrdem and cdDestino are nullable and so act as optional filters, while cdDoca is
        /// always required.
        /// </summary>
        Task<List<OrdemCarregamento>> ListarOrdemAberta(int cdEmpresa, int cdFilial, int? cdOrdem, int? cdDestino, int cdDoca);

        Task<OrdemCarregamento> ObterOrdem(int cdEmpresa, int cdFilial, int cdOrdem);

        /// <summary>
        /// The order code itself is nullable. Defaults are idTipo 1, no nrRegistroPortaria, and
        /// idSomenteDisponivel true, so only available items are requested unless the caller passes
        /// false.
        /// </summary>
        Task<List<ItemOrdemCarregamento>> ListarItem(int? cdOrdemCgt, int idTipo = 1, int? nrRegistroPortaria = null, bool idSomenteDisponivel = true);

        Task<SubItemOrdemCarregamento> ObterSubItemPorCB(int cdOrdemCgt, string cdBarraPalete, string idTipoMvt, int idTipo);

        Task<Palete> ObterPalete(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdBarraPalete);

        Task<List<CaixaOrdemCarregamento>> ListarCaixa(int cdOrdemCgt, int cdItemOrdemCgt, int cdSubItemOrdemCgt, string idStatus, string cdBarraCaixa, string cdBarraPalete);

        Task<CaixaOrdemCarregamento> ObterCaixaPorCB(int cdOrdemCgt, string cdBarraVolume, string idTipoMvt);

        Task AtualizarDadosEmbarque(OrdemCarregamento ordem);

        Task<OrdemCarregamento> ValidarFinalizacaoEmbarque(int cdEmpresa, int cdFilial, int cdOrdemCgt);

        /// <summary>
        /// Takes cdOrdemCgt as long, unlike most members that take int, and returns a string,
        /// whereas ValidarPesoAberto below returns only a Task.
        /// </summary>
        Task<string> ValidarPesoMaximoOrdem(int cdEmpresa, int cdFilial, long cdOrdemCgt);

        Task ValidarPesoAberto(int cdEmpresa, int cdFilial, long cdOrdemCgt);

        Task FinalizarConferenciaEmbarque(int cdOrdemCgt, string cdUsuario);

        Task<ExigenciaCgt> ObterExigenciaCgt(long cdOrdemCgt);

        Task AtualizarExigenciaCgt(ExigenciaCgt exigencia);

        Task<ConsistenciaCarregamentoRecebimento> ObterConsistencia(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdItem, int idTipo);

        Task<List<EstoqueSeparacao>> ListarEstoqueSeparacao(int cdEmpresa, int cdFilial, int cdCamara, int cdDoca, int? cdOrdemCgt);

        Task<EstoqueSeparacao> ConsultarEstoqueSeparacao(int cdEmpresa, int cdFilial, string cdBarraPalete);

        Task EnderecarEstoqueSeparacaoDoca(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdUsuario, string cdPrograma);

        Task<List<TipoPaleteFisico>> ListarTiposPaletesFisicos(int cdEmpresa, int cdFilial);

        Task AtualizarPaleteFisico(List<OrdemCarregamentoPaleteFisico> paletes, int cdOrdemCgt);

        Task<int> RetornarQtdPaleteEmbarcado(int cdEmpresa, int cdFilial, int cdOrdemCgt);

        Task ValidarLimiteDeEmbarque(int cdEmpresa, int cdFilial, int cdOrdemCgt, int qtCarregada);

        /// <summary>
        /// Returns its outcome wrapped in Result&lt;List&lt;Reserva&gt;&gt;. The item and sequence
        /// are nullable, and two flags say whether the order has reservations and whether the
        /// reservation address is checked.
        /// </summary>
        Task<Result<List<Reserva>>> ValidarReserva(Palete palete, int cdOrdemCgt, int? cdItemOrdemCgt, int? nrSequenciaCgt, bool idOrdemComReserva, bool idValidarEnderecoReserva);

        Task ValidarEmbarqueControleLoteShipping(int cdEmpresa, int cdFilial, int cdItem, List<string> lstLoteInterno, List<string> lstShippingMark, int cdOrdemCgt);

        Task ValidarEmbarqueRemessaArmExp(ControleEstoque ce, ItemOrdemCarregamento itemCgt);

        /// <summary>
        /// EmbarqueDinamicoPalete and EmbarqueDinamicoCaixa share one parameter shape and differ
        /// only in taking a pallet barcode or a volume barcode.
        /// </summary>
        Task EmbarqueDinamicoPalete(OrdemCarregamento ordem, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma, long? filtroTipoConferencia);

        Task EmbarqueDinamicoCaixa(OrdemCarregamento ordem, string cdBarraVolume, string cdUsuario, string cdPrograma, int cdPlataforma, long? filtroTipoConferencia);

        /// <summary>
        /// Takes company and branch in addition to the order object, a list of ControleEstoque
        /// volumes, and returns a string.
        /// </summary>
        Task<string> EmbarquePaleteVolumeFracionado(int cdEmpresa, int cdFilial, OrdemCarregamento ordemCgt, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma, List<ControleEstoque> volumes, long? FiltroTipoConferencia);

        Task CancelarEmbarque(int cdEmpresa, int cdFilial, int idTipoCancelamento, SubItemOrdemCarregamento subItem, string cdUsuario, string cdPrograma, int cdPlataforma);

        Task<Palete> ValidarPaletizacaoCaixa(int cdEmpresa, int cdFilial, string cdBarraPalete);

        Task<Palete> CancelarEmbarqueComPaletizacao(int cdEmpresa, int cdFilial, List<CaixaOrdemCarregamento> listaCaixa, string cdUsuario, string cdBarraPaleteDestino, string cdPrograma, bool ordemComReserva, int cdPlataforma);

        Task ValidarEmbarqueLocalAnalise(List<ControleEstoque> lstCaixas);

        /// <summary>
        /// The only synchronous member of this contract; it returns a string for the given order
        /// and container number.
        /// </summary>
        string CompararContainer(int cdEmpresa, int cdFilial, int cdOrdemCgt, string nrContainer);
    }
}
