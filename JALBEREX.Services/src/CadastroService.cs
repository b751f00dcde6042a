/*
 * Read-only registry lookups are forwarded to the business layer without a transaction: a supplier
 * name by SIF number, and environment variables by code or as a full list. The regions only group
 * the members.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Common;

namespace JALBEREX.Services
{
    public class CadastroService : BaseService, ICadastroService
    {
        private readonly ICadastroBusiness CadastroBusiness;

        public CadastroService(IUnitOfWork unit, ICadastroBusiness cadastroBusiness) : base(unit)
        {
            CadastroBusiness = cadastroBusiness;
        }

        #region Fornecedor
        public async Task<string> RetornarNomeFornecedor(int nrSif)
        {
            return await CadastroBusiness.RetornarNomeFornecedor(nrSif);
        }
        #endregion

        #region VariavelAmbiente
        /// <summary>
        /// The variable code is a long, and the result, including the case where nothing matches,
        /// is whatever the business layer returns.
        /// </summary>
        public async Task<VariavelAmbiente> ConsultarVariavelAmbiente(long cdVariavel)
        {
            return await CadastroBusiness.ConsultarVariavelAmbiente(cdVariavel);
        }

        public async Task<List<VariavelAmbiente>> ListarVariaveisAmbiente()
        {
            return await CadastroBusiness.ListarVariaveisAmbiente();
        }

        #endregion
    }
}
