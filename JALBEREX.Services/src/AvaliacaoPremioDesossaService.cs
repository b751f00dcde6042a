/*
 * Service facade for the deboning bonus evaluation. The parameter lookup, the cut type, bone type
 * and session lists, employees, evaluations, user releases and the registration lookup are all
 * forwarded unchanged to the business layer without a transaction. Only
 * AtualizarAvaliacaoPremioDesossa writes. It wraps the update of the whole evaluation list in one
 * unit-of-work transaction, rolling back and rethrowing on any exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Services
{
    public class AvaliacaoPremioDesossaService : BaseService, IAvaliacaoPremioDesossaService
    {
        private readonly IAvaliacaoPremioDesossaBusiness AvalPremioDesossaBusiness;

        public AvaliacaoPremioDesossaService(IUnitOfWork unit, IAvaliacaoPremioDesossaBusiness business) : base(unit)
        {
            AvalPremioDesossaBusiness = business;
        }

        public async Task<ParametroAmbiente> BuscarParametroPremio(string cdPrograma)
        {
            return await AvalPremioDesossaBusiness.BuscarParametroPremio(cdPrograma);
        }

        public async Task<List<TipoCortePremioDesossa>> ListarTipoCorte(int cdEmpresa, int cdFilial)
        {
            return await AvalPremioDesossaBusiness.ListarTipoCorte(cdEmpresa, cdFilial);
        }

        public async Task<List<TipoOssoPremioDesossa>> ListarTipoOsso(int cdEmpresa, int cdFilial, int? idTipoCorte)
        {
            // The cut type filter is nullable and is passed on as-is; what a null selects is
            // decided by the business layer.
            return await AvalPremioDesossaBusiness.ListarTipoOsso(cdEmpresa, cdFilial, idTipoCorte);
        }

        public async Task<List<SessaoPremioDesossa>> ListarSessao(int cdEmpresa, int cdFilial, int? idTipoCorte, int? idTipoOsso)
        {
            // Both the cut type and bone type filters are optional and are forwarded unchanged, so
            // any combination of them may be null.
            return await AvalPremioDesossaBusiness.ListarSessao(cdEmpresa, cdFilial, idTipoCorte, idTipoOsso);
        }

        public async Task<List<AvaliacaoIndividual>> ListarEmpregados(int cdEmpresa, int cdFilial, string cdUsuario)
        {
            return await AvalPremioDesossaBusiness.ListarEmpregados(cdEmpresa, cdFilial, cdUsuario);
        }

        public async Task<List<AvaliacaoPremioDesossa>> ListarAvaliacoes(int cdEmpresa, int cdFilial, string cdUsuario)
        {
            return await AvalPremioDesossaBusiness.ListarAvaliacoes(cdEmpresa, cdFilial, cdUsuario);
        }

        public async Task<List<LiberacaoUsuarioPremioDesossa>> ListarLiberacaoUsuario(int cdEmpresa, int cdFilial, string cdUsuario, string cdMatricula, string cdPrograma)
        {
            return await AvalPremioDesossaBusiness.ListarLiberacaoUsuario(cdEmpresa, cdFilial, cdUsuario, cdMatricula, cdPrograma);
        }

        public async Task<string> ConsultaMatricula(string cdUsuario)
        {
            return await AvalPremioDesossaBusiness.ConsultaMatricula(cdUsuario);
        }

        public async Task AtualizarAvaliacaoPremioDesossa(List<AvaliacaoPremioDesossa> lstAvaliacoes)
        {
            try
            {
                UnitOfWork.BeginTransaction();

                // The whole list goes to the business layer in a single call inside one
                // transaction, so a failure partway through is rolled back together with the
                // entries already written in that transaction.
                await AvalPremioDesossaBusiness.AtualizarAvaliacaoPremioDesossa(lstAvaliacoes);

                UnitOfWork.Commit();
            }
            catch (Exception ex)
            {
                UnitOfWork.Rollback();
                throw ex;
            }
        }

    }
}
