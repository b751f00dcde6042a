/*
 * Declares an asynchronous contract for ControleEstoque stock by box barcode, item or production
 * order. It also covers stock per position, local stock lists, a pallet transfer, a unified-stock
 * check, and recovery of stock between two company and branch pairs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Common.Enum;
namespace JALBEREX.Core.Domain.Business
{
    public interface IEstoqueBusiness
    {
        Task<ControleEstoque> ObterEstoqueCaixa(int cdEmpresa, int cdFilial, string cdBarraCaixa);
        Task<List<ControleEstoque>> ListarEstoqueVolume(int cdEmpresa, int cdFilial, int cdItem);
        Task<List<ControleEstoque>> ListarEstoqueDisponivelOrdemProducao(int cdEmpresa, int cdFilial, int? cdLocalEstoque, int? cdItem, int? cdOrdemProducao, int? cdDeposito);
        /// <summary>
        /// Its parameters are named cdEmpresaOrg and cdFilialOrg, unlike the cdEmpresa and cdFilial
        /// of the other members.
        /// </summary>
        Task<ControleEstoque> ObterEstoqueCaixaMatriz(int cdEmpresaOrg, int cdFilialOrg, string cdBarraVolume);
        Task<int> RetornaLocalEtqBloqCaixa(int cdEmpresa, int cdFilial, string cbCaixa);
        /// <summary>
        /// This is the only member wrapping its result in Result&lt;Palete&gt;. cdMotivoSequestro
        /// is nullable while cdMotivoDestino is required, and lstVolumeBloq passes a volume list
        /// along with the pallet.
        /// </summary>
        Task<Result<Palete>> TransferirPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdMotivoDestino, int? cdMotivoSequestro, string cdUsuario, string dsObservacao, string cdPrograma, List<ControleEstoque> lstVolumeBloq);
        Task<bool> VerificarEstoqueUnificado(int cdEmpresa, int cdFilial);
        /// <summary>
        /// Takes origin and destination company and branch as four separate ints, so positional
        /// calls must give the origin pair before the destination pair.
        /// </summary>
        Task RecuperarEstoqueMatriz(int cdEmpresaOrigem, int cdFilialOrigem, string cdBarra, int cdEmpresaDestino, int cdFilialDestino);
        Task<List<EstoquePosicao>> ConsultarEstoquePosicao(int cdEmpresa, int cdFilial, int localEstocagem, int? rua, int? box, int? posicao);
        Task<List<EstoquePosicao>> ConsultarPosicaoItem(int cdEmpresa, int cdFilial, int? cdItem, int? localEstocagem);
        Task<List<LocalEstoque>> ListarLocalEstoque(int cdEmpresa, int cdFilial);
        /// <summary>
        /// Parameters use capitalised names such as CdEmpresa plus one named X, so named arguments
        /// must match that casing. CdItem and CdOrdem are nullable.
        /// </summary>
        Task<List<ControleEstoque>> ListarEstoqueConsolidado(int CdEmpresa, int CdFilial, int? CdItem, int X, int? CdOrdem, int CdLocalEstoque);

    }
}
