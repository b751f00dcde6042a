/*
 * Declares asynchronous calls that mark products pending or integrated, list products and
 * movements per company and branch, process a JSON return, and set a pallet's position.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface ITranselevadorRepository
    {
        /// <summary>
        /// The item code is nullable in both marking calls.
        /// </summary>
        Task MarcarProdutoPendente(int cdEmpresa, int cdFilial, int? cdItem);

        Task MarcarProdutoIntegrado(int cdEmpresa, int cdFilial, int? cdItem);

        Task<List<TranselevadorProduto>> ConsultarProdutos(int cdEmpresa, int cdFilial);

        Task<List<TranselevadorMovimento>> ConsultarMovimentos(int cdEmpresa, int cdFilial);

        Task ProcessarRetorno(int cdEmpresa, int cdFilial, string p_ds_json);

        Task AtualizarEnderecoPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdPosicao, string cdUsuario);
    }
}
