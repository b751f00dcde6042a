/*
 * Declares the lifecycle of a load-order generation record keyed by company, branch and sequence.
 * It covers read, list by situation and optional date range, insert, update, finalize, reopen and
 * cancel, plus loading and unloading pallets onto it.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service da geração de ordem de carregamento.
    /// </summary>
    public interface IGeracaoOcService
    {
        Task<GeracaoOC> ObterGeracaoOC(int cdEmpresa, int cdFilial, int seqOc);

        /// <summary>
        /// dtInicio and dtFim are nullable, so the listing can run without a date bound. The result
        /// is a single GeracaoOCDTO rather than a list.
        /// </summary>
        Task<GeracaoOCDTO> Listar(int cdEmpresa, int cdFilial, int situacao, DateTime? dtInicio, DateTime? dtFim);

        Task<int> InserirGeracaoOC(GeracaoOC geracaoOC);

        Task AtualizarGeracaoOC(GeracaoOC oc);

        Task ReabrirOCFinalizada(int cdEmpresa, int cdFilial, int seqOC, string usuario);

        Task FinalizarGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string usuario);

        Task CancelarGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, int plataforma, string programa, string usuario);

        Task EmbarcarPaleteGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string palete, int? posicao, int plataforma, string tipo, bool imprimirEndereco, string programa, string usuario);

        Task DesembarcarPaleteGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string palete, int plataforma, string programa, string usuario);
    }
}
