/*
 * Sends pallet automation commands to the automacao resource, choosing each command by a leading
 * string.
 */
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;

namespace JALBEREX.Api.Client.Proxy
{
    public class AutomacaoProxy : ClientBase, IAutomacaoService
    {
        public AutomacaoProxy() : base($"{ClientConfig.BASEURL}automacao") { }

        /// <summary>
        /// FecharPalete and ImprimirPalete both send the whole PaleteAutomacao as the body and
        /// differ only in that leading string. The object result is awaited and discarded.
        /// </summary>
        public async Task FecharPalete(PaleteAutomacao palete)
        {
            await this.PostAsync<object>(palete, "fechar_palete");
        }

        public async Task ImprimirPalete(PaleteAutomacao palete)
        {
            await this.PostAsync<object>(palete, "imprimir_palete");
        }

        /// <summary>
        /// Unlike the two calls above, this one posts a null body and carries its data as
        /// name/value pairs.
        /// </summary>
        public async Task ProduzirPaletizar(int cdEmpresa, int cdFilial, string cdPrograma, string cdUsuario)
        {
            await this.PostAsync<object>(null, "produzir_paletizar", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdPrograma", cdPrograma, "cdUsuario", cdUsuario);
        }
    }
}
