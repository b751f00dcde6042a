/*
 * Fronts the device's local copy of the deboning-bonus evaluations; each member awaits one
 * repository call and returns its result unchanged. The members read the local parameters,
 * available dates, cuts, bones, sessions and individual evaluations; refresh the local store in
 * one call from lists of the types AvaliacaoPremioDesossaBusiness returns; and edit, lend, remove
 * and approve evaluations. Exceptions from the repository go straight to the caller.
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
    /// Deboning-bonus evaluations kept in the device's local store; every member hands over to the repository.
    /// </summary>
    public class AvaliacaoPremioDesossaLocalBusiness : BaseBusiness, IAvaliacaoPremioDesossaLocalBusiness
    {
        /// <summary>
        /// Set once in the constructor; all the data lives behind it, and this class holds none of
        /// its own.
        /// </summary>
        private readonly IAvaliacaoPremioDesossaLocalRepository AvaliacaoPremioDesossaLocalRepository;

        public AvaliacaoPremioDesossaLocalBusiness(IAvaliacaoPremioDesossaLocalRepository avaliacaoPremioDesossaLocalRepository)
        {
            this.AvaliacaoPremioDesossaLocalRepository = avaliacaoPremioDesossaLocalRepository;
        }

        public async Task<ParametroAmbiente> BuscarParametroPremio(int cdEmpresa, int cdFilial, string cdPrograma)
        {
            return await AvaliacaoPremioDesossaLocalRepository.BuscarParametroPremio(cdEmpresa, cdFilial, cdPrograma);
        }

        /// <summary>
        /// Unlike the server-side lookups, the local reads take the user and the approval status,
        /// and both travel untouched to the repository.
        /// </summary>
        public async Task<List<DateTime?>> ListarDatasDisponiveis(int cdEmpresa, int cdFilial, IUsuario usuario, bool statusAprovado)
        {
            return await AvaliacaoPremioDesossaLocalRepository.ListarDatasDisponiveis(cdEmpresa, cdFilial, usuario, statusAprovado);
        }

        /// <summary>
        /// dtAvaliacao and tipoLiberacao may be null; they are handed on without any default being
        /// put in.
        /// </summary>
        public async Task<List<TipoCortePremioDesossa>> ListarTipoCorteLocal(int cdEmpresa, int cdFilial, IUsuario usuario, DateTime? dtAvaliacao, bool statusAprovado, int? tipoLiberacao)
        {
            return await AvaliacaoPremioDesossaLocalRepository.ListarTipoCorteLocal(cdEmpresa, cdFilial, usuario, dtAvaliacao, statusAprovado, tipoLiberacao);
        }

        /// <summary>
        /// Here the cut id is required, unlike the nullable filter of the server-side
        /// ListarTipoOsso.
        /// </summary>
        public async Task<List<TipoOssoPremioDesossa>> ListarTipoOssoLocal(int cdEmpresa, int cdFilial, int idTipoCorte, DateTime? dtAvaliacao, bool statusAprovado)
        {
            return await AvaliacaoPremioDesossaLocalRepository.ListarTipoOssoLocal(cdEmpresa, cdFilial, idTipoCorte, dtAvaliacao, statusAprovado);
        }

        /// <summary>
        /// The bone id is required here too, while the server-side ListarSessao takes it as
        /// optional.
        /// </summary>
        public async Task<List<SessaoPremioDesossa>> ListarSessaoLocal(int cdEmpresa, int cdFilial, int idTipoOsso, DateTime? dtAvaliacao, bool statusAprovado, IUsuario usuario, int? tipoLiberacao)
        {
            return await AvaliacaoPremioDesossaLocalRepository.ListarSessaoLocal(cdEmpresa, cdFilial, idTipoOsso, dtAvaliacao, statusAprovado, usuario, tipoLiberacao);
        }

        /// <summary>
        /// existeDados goes through as given; this class does not check it against the local store.
        /// </summary>
        public async Task<List<AvaliacaoIndividual>> ListarAvaliacoesIndividual(AvaliacaoPremioDesossa avaliacao, bool existeDados)
        {
            return await AvaliacaoPremioDesossaLocalRepository.ListarAvaliacoesIndividual(avaliacao, existeDados);
        }

        /// <summary>
        /// Returns a plain DateTime, not a nullable one, exactly as the repository gives it.
        /// </summary>
        public async Task<DateTime> BuscaDtSincronizacao(int cdEmpresa, int cdFilial, string cdPrograma)
        {
            return await AvaliacaoPremioDesossaLocalRepository.BuscaDtSincronizacao(cdEmpresa, cdFilial, cdPrograma);
        }

        /// <summary>
        /// Takes one list for each server-side list method of AvaliacaoPremioDesossaBusiness (cuts,
        /// bones, sessions, employees, evaluations, user releases) plus its bonus parameter, and
        /// answers the repository's bool unchanged.
        /// </summary>
        public async Task<bool> AtualizaDadosBaseLocal(int cdEmpresa, int cdFilial, string cdPrograma, List<TipoCortePremioDesossa> lstTipoCorte, List<TipoOssoPremioDesossa> lstTipoOsso, List<SessaoPremioDesossa> lstSessao, List<AvaliacaoIndividual> lstColaboradoresAptos, List<AvaliacaoPremioDesossa> lstAvaliacoesIntegradas, List<LiberacaoUsuarioPremioDesossa> lstUsuarioLiberacao, ParametroAmbiente parametroPremio)
        {
            return await AvaliacaoPremioDesossaLocalRepository.AtualizaDadosBaseLocal(cdEmpresa, cdFilial, cdPrograma, lstTipoCorte, lstTipoOsso, lstSessao, lstColaboradoresAptos, lstAvaliacoesIntegradas, lstUsuarioLiberacao, parametroPremio);
        }

        public async Task<AvaliacaoPremioDesossa> Obter(AvaliacaoPremioDesossa avaliacao)
        {
            return await AvaliacaoPremioDesossaLocalRepository.Obter(avaliacao);
        }

        /// <summary>
        /// idIntegracao is optional and is forwarded as given.
        /// </summary>
        public async Task<List<AvaliacaoPremioDesossa>> ListarAvaliacoes(int cdEmpresa, int cdFilial, int? idIntegracao)
        {
            return await AvaliacaoPremioDesossaLocalRepository.ListarAvaliacoes(cdEmpresa, cdFilial, idIntegracao);
        }

        public async Task AtualizarAvaliacaoPremioDesossa(AvaliacaoPremioDesossa avaliacaoPremioDesossa)
        {
            await AvaliacaoPremioDesossaLocalRepository.AtualizarAvaliacaoPremioDesossa(avaliacaoPremioDesossa);
        }

        public async Task AlteracaoIndividualPremioDesossa(AvaliacaoIndividual avaliacaoIndividual)
        {
            await AvaliacaoPremioDesossaLocalRepository.AlteracaoIndividualPremioDesossa(avaliacaoIndividual);
        }

        /// <summary>
        /// The collective average comes from the caller; this class does not compute it.
        /// </summary>
        public async Task AlteracaoColetivaPremioDesossa(AvaliacaoColetiva avaliacaoColetiva, decimal? mediaColetiva)
        {
            await AvaliacaoPremioDesossaLocalRepository.AlteracaoColetivaPremioDesossa(avaliacaoColetiva, mediaColetiva);
        }

        /// <summary>
        /// Only the repository's bool is returned; nothing is thrown here when a loan is refused.
        /// </summary>
        public async Task<bool> ValidarEmprestado(AvaliacaoIndividual empregadoEmprestado)
        {
            return await AvaliacaoPremioDesossaLocalRepository.ValidarEmprestado(empregadoEmprestado);
        }

        /// <summary>
        /// The whole list of lent employees goes to the repository in one call.
        /// </summary>
        public async Task AdicionarEmprestado(List<AvaliacaoIndividual> empregadosEmprestados)
        {
            await AvaliacaoPremioDesossaLocalRepository.AdicionarEmprestado(empregadosEmprestados);
        }

        public async Task RemoverEmprestado(AvaliacaoIndividual empregadoEmprestado)
        {
            await AvaliacaoPremioDesossaLocalRepository.RemoverEmprestado(empregadoEmprestado);
        }

        public async Task AprovarAvaliacaoPremioDesossa(AvaliacaoPremioDesossa avaliacaoPremioDesossa)
        {
            await AvaliacaoPremioDesossaLocalRepository.AprovarAvaliacaoPremioDesossa(avaliacaoPremioDesossa);
        }
    }
}
