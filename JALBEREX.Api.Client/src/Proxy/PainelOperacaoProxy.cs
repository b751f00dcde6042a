/*
 * Implements IPainelOperacaoService with a single call that checks a pallet's loading position
 * through the paineloperacao resource.
 */
using JALBEREX.Services;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class PainelOperacaoProxy : ClientBase, IPainelOperacaoService
    {
        public PainelOperacaoProxy() : base(ClientConfig.BASEURL + "paineloperacao")
        {
        }

        /// <summary>
        /// Posts with a null body and sends every value as a named pair; nothing is returned, so a
        /// failed check reaches the caller only through how PostAsync handles the request.
        /// </summary>
        public async Task ValidarPosicaoEmbarque(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdOrdemCgt)
        {
            await this.PostAsync<object>(null, "validar_posicao", 
                "cdEmpresa", cdEmpresa,
                "cdFilial", cdFilial,
                "cdBarraPalete", cdBarraPalete,
                "cdOrdemCgt", cdOrdemCgt);
        }
    }
}
