/*
 * Declares the asynchronous contract for AvaliacaoPremioDesossa data held in the local base. Most
 * queries are keyed by cdEmpresa and cdFilial and narrowed by optional filters. Writes cover
 * evaluations, loaned employees and individual or collective changes.
 */
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Common;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service da avaliação do prêmio de desossa na base local.
    /// </summary>
    public interface IAvaliacaoPremioDesossaLocalService
    {
        Task<List<DateTime?>> ListarDatasDisponiveis(int cdEmpresa, int cdFilial, IUsuario usuario, bool statusAprovado);

        /// <summary>
        /// Checks a single AvaliacaoIndividual and returns a bool, while AdicionarEmprestado takes
        /// a whole list and RemoverEmprestado takes one item.
        /// </summary>
        Task<bool> ValidarEmprestado(AvaliacaoIndividual empregadoEmprestado);

        Task<List<AvaliacaoPremioDesossa>> ListarAvaliacoes(int cdEmpresa, int cdFilial, int? idIntegracao = null);

        /// <summary>
        /// Unlike the neighbouring listings, idTipoOsso is required here and dtAvaliacao is
        /// nullable but has no default; only tipoLiberacao is optional and defaults to null.
        /// </summary>
        Task<List<SessaoPremioDesossa>> ListarSessaoLocal(int cdEmpresa, int cdFilial, int idTipoOsso, DateTime? dtAvaliacao, bool statusAprovado, IUsuario usuario, int? tipoLiberacao = null);

        /// <summary>
        /// Every filter after cdFilial is optional, so a call with only company and branch passes a
        /// null usuario, a null date, statusAprovado false and a null tipoLiberacao.
        /// </summary>
        Task<List<TipoCortePremioDesossa>> ListarTipoCorteLocal(int cdEmpresa, int cdFilial, IUsuario usuario = null, DateTime? dtAvaliacao = null, bool statusAprovado = false, int? tipoLiberacao = null);

        Task<List<TipoOssoPremioDesossa>> ListarTipoOssoLocal(int cdEmpresa, int cdFilial, int idTipoCorte, DateTime? dtAvaliacao = null, bool statusAprovado = false);

        Task<AvaliacaoPremioDesossa> Obter(AvaliacaoPremioDesossa avaliacao);

        Task<ParametroAmbiente> BuscarParametroPremio(int cdEmpresa, int cdFilial, string cdPrograma);

        Task AprovarAvaliacaoPremioDesossa(AvaliacaoPremioDesossa avaliacaoPremioDesossa);

        Task AdicionarEmprestado(List<AvaliacaoIndividual> empregadosEmprestados);

        Task RemoverEmprestado(AvaliacaoIndividual empregadoEmprestado);

        /// <summary>
        /// Takes one argument per list whose element type matches a return type of
        /// IAvaliacaoPremioDesossaService, plus a ParametroAmbiente, and reports the outcome as a
        /// bool.
        /// </summary>
        Task<bool> AtualizaDadosBaseLocal(int cdEmpresa, int cdFilial, string cdPrograma, List<TipoCortePremioDesossa> lstTipoCorte, List<TipoOssoPremioDesossa> lstTipoOsso, List<SessaoPremioDesossa> lstSessao, List<AvaliacaoIndividual> lstColaboradoresAptos, List<AvaliacaoPremioDesossa> lstAvaliacoesIntegradas, List<LiberacaoUsuarioPremioDesossa> lstUsuarioLiberacao, ParametroAmbiente parametroPremio);

        Task AtualizarAvaliacaoPremioDesossa(AvaliacaoPremioDesossa avaliacaoPremioDesossa);

        Task AlteracaoIndividualPremioDesossa(AvaliacaoIndividual avaliacaoIndividual);

        /// <summary>
        /// mediaColetiva is a nullable decimal that defaults to null when omitted.
        /// </summary>
        Task AlteracaoColetivaPremioDesossa(AvaliacaoColetiva avaliacaoColetiva, decimal? mediaColetiva = null);
    }
}
