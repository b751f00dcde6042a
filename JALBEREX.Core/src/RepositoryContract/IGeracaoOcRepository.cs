/*
 * Declares asynchronous GeracaoOC operations keyed by cdEmpresa, cdFilial and a sequence number
 * spelled seqOc or seqOC. Listar returns a single GeracaoOCDTO rather than a list.
 * ReabrirOCFinalizada, FinalizarGeracaoOC and CancelarGeracaoOC take only that key and a usuario
 * string.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IGeracaoOcRepository
    {
        Task<GeracaoOC> ObterGeracaoOC(int cdEmpresa, int cdFilial, int seqOc);
        Task<GeracaoOCDTO> Listar(int cdEmpresa, int cdFilial, int situacao, DateTime? dtInicio, DateTime? dtFim);
        Task<GeracaoOC> ConsultarTransferenciaPalete(int cdEmpresa, int cdFilial, string palete);

        Task<int> ConsultarTriggerCrise(int cdEmpresa, int cdFilial, int cdItem);

        /// <summary>
        /// Has the same parameters as ObterOCCaixa, and both return GeracaoOCPalete lists.
        /// </summary>
        Task<List<GeracaoOCPalete>> ObterOCPalete(int cdEmpresa, int cdFilial, int seqOc, string palete);

        Task<List<GeracaoOCPalete>> ObterOCCaixa(int cdEmpresa, int cdFilial, int seqOC, string palete);

        /// <summary>
        /// Returns an int, unlike AtualizarGeracaoOC, which returns a bare Task.
        /// </summary>
        Task<int> InserirGeracaoOC(GeracaoOC geracaoOC);

        Task AtualizarGeracaoOC(GeracaoOC oc);

        Task ReabrirOCFinalizada(int cdEmpresa, int cdFilial, int seqOC, string usuario);

        Task FinalizarGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string usuario);

        Task CancelarGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string usuario);

        Task ReceberPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdUsuario);

        /// <summary>
        /// Shares all fourteen parameters, in the same order, with DesembarcarPaleteGeracaoOC.
        /// motivo, cdOperacaoEstoque, localEstoque, subLocalEstoque and posicao are nullable, while
        /// plataforma is required.
        /// </summary>
        Task EmbarcarPaleteGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string palete, int item, int? motivo, string idTipoMovimentacao, int? cdOperacaoEstoque, int? localEstoque, int? subLocalEstoque, int? posicao, int plataforma, string programa, string usuario);
        Task DesembarcarPaleteGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string palete, int item, int? motivo, string idTipoMovimentacao, int? cdOperacaoEstoque, int? localEstoque, int? subLocalEstoque, int? posicao, int plataforma, string programa, string usuario);
    }
}
