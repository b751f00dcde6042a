/*
 * Returns the current version for a version type id by asking the version repository; nothing is
 * cached, so every call reaches the repository.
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
    /// Version lookup.
    /// </summary>
    public class VersaoBusiness : BaseBusiness, IVersaoBusiness
    {
        private readonly IVersaoRepository VersaoRepository;

        public VersaoBusiness(IVersaoRepository versaoRepository)
        {
            this.VersaoRepository = versaoRepository;
        }

        /// <summary>
        /// The repository's result is passed back unchanged, including when it finds no version.
        /// </summary>
        public async Task<Versao> ObterVersaoAtual(int idTipoVersao)
        {
            return await VersaoRepository.ObterVersaoAtual(idTipoVersao);
        }
    }
}
