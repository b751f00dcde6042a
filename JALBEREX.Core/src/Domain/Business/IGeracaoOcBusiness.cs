/*
 * Declares the life cycle of a GeracaoOC, keyed by cdEmpresa, cdFilial and a sequence number. The
 * operations are read, list, insert, update, finalize, reopen and cancel, plus embarking,
 * disembarking and receiving paletes. Each change takes the acting usuario as a string.
 */
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IGeracaoOcBusiness
    {
        Task<GeracaoOC> ObterGeracaoOC(int cdEmpresa, int cdFilial, int seqOc);
        Task<GeracaoOCDTO> Listar(int cdEmpresa, int cdFilial, int situacao, DateTime? dtInicio, DateTime? dtFim);
        Task ReceberPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdUsuario);
        /// <summary>
        /// Insertion returns an int, while AtualizarGeracaoOC returns nothing.
        /// </summary>
        Task<int> InserirGeracaoOC(GeracaoOC geracaoOC);
        Task AtualizarGeracaoOC(GeracaoOC oc);
        Task ReabrirOCFinalizada(int cdEmpresa, int cdFilial, int seqOC, string usuario);
        Task FinalizarGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string usuario);
        /// <summary>
        /// Unlike finalize and reopen, cancelling also needs plataforma and programa.
        /// </summary>
        Task CancelarGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, int plataforma, string programa, string usuario);
        /// <summary>
        /// posicao is nullable, so a palete can be embarked without a position. imprimirEndereco is
        /// a required flag for every call.
        /// </summary>
        Task EmbarcarPaleteGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string palete, int? posicao, int plataforma, string tipo, bool imprimirEndereco, string programa, string usuario);
        Task DesembarcarPaleteGeracaoOC(int cdEmpresa, int cdFilial, int seqOC, string palete, int plataforma, string programa, string usuario);
    }
}
