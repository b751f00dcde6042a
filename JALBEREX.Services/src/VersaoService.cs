/*
 * Passes the version type to IVersaoBusiness and returns the current Versao it reports, with no
 * caching of its own.
 */
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Services
{
    /// <summary>
    /// Read-only version lookup. It opens no transaction.
    /// </summary>
    public class VersaoService : BaseService, IVersaoService
    {
        /// <summary>
        /// Assigned once in the constructor. It is the only dependency besides the unit of work.
        /// </summary>
        private IVersaoBusiness VersaoBusiness;

        public VersaoService(IUnitOfWork unit, IVersaoBusiness versaoBusiness)
            : base(unit)
        {
            VersaoBusiness = versaoBusiness;
        }

        public async Task<Versao> ObterVersaoAtual(int idTipoVersao)
        {
            return await VersaoBusiness.ObterVersaoAtual(idTipoVersao);
        }
    }
}
