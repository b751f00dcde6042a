/*
 * Declares asynchronous insert, delete, list and situation change for temporary pallets. Each is
 * keyed by pallet barcode, volume barcode and a third-party pallet code.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IPaleteTemporarioRepository
    {
        Task Inserir(PaleteTemporario palete);
        Task Excluir(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdBarraVolume, string cdPaleteTerceiro);
        /// <summary>
        /// The situation filter is int? and the barcodes are strings, so a list call may leave them
        /// null.
        /// </summary>
        Task<List<PaleteTemporario>> Listar(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdBarraVolume, string cdPaleteTerceiro, int? idSituacaoPalete);
        Task AlterarSituacao(int cdEmpresa, int cdFilial, string cdPaleteTerceiro, int idSituacaoPalete, string cdUsuario, string dsSituacao, string cdBarraVolume);
    }
}
