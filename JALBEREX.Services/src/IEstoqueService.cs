/*
 * Declares the async stock operations. They read a box's stock record by volume barcode, either
 * locally or at the parent branch. They list positions, storage places and consolidated stock, and
 * they move a pallet to another storage place.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de estoque.
    /// </summary>
    public interface IEstoqueService
    {
        Task<ControleEstoque> ObterEstoqueCaixa(int cdEmpresa, int cdFilial, string cdBarraVolume);

        Task<ControleEstoque> ObterEstoqueCaixaMatriz(int cdEmpresaOrg, int cdFilialOrg, string cdBarraVolume);

        /// <summary>
        /// p_cdrua, p_cdbox and p_cdsiglaposicao default to null, so callers can omit them and
        /// query by storage location alone.
        /// </summary>
        Task<List<EstoquePosicao>> ConsultarEstoquePosicao(int cdEmpresa, int cdFilial, int localEstocagem, int? p_cdrua = null, int? p_cdbox = null, int? p_cdsiglaposicao = null);

        Task<List<EstoquePosicao>> ConsultarPosicaoItem(int cdEmpresa, int cdFilial, int? cdItem, int? localEstocagem);

        Task<List<LocalEstoque>> ListarLocalEstoque(int cdEmpresa, int cdFilial);

        Task<List<ControleEstoque>> ListarEstoqueConsolidado(int CdEmpresa, int CdFilial, int? CdItem, int X, int? CdOrdem, int CdLocalEstoque);

        Task<bool> VerificarEstoqueUnificado(int cdEmpresa, int cdFilial);

        Task RecuperarEstoqueMatriz(int cdEmpresaOrigem, int cdFilialOrigem, string cdBarra, int cdEmpresaDestino, int cdFilialDestino);

        /// <summary>
        /// Returns a Result wrapping the pallet. lstVolumeBloq defaults to null, so callers that
        /// have no volume list need not build one.
        /// </summary>
        Task<Result<Palete>> TransferirLocalEstoquePalete(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdMotivoDestino, int? cdMotivoSequestro, string cdUsuario, string dsObservacao, string cdPrograma, List<ControleEstoque> lstVolumeBloq = null);
    }
}
