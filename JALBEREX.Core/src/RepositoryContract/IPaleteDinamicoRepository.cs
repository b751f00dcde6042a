/*
 * Declares asynchronous access to dynamic pallets tied to a platform: lookup, listing, creation,
 * removal and transfer between platforms.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IPaleteDinamicoRepository
    {
        Task<PaleteDinamico> Obter(int cdEmpresa, int cdFilial, string cdBarra, int cdPlataforma);
        /// <summary>
        /// Looks up an open pallet by platform and item, also passing a net weight.
        /// </summary>
        Task<PaleteDinamico> ObterPaleteAbertoPorItem(int cdEmpresa, int cdFilial, int cdPlataforma, int cdItem, decimal qtPesoLiquido);
        Task<List<PaleteDinamico>> Listar(int cdEmpresa, int cdFilial, int cdPlataforma);
        Task Criar(PaleteDinamico palete);
        Task Excluir(PaleteDinamico palete);
        /// <summary>
        /// Moves one pallet barcode from an origin platform to a destination platform.
        /// </summary>
        Task TransferirPlataforma(int cdEmpresa, int cdFilial, int cdPlataformaOrigem, int cdPlataformaDestino, string cdBarraPalete);
    }
}
