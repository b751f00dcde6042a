/*
 * Declares the asynchronous contract for OrdemCarregamento work and extends
 * IBaseLogisticaRepository, so implementers supply both sets of members. Most writes return a bare
 * Task. ValidarPesoMaximoOrdem and ValidarPesoAbertoRP return a string, while
 * RetornarQtdPaleteEmbarcado and RetornarLimitePaleteEmbarque return ints. CompararContainer is
 * the only synchronous member.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface ICarregamentoRepository:IBaseLogisticaRepository
    {
        /// <summary>
        /// cdOrdem and cdDestino are nullable, while cdDoca is required.
        /// </summary>
        Task<List<OrdemCarregamento>> ListarOrdemAberta(int cdEmpresa, int cdFilial, int? cdOrdem, int? cdDestino, int cdDoca);

        Task<OrdemCarregamento> ObterOrdem(int cdEmpresa, int cdFilial, int cdOrdem);

        Task AtualizarDadosEmbarque(OrdemCarregamento ordem);

        /// <summary>
        /// cdOrdemCgt is Int64 here and in the next two members, and long in ObterExigenciaCgt,
        /// while most other members take it as int. A caller holding an int has it widened
        /// implicitly.
        /// </summary>
        Task<string> ValidarPesoMaximoOrdem(int cdEmpresa, int cdFilial, Int64 cdOrdemCgt);

        Task<string> ValidarPesoAbertoRP(int cdEmpresa, int cdFilial, Int64 cdOrdemCgt);

        /// <summary>
        /// Unlike the two members above, this returns a bare Task, so its outcome reaches the
        /// caller only as completion or an exception.
        /// </summary>
        Task ValidarPesoAberto(int cdEmpresa, int cdFilial, Int64 cdOrdemCgt);

        Task FinalizarConferenciaEmbarque(int cdOrdemCgt, string cdUsuario);

        Task<ExigenciaCgt> ObterExigenciaCgt(long cdOrdemCgt);

        Task AtualizarExigenciaCgt(ExigenciaCgt exigencia);

        Task<List<LocalEstoque>> ListarLocalEstoqueCgt(int cdEmpresa, int cdFilial);

        Task<List<EstoqueSeparacao>> ListarEstoqueSeparacao(int cdEmpresa, int cdFilial, int cdCamara, int cdDoca, int? cdOrdemCgt);

        Task<EstoqueSeparacao> ConsultarEstoqueSeparacao(int cdEmpresa, int cdFilial, string cdBarraPalete);

        Task<List<TipoPaleteFisico>> ListarTiposPaletesFisicos(int cdEmpresa, int cdFilial);

        /// <summary>
        /// ExcluirPaleteFisico, InserirPaleteFisico and ExecutarRateioPaleteFisico are separate
        /// awaited calls. Their order is up to the caller, and the contract holds nothing that
        /// joins them into one unit.
        /// </summary>
        Task ExcluirPaleteFisico(int cdOrdemCgt);

        Task InserirPaleteFisico(List<OrdemCarregamentoPaleteFisico> paletes);

        Task ExecutarRateioPaleteFisico(int cdOrdemCgt);

        /// <summary>
        /// This and RetornarLimitePaleteEmbarque both return plain ints for a cdOrdemCgt. The limit
        /// call takes no cdEmpresa or cdFilial.
        /// </summary>
        Task<int> RetornarQtdPaleteEmbarcado(int cdEmpresa, int cdFilial, int cdOrdemCgt);

        Task<int> RetornarLimitePaleteEmbarque(int cdOrdemCgt);

        /// <summary>
        /// This and ValidarEmbarqueControleShipping share one shape. They differ only in the string
        /// list passed, lstLoteInterno versus lstShippingMark, and both return a bare Task.
        /// </summary>
        Task ValidarEmbarqueControleLote(int cdEmpresa, int cdFilial, int cdItem, List<string> lstLoteInterno, int cdOrdemCgt);

        Task ValidarEmbarqueControleShipping(int cdEmpresa, int cdFilial, int cdItem, List<string> lstShippingMark, int cdOrdemCgt);

        Task EmbarcarPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdOrdemCgt, int cdItemOrdemCgt, string cdUsuario, string cdPrograma);

        Task EmbarcarCaixa(int cdEmpresa, int cdFilial, string cdBarraVolume, int cdOrdemCgt, int cdItemOrdemCgt, string cdUsuario, string cdPrograma);

        Task CancelarEmbarque(int cdEmpresa, int cdFilial, int idTipoCancelamento, string cdBarra, int cdOrdemCgt, int cdItemOrdemCgt, string idUsuario, string cdPrograma);

        Task CorrigirEmbarque(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdUsuario);

        Task<List<ConferenciaEmbarque>> ListarConferenciaEmbarque(int cdEmpresa, int cdFilial, int cdOrdemCgt, string cdPaleteAgrupador, string cdBarraPalete, int cdItem);

        Task AtualizarConferenciaEmbarque(ConferenciaEmbarque confEmbarque);

        /// <summary>
        /// Takes both origin and destination palete barcodes plus qtVolumeConferido in one call.
        /// dtInicioValidade and dtProducao are non-nullable DateTime values, so callers must supply
        /// both.
        /// </summary>
        Task TransferirSeparacao(int cdEmpresa, int cdFilial, string cdBarraPaleteOrigem, string cdBarraVolume, DateTime dtInicioValidade, DateTime dtProducao, int cdTurno, string cdBarraPaleteDestino, int qtVolumeConferido, string cdUusuario);

        /// <summary>
        /// Returns a string directly rather than a Task, so a call blocks the caller until the
        /// implementation returns.
        /// </summary>
        string CompararContainer(int cdEmpresa, int cdFilial, int cdOrdemCgt, string nrContainer);

    }

}
