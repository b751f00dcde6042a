/*
 * Declares the contract for an OrdemCarregamento workflow: reading orders, items, sub-items,
 * pallets and boxes; checking limits, weights, reservations and lots; embarking by pallet or box;
 * cancelling or correcting; and finalising the check. Orders are keyed by cdOrdemCgt, items add
 * idTipo and cdItemOrdemCgt, and sub-items and boxes are found by barcode strings. Every member
 * except CompararContainer returns a Task. Many validations return a bare Task, so a failure can
 * only surface as a faulted task. cdOrdemCgt is an int in most members but a long in
 * ObterExigenciaCgt and the ValidarPeso members; an int argument widens to long implicitly.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Core.Domain.Business
{
    public interface ICarregamentoBusiness
    {
        /// <summary>
        /// cdOrdem and cdDestino are nullable while cdDoca is required, so a dock code must always
        /// be supplied.
        /// </summary>
        Task<List<OrdemCarregamento>> ListarOrdemAberta(int cdEmpresa, int cdFilial, int? cdOrdem, int? cdDestino, int cdDoca);
        Task<OrdemCarregamento> ObterOrdem(int cdEmpresa, int cdFilial, int cdOrdem);
        /// <summary>
        /// Unlike ObterItem, the order, item and portaria codes here are nullable and only
        /// idSomenteDisponivel is required. An implementation can therefore be called with only
        /// some of them set.
        /// </summary>
        Task<List<ItemOrdemCarregamento>> ListarItem(int? cdOrdemCgt, int idTipo, int? cdItemOrdemCgt, int? nrRegistroPortaria, bool idSomenteDisponivel);
        Task<ItemOrdemCarregamento> ObterItem(int cdOrdemCgt, int idTipo, int cdItemOrdemCgt);
        /// <summary>
        /// ObterSubItemPorCB and ObterCaixaPorCB both take an idTipoMvt string next to the barcode.
        /// Only the sub-item lookup also takes idTipo.
        /// </summary>
        Task<SubItemOrdemCarregamento> ObterSubItemPorCB(int cdOrdemCgt, string cdBarraPalete, string idTipoMvt, int idTipo);
        Task<Palete> ObterPalete(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdBarraPalete);
        Task<List<CaixaOrdemCarregamento>> ListarCaixa(int cdOrdemCgt, int cdItemOrdemCgt, int cdSubItemOrdemCgt, string idStatus, string cdBarraCaixa, string cdBarraPalete);
        Task<CaixaOrdemCarregamento> ObterCaixaPorCB(int cdOrdemCgt, string cdBarraVolume, string idTipoMvt);
        Task AtualizarDadosEmbarque(OrdemCarregamento ordem);
        /// <summary>
        /// The validation returns the OrdemCarregamento itself rather than a bool.
        /// </summary>
        Task<OrdemCarregamento> ValidarFinalizacaoEmbarque(int cdEmpresa, int cdFilial, int cdOrdemCgt);
        Task FinalizarConferenciaEmbarque(int cdOrdemCgt, string cdUsuario);
        Task<ExigenciaCgt> ObterExigenciaCgt(long cdOrdemCgt);
        Task AtualizarExigenciaCgt(ExigenciaCgt exigencia);
        Task<List<LocalEstoque>> ListarLocalEstoqueCgt(int cdEmpresa, int cdFilial);
        Task<List<TipoPaleteFisico>> ListarTiposPaletesFisicos(int cdEmpresa, int cdFilial);
        Task AtualizarPaleteFisico(List<OrdemCarregamentoPaleteFisico> paletes, int cdOrdemCgt);
        Task<ConsistenciaCarregamentoRecebimento> ObterConsistencia(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdItem, int idTipo);
        Task<List<EstoqueSeparacao>> ListarEstoqueSeparacao(int cdEmpresa, int cdFilial, int cdCamara, int cdDoca, int? cdOrdemCgt);
        Task<EstoqueSeparacao> ConsultarEstoqueSeparacao(int cdEmpresa, int cdFilial, string cdBarraPalete);
        Task EnderecarEstoqueSeparacaoDoca(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdUsuario, string cdPrograma);
        Task<int> RetornarQtdPaleteEmbarcado(int cdEmpresa, int cdFilial, int cdOrdemCgt);
        Task ValidarLimiteDeEmbarque(int cdEmpresa, int cdFilial, int cdOrdemCgt, int qtCarregada);
        /// <summary>
        /// This is the only member wrapping its result in Result from JALBEREX.Common. Both bool
        /// flags are required, while the item and sequence codes are nullable.
        /// </summary>
        Task<Result<List<Reserva>>> ValidarReserva(Palete palete, int cdOrdemCgt, int? cdItemOrdemCgt, int? nrSequenciaCgt, bool idOrdemComReserva, bool idValidarEnderecoReserva);
        Task ValidarEmbarqueControleLoteShipping(int cdEmpresa, int cdFilial, int cdItem, List<string> lstLoteInterno, List<string> lstShippingMark, int cdOrdemCgt);
        Task ValidarEmbarqueRemessaArmExp(ControleEstoque ce, ItemOrdemCarregamento itemCgt);
        /// <summary>
        /// EmbarqueDinamicoPalete and EmbarqueDinamicoCaixa take the same parameters apart from the
        /// barcode: a pallet code in one and a volume code in the other. filtroTipoConferencia is a
        /// nullable long in both.
        /// </summary>
        Task EmbarqueDinamicoPalete(OrdemCarregamento ordem, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma, long? filtroTipoConferencia);
        Task EmbarqueDinamicoCaixa(OrdemCarregamento ordem, string cdBarraVolume, string cdUsuario, string cdPrograma, int cdPlataforma, long? filtroTipoConferencia);
        /// <summary>
        /// Unlike the two dynamic embark methods, this one takes company and branch apart from the
        /// order plus a list of ControleEstoque volumes, and returns a string.
        /// </summary>
        Task<string> EmbarquePaleteVolumeFracionado(int cdEmpresa, int cdFilial, OrdemCarregamento ordemCgt, string cdBarraPalete, string cdUsuario, string cdPrograma, int cdPlataforma, List<ControleEstoque> volumes, long? FiltroTipoConferencia);
        Task CancelarEmbarque(int cdEmpresa, int cdFilial, int idTipoCancelamento, SubItemOrdemCarregamento subItem, string cdUsuario, string cdPrograma, int cdPlataforma);
        Task<Palete> ValidarPaletizacaoCaixa(int cdEmpresa, int cdFilial, string cdBarraPalete);
        /// <summary>
        /// Returns a Palete. It takes the boxes as a list, a destination pallet barcode and the
        /// ordemComReserva flag.
        /// </summary>
        Task<Palete> CancelarEmbarqueComPaletizacao(int cdEmpresa, int cdFilial, List<CaixaOrdemCarregamento> listaCaixa, string cdUsuario, string cdBarraPaleteDestino, string cdPrograma, bool ordemComReserva, int cdPlataforma);
        Task CorrigirEmbarque(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdUsuario);
        /// <summary>
        /// ValidarPesoMaximoOrdem returns a string, while ValidarPesoAbertoRP and ValidarPesoAberto
        /// return a bare Task. All three take cdOrdemCgt as a long.
        /// </summary>
        Task<string> ValidarPesoMaximoOrdem(int cdEmpresa, int cdFilial, long cdOrdemCgt);
        Task ValidarPesoAbertoRP(int cdEmpresa, int cdFilial, long cdOrdemCgt);
        Task ValidarPesoAberto(int cdEmpresa, int cdFilial, long cdOrdemCgt);
        /// <summary>
        /// Takes an origin and a destination pallet barcode, the volume barcode, two dates, a shift
        /// and a checked quantity. The user parameter is spelled cdUusuario, so named arguments
        /// must use that spelling.
        /// </summary>
        Task TransferirSeparacao(int cdEmpresa, int cdFilial, string cdBarraPaleteOrigem, string cdBarraVolume, DateTime dtInicioValidade, DateTime dtProducao, int cdTurno, string cdBarraPaleteDestino, int qtVolumeConferido, string cdUusuario);
        Task ValidarEmbarqueLocalAnalise(List<ControleEstoque> lstCaixas);

        /// <summary> Responsável por realizar a comparação do container </summary>
        /// <param name="cdEmpresa"> Código da empresa</param>
        /// <param name="cdFilial"> Código da filial</param>
        /// <param name="cdOrdemCgt">Código da ordem de carregamento</param>
        /// <param name="nrContainer"> Container que está sendo comparado </param>
        string CompararContainer(int cdEmpresa, int cdFilial, int cdOrdemCgt, string nrContainer);

    }
}
