using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Stacker-crane exchange contract. A null item in the Marcar members applies the mark to all
    /// products. ProcessarRetorno takes a raw JSON payload.
    /// </summary>
    public interface ITranselevadorBusiness
    {

        /// <summary>
        /// Marca o Produto como PENDENTE para integração com o Portal da SEGURANÇA
        /// </summary>
        /// <param name="cdEmpresa">Código da Empresa</param>
        /// <param name="cdFilial">Código da Filial</param>
        /// <param name="cdItem">Código do Item, NULL para todos</param>
        Task MarcarProdutoPendente(int cdEmpresa, int cdFilial, int? cdItem);

        /// <summary>
        /// Marca o Produto como INTEGRADO para integração com o Portal da SEGURANÇA
        /// </summary>
        /// <param name="cdEmpresa">Código da Empresa</param>
        /// <param name="cdFilial">Código da Filial</param>
        /// <param name="cdItem">Código do Item, NULL para todos</param>
        Task MarcarProdutoIntegrado(int cdEmpresa, int cdFilial, int? cdItem);

        /// <summary>
        /// Efetua uma consulta de produtos para exportação
        /// </summary>
        /// <param name="cdEmpresa">Código da Empresa</param>
        /// <param name="cdFilial">Código da Filial</param>
        /// <returns>Objeto contendo a lista de informações de produtos para exportação</returns>
        Task<List<TranselevadorProduto>> ConsultarProdutos(int cdEmpresa, int cdFilial);

        /// <summary>
        /// Efetua a consulta de movimentações("Fabricação") para exportação
        /// </summary>
        /// <param name="cdEmpresa">Código da Empresa</param>
        /// <param name="cdFilial">Código da Filial</param>
        /// <returns>Objeto contendo a lista de informações de movimento para exportação</returns>
        Task<List<TranselevadorMovimento>> ConsultarMovimentos(int cdEmpresa, int cdFilial);

        /// <summary>
        /// Efetua a leitura do retorno do status do transelevador para atualização do status da operação
        /// </summary>
        /// <param name="cdEmpresa">Código da Empresa</param>
        /// <param name="cdFilial">Código da Filial</param>
        /// <param name="json">Retorno gravado em JSON</param>
        Task ProcessarRetorno(int cdEmpresa, int cdFilial, string json);

        /// <summary>
        /// Efetua a atualização do endereço(Posição Física) do palete
        /// </summary>
        /// <param name="cdEmpresa">Código da Empresa</param>
        /// <param name="cdFilial">Código da Filial</param>
        /// <param name="cdBarraPalete">Código de barras do palete</param>
        /// <param name="cdPosicao">Código da posição para atualização</param>
        /// <param name="cdUsuario">Usuário da atualização</param>
        Task AtualizarEnderecoPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdPosicao, string cdUsuario);
    }
}
