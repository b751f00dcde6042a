/*
 * Wraps two storage-movement calls on the "movimentoestocagem" route: a GET that reads the
 * scheduling reply for a pallet barcode as a string, and a POST that closes a movement.
 */
using System;
using JALBEREX.Services;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    /// <summary>
    /// Storage-movement calls under the "movimentoestocagem" segment.
    /// </summary>
    public class MovimentoEstocagemProxy : ClientBase, IMovimentoEstocagemService
    {
        public MovimentoEstocagemProxy() : base(ClientConfig.BASEURL + "movimentoestocagem")
        {
        }

        /// <summary>
        /// Returns the pallet scheduling reply as a raw string.
        /// </summary>
        public async Task<string> RetornaAgendamentoPalete(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await this.GetAsync<string>("agendamento_palete",
                "cdEmpresa", cdEmpresa,
                "cdFilial", cdFilial,
                "cdBarraPalete", cdBarraPalete);
        }

        public async Task FinalizarMovimentacao(int cdEmpresa, int cdFilial, int sqMovimento, int idStatus, string cdUsuario, string cdPrograma)
        {
            // The body is null and all six values, including the sequence and status numbers, go
            // as name/value pairs; the awaited reply is read as object and dropped.
            await this.PostAsync<object>(null, "finalizar_movimentacao", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "sqMovimento", sqMovimento, "idStatus", idStatus, "cdUsuario", cdUsuario, "cdPrograma", cdPrograma);
        }
    }
}
