/*
 * Declares an asynchronous contract in which every member returns a Task, so callers must await
 * each call before using its result or treating its write as done. Most members take cdEmpresa and
 * cdFilial as their first two arguments. ListarPontoPendente, ListarCompetenciaPendente and
 * ListarCompetenciaEnvioRh take no arguments at all.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IAvaliacaoPremioDesossaRepository
    {
        Task<ParametroAmbiente> BuscarParametroPremio(string cdPrograma);

        Task<List<TipoCortePremioDesossa>> ListarTipoCorte(int cdEmpresa, int cdFilial);

        /// <summary>
        /// idTipoCorte is nullable here and in ListarSessao, which also adds a nullable idTipoOsso,
        /// so callers may pass null for either.
        /// </summary>
        Task<List<TipoOssoPremioDesossa>> ListarTipoOsso(int cdEmpresa, int cdFilial, int? idTipoCorte);

        Task<List<SessaoPremioDesossa>> ListarSessao(int cdEmpresa, int cdFilial, int? idTipoCorte, int? idTipoOsso);

        Task<List<AvaliacaoIndividual>> ListarEmpregados(int cdEmpresa, int cdFilial, string cdUsuario);

        Task<List<AvaliacaoPremioDesossa>> ListarAvaliacoes(int cdEmpresa, int cdFilial, string cdUsuario);

        Task<List<LiberacaoUsuarioPremioDesossa>> ListarLiberacaoUsuario(int cdEmpresa, int cdFilial, string cdUsuario, string cdMatricula, string cdPrograma);

        Task<string> ConsultaMatricula(string cdUsuario);

        /// <summary>
        /// Receives the full list in one call and returns a bare Task, so completion or an
        /// exception is the only result the caller gets.
        /// </summary>
        Task AtualizarAvaliacaoPremioDesossa(List<AvaliacaoPremioDesossa> lstAvaliacoes);

        Task<List<RhPremioPonto>> ListarPontoPendente();

        Task InserirPonto(int cdEmpresa, int cdFilial, string cdMatricula, DateTime dtPonto, int idPonto, string cdPrograma);

        Task<List<RhPremioPonto>> ListarPontoOcorrencia(int cdEmpresa, int cdFilial, DateTime dtInicioPeriodo, DateTime dtFimPeriodo);

        /// <summary>
        /// cdOcorrencia is nullable while the other key values are not, so null can be passed for
        /// it alone.
        /// </summary>
        Task AtualizarOcorrenciaPonto(int cdEmpresa, int cdFilial, string cdMatricula, DateTime dtPonto, int? cdOcorrencia, string cdPrograma);

        Task InserirOcorrencia(int cdOcorrencia, string dsOcorrencia);

        Task<List<RhPremioCompetencia>> ListarCompetenciaPendente();

        Task FinalizarCompetencia(int cdEmpresa, int cdFilial, DateTime dtInicioRh, string cdPrograma);

        Task<List<RhPremioCompetencia>> ListarCompetenciaEnvioRh();

        Task FinalizarCompetenciaEnvioRh(int cdEmpresa, int cdFilial, DateTime dtInicioPeriodo);

        Task<List<RhInputPremio>> ListarPremioEnvioRh(int cdEmpresa, int cdFilial, DateTime dtInicioPeriodo);
    }
}
