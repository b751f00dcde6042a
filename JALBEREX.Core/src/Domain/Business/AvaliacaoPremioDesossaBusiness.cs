/*
 * Passes the plant database's deboning-bonus data through from the repository: the bonus
 * parameters, the cut, bone and session lists for a company and branch, the employees and
 * evaluations visible to a user, the user's releases and registration, and one call that sends a
 * list of evaluations back. No member adds rules, filtering or error handling, so results and
 * exceptions reach the caller exactly as the repository gives them.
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
    /// Deboning-bonus evaluations on the plant database; every member hands over to the repository.
    /// </summary>
    public class AvaliacaoPremioDesossaBusiness : BaseBusiness, IAvaliacaoPremioDesossaBusiness
    {
        /// <summary>
        /// Injected through the constructor and never replaced.
        /// </summary>
        private readonly IAvaliacaoPremioDesossaRepository AvaliacaoPremioDesossaRepository;

        public AvaliacaoPremioDesossaBusiness(IAvaliacaoPremioDesossaRepository avaliacaoPremioDesossaRepository)
        {
            this.AvaliacaoPremioDesossaRepository = avaliacaoPremioDesossaRepository;
        }

        public async Task<ParametroAmbiente> BuscarParametroPremio(string cdPrograma)
        {
            return await AvaliacaoPremioDesossaRepository.BuscarParametroPremio(cdPrograma);
        }

        public async Task<List<TipoCortePremioDesossa>> ListarTipoCorte(int cdEmpresa, int cdFilial)
        {
            return await AvaliacaoPremioDesossaRepository.ListarTipoCorte(cdEmpresa, cdFilial);
        }

        /// <summary>
        /// The optional cut id is passed on as is; the repository decides what a null means.
        /// </summary>
        public async Task<List<TipoOssoPremioDesossa>> ListarTipoOsso(int cdEmpresa, int cdFilial, int? idTipoCorte)
        {
            return await AvaliacaoPremioDesossaRepository.ListarTipoOsso(cdEmpresa, cdFilial, idTipoCorte);
        }

        /// <summary>
        /// Both filters are optional and are handed on untouched.
        /// </summary>
        public async Task<List<SessaoPremioDesossa>> ListarSessao(int cdEmpresa, int cdFilial, int? idTipoCorte, int? idTipoOsso)
        {
            return await AvaliacaoPremioDesossaRepository.ListarSessao(cdEmpresa, cdFilial, idTipoCorte, idTipoOsso);
        }

        public async Task<List<AvaliacaoIndividual>> ListarEmpregados(int cdEmpresa, int cdFilial, string cdUsuario)
        {
            return await AvaliacaoPremioDesossaRepository.ListarEmpregados(cdEmpresa, cdFilial, cdUsuario);
        }

        public async Task<List<AvaliacaoPremioDesossa>> ListarAvaliacoes(int cdEmpresa, int cdFilial, string cdUsuario)
        {
            return await AvaliacaoPremioDesossaRepository.ListarAvaliacoes(cdEmpresa, cdFilial, cdUsuario);
        }

        public async Task<List<LiberacaoUsuarioPremioDesossa>> ListarLiberacaoUsuario(int cdEmpresa, int cdFilial, string cdUsuario, string cdMatricula, string cdPrograma)
        {
            return await AvaliacaoPremioDesossaRepository.ListarLiberacaoUsuario(cdEmpresa, cdFilial, cdUsuario, cdMatricula, cdPrograma);
        }

        public async Task<string> ConsultaMatricula(string cdUsuario)
        {
            return await AvaliacaoPremioDesossaRepository.ConsultaMatricula(cdUsuario);
        }

        /// <summary>
        /// The whole list goes over in a single repository call.
        /// </summary>
        public async Task AtualizarAvaliacaoPremioDesossa(List<AvaliacaoPremioDesossa> lstAvaliacoes)
        {
            await AvaliacaoPremioDesossaRepository.AtualizarAvaliacaoPremioDesossa(lstAvaliacoes);
        }
    }
}
