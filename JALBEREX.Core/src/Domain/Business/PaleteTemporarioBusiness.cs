/*
 * Keeps the staged pallets of the palletizing automation by passing each request straight to
 * PaleteTemporarioRepository, with no rule applied on this side. Rows are matched by company,
 * branch and the pallet, volume and third-party pallet codes, and a listing can also filter by
 * situation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Staged pallets of the palletizing automation.
    /// </summary>
    public class PaleteTemporarioBusiness : BaseBusiness, IPaleteTemporarioBusiness
    {
        private readonly IPaleteTemporarioRepository PaleteTemporarioRepository;

        public PaleteTemporarioBusiness(IPaleteTemporarioRepository paleteTemporarioRepository)
        {
            this.PaleteTemporarioRepository = paleteTemporarioRepository;
        }

        /// <summary>
        /// Inserts one row at a time in list order, awaiting each; a failure stops the loop so
        /// later rows are not inserted, and an empty list does nothing.
        /// </summary>
        public async Task Inserir(List<PaleteTemporario> paletes)
        {
            foreach (var palete in paletes)
            {
                await PaleteTemporarioRepository.Inserir(palete);
            }
        }

        public async Task Excluir(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdBarraVolume, string cdPaleteTerceiro)
        {
            await PaleteTemporarioRepository.Excluir(cdEmpresa, cdFilial, cdBarraPalete, cdBarraVolume, cdPaleteTerceiro);
        }

        public async Task<List<PaleteTemporario>> Listar(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdBarraVolume, string cdPaleteTerceiro, int? idSituacaoPalete)
        {
            return await PaleteTemporarioRepository.Listar(cdEmpresa, cdFilial, cdBarraPalete, cdBarraVolume, cdPaleteTerceiro, idSituacaoPalete);
        }

        public async Task AlterarSituacao(int cdEmpresa, int cdFilial, string cdPaleteTerceiro, int idSituacaoPalete, string cdUsuario, string dsSituacao, string cdBarraVolume)
        {
            await PaleteTemporarioRepository.AlterarSituacao(cdEmpresa, cdFilial, cdPaleteTerceiro, idSituacaoPalete, cdUsuario, dsSituacao, cdBarraVolume);
        }
    }
}
